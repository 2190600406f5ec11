/*
 * Steers a missile toward the boss aim point at a capped turn rate while it flies forward. On
 * striking an NPC-tagged collider it puts the boss into its hit state, removes one hit point and
 * explodes. It starts pointing straight up and removes itself whenever no boss exists.
 */
using UnityEngine;




[AddComponentMenu("MyGame/boss/HotMissile")]

[RequireComponent(typeof(Rigidbody))]

[RequireComponent(typeof(BoxCollider))]

public class HotMissile : MonoBehaviour {



	private const float MOVE_SPEED = 22f;

	private const float ROT_SPEED = 260f;



	private Transform _transform;

	private Vector3 _oldAngle;

	private Vector3 _newAngle;

	private float _temSpeed;



	void Start () {

		this._transform = this.transform;

		this._transform.eulerAngles = new Vector3(-90, 0, 0);



		this._oldAngle = new Vector3(0, 0, 0);

		this._newAngle = new Vector3(0, 0, 0);

	}



	void Update () {



		if( GameManager.Instance.isGameOver || GameManager.Instance.isStop ){ return; }



		this.run();

	}



	private void run(){

		if( Boss.Instance!=null ){

			this.rotateToGoal();

			this.moveToGoal();

		}else{

			Destroy( this.gameObject );

		}

	}



	private void rotateToGoal(){

		this._oldAngle = this._transform.eulerAngles;

		// LookAt only computes the full-turn angles; the old angles are then moved toward them by
		// at most ROT_SPEED times deltaTime per axis, e.g. 5.2 degrees at 0.02 s, so the missile
		// curves instead of snapping.
		this._transform.LookAt( Boss.Instance.myTransform.position + Boss.Instance.goalPoint );

		this._temSpeed = ROT_SPEED * Time.deltaTime;

		this._newAngle.x = Mathf.MoveTowardsAngle( _oldAngle.x, _transform.eulerAngles.x, _temSpeed );

		this._newAngle.y = Mathf.MoveTowardsAngle( _oldAngle.y, _transform.eulerAngles.y, _temSpeed );

		this._newAngle.z = Mathf.MoveTowardsAngle( _oldAngle.z, _transform.eulerAngles.z, _temSpeed );

		this._transform.eulerAngles = this._newAngle;

	}



	private void moveToGoal(){

		// Moves forward along its own z at 22 units per second.
		this._transform.Translate( new Vector3(0, 0, HotMissile.MOVE_SPEED) * Time.deltaTime );

	}



	void OnTriggerEnter( Collider col ){

		if( col.tag.CompareTo("NPC")==0 ){

			Boss.Instance.state = Boss.BOSS_HIT;

			Boss.Instance.setHp(-1);

			Instantiate( GameManager.Instance.boomParticle, _transform.position, Quaternion.identity );

			GameManager.Instance.myAudio.PlayOneShot( GameManager.Instance.boomSound );

			Destroy(this.gameObject);

		}

	}



}
