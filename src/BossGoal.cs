/*
 * Marks a spot on the track where a boss fireball lands. When the player comes within 10 units on
 * z, it launches one fireball timed to reach this spot as the player does. It explodes either on
 * touching the player, which costs a life point, or once the player has passed it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("MyGame/boss/BossGoal")]
public class BossGoal : MonoBehaviour {



	private bool _isBuildFireBall;

	private Transform _transform;

	private Vector3 _temPos;

	private float _temDis;

	

	void Start () {

		this._isBuildFireBall = false;

		this._transform = this.transform;

	}

	

	void Update () {

		if( GameManager.Instance.isGameOver || GameManager.Instance.isStop ){ return; }

		this.run();

	}



	private void run(){

		if( Boss.Instance!=null ){

			this._temDis = this._transform.position.z-Player.Instance.myTransform.position.z;

			// The flag limits each goal to one launch; if the player is already level or past, no
			// fireball is made and the next frame's check removes the goal.
			if( this._isBuildFireBall==false && this._temDis<=10f ){

				this._isBuildFireBall = true;

				if( this._temDis>0 ){

					Transform t = (Transform)Instantiate( GameManager.Instance.bossFireBall, this._transform.position, Quaternion.identity );

					BossFireBall fireBall = t.GetComponent<BossFireBall>();

					fireBall.goal = this._transform.position;

					fireBall.moveTime = this._temDis/Player.Instance.currentSpeed;

				}

			}else if( this._temDis<=0 ){

				this.destroySelf();

			}

		}else{

			Destroy( this.gameObject );

		}

	}



	void OnTriggerEnter( Collider col ){

		if( col.tag.CompareTo("Player")==0 ){

			Player.Instance.reductionHp();

			this.destroySelf();

		}

	}



	public void destroySelf(){

		_temPos = this._transform.position;

		_temPos.y = 1;

		Instantiate( GameManager.Instance.goalBoomParticle, _temPos, Quaternion.identity );

		GameManager.Instance.myAudio.PlayOneShot( GameManager.Instance.boomSound );

		Destroy( gameObject );

	}



}
