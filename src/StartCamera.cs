/*
 * Intro camera that tracks the player and, once the player reaches z -10 or beyond, destroys
 * itself and the UI object in _wow.
 */
using UnityEngine;

[AddComponentMenu("MyGame/StartCamera")]
public class StartCamera : MonoBehaviour {


	private GameObject _wow;

	private Transform _transform;

	void Start () {
		_wow = GameObject.Find("UI Root/Container/wow");
		_transform = transform;
	}

	void Update () {
		_transform.LookAt( Player.Instance.myTransform.position );
		if( Player.Instance.myTransform.position.z>=-10 ){
			Destroy(this.gameObject);
			Destroy(_wow);
		}
	}

}
