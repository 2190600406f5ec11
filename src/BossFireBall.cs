/*
 * Flies a fireball from the boss aim point to a target so that it arrives in moveTime seconds, and
 * puts the boss into its attack state on launch; without a boss it removes itself. goal and
 * moveTime must be set right after Instantiate, before Start runs.
 */
using UnityEngine;

[AddComponentMenu("MyGame/boss/BossFireBall")]
public class BossFireBall : MonoBehaviour {



	[HideInInspector]
	public Vector3 goal;

	[HideInInspector]
	public float moveTime;

	

	private Transform _transform;

	private float _speed;



	void Start () {

		this._transform = this.transform;

		if( Boss.Instance!=null ){

			Vector3 p = Boss.Instance.myTransform.position;

			p += Boss.Instance.goalPoint;

			this._transform.position = p;

			this._transform.LookAt( this.goal );

			// Speed is distance over time, e.g. 12 units in 0.5 s gives 24 units per second.
			this._speed = Vector3.Distance( _transform.position, this.goal ) / this.moveTime;

			Boss.Instance.state = Boss.BOSS_ATTACK;

		}else{

			Destroy( this.gameObject );

		}

	}

	

	void Update () {

		if( GameManager.Instance.isGameOver || GameManager.Instance.isStop ){ return; }

		this.run();

	}



	private void run(){

		if( Boss.Instance!=null ){

			if( this._transform.position.y>0 ){

				this._transform.Translate( new Vector3(0, 0, this._speed) * Time.deltaTime );

			}else{

				Destroy( this.gameObject );

			}

		}else{

			Destroy( this.gameObject );

		}

	}

}
