/*
 * Loading screen that resets the time scale, shows a banner, and loads the scene named loadName
 * when lifeTimer runs out. If isClickEnter is set, any key press loads it at once.
 */
using UnityEngine;

[AddComponentMenu("Game/manager/LoadManager")]
public class LoadManager : MonoBehaviour {

	public bool isClickEnter;
	public float lifeTimer=10;
	public string loadName="mission";
	// Use this for initialization
	void Start () {
		Time.timeScale=1;
		SsjjAdsSDK.showBanner(true);



	}
	
	// Update is called once per frame
	void Update () {


			if (lifeTimer<=0) {
				load();
			}else{
				lifeTimer-=Time.deltaTime;
			}
			if (isClickEnter && Input.anyKeyDown) {
				load();
			}




	}
	void load(){
		Application.LoadLevel(loadName);
	}
}
