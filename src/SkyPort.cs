/*
 * Trigger that flips the player between sky and normal states and shows a step alert only when
 * entering sky. It flashes the screen and plays the fly sound either way.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("MyGame/assembly/SkyPort")]
public class SkyPort : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter( Collider col ){
		if( col.tag.CompareTo("Player")==0 ){
			// Disabling its own collider makes each port fire once.
			this.collider.enabled = false;
			GameManager.Instance.openFlashGameScreen();
			if( Player.Instance.state==Player.SKY ){
				Player.Instance.state = Player.NORMAL;
			}else{
				Player.Instance.state = Player.SKY;
				GameManager.Instance.openStepAlert("天空幻境");
			}
			GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.flySound);
		}
	}

}
