/*
 * Drives one boss that keeps itself 10 units ahead of the player on z, plays one animation per
 * state and tracks hit points. Awake publishes it through the static Instance, so fireballs,
 * missiles, goals and the HP bar can find it. Each frame Update runs the current state and moves
 * the boss, unless the game is over or stopped. Attack and hit fall back to waiting once their
 * clips are 90% done, and destroySelf clears Instance before removing the object.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[AddComponentMenu("MyGame/boss/Boss")]
[RequireComponent(typeof(BoxCollider))] 
[RequireComponent(typeof(Rigidbody))] 
public class Boss : MonoBehaviour {



	/// <summary>
	/// Set in Awake and cleared in destroySelf; other scripts test it for null to decide whether a
	/// boss is present.
	/// </summary>
	[HideInInspector]
	public static Boss Instance;



	public const int BOSS_WAIT = 0;

	public const int BOSS_ATTACK = 1;

	public const int BOSS_HIT = 2;

	private int _state;



	public const int MAX_HP = 16;

	private int _hp;



	[HideInInspector]
	public Vector3 goalPoint = new Vector3(0, 0, 0);



	private Transform _transform;

	private Animation _animation;

	private Vector3 _temPos;



	public int state{

		get{

			return _state;

		}set{

			// Values other than the three constants are ignored, leaving both state and animation
			// unchanged.
			switch(value){

			case BOSS_WAIT:

				this._state = value;

				this._animation.Play( "boss_Wait" );

				break;

			case BOSS_ATTACK:

				this._state = value;

				this._animation.Play( "boss_Attack" );

				break;

			case BOSS_HIT:

				this._state = value;

				this._animation.Play( "boss_Hit" );

				GameManager.Instance.myAudio.PlayOneShot( GameManager.Instance.bossHitSound );

				break;

			}

		}

	}



	public int hp{

		get{

			return _hp;

		}

	}



	public Transform myTransform{

		get{

			return _transform;

		}

	}



	void Awake(){

		Instance = this;

	}



	void Start () {

		this._hp = Boss.MAX_HP;

		this._transform = transform;

		this._animation = animation;

		this._temPos = new Vector3(0, 0, 0);



		this._transform.eulerAngles = new Vector3(0, 180, 0);

		this.state = BOSS_WAIT;



		GameManager.Instance.openFlashGameScreen();

		GameManager.Instance.openStepAlert("怪兽出现");

		GameManager.Instance.myAudio.PlayOneShot( GameManager.Instance.bossBuildSound );

	}

	

	void Update () {

		if( GameManager.Instance.isGameOver || GameManager.Instance.isStop ){ return; }

		this.runState();

		this.setPosition();

	}



	private void runState(){

		switch(this.state){

		case BOSS_WAIT:

			this.setWait();

			break;

		case BOSS_ATTACK:

			this.setAttack();

			break;

		case BOSS_HIT:

			this.setHit();

			break;

		}

	}



	private void setWait(){



	}



	private void setAttack(){

		if( this._animation["boss_Attack"].normalizedTime>=0.9f ){

			this.state = BOSS_WAIT;

		}

	}



	private void setHit(){

		if( this._animation["boss_Hit"].normalizedTime>=0.9f ){

			this.state = BOSS_WAIT;

		}

	}

	

	private void setPosition(){

		// _temPos keeps x and y at zero, so only z follows the player, e.g. a player at z 50 puts
		// the boss at (0, 0, 60).
		this._temPos.z = Player.Instance.myTransform.position.z+10;

		this._transform.position = this._temPos;

	}



	public void setHp( int h ){

		this._hp += h;

	}



	public void destroySelf(){

		Instance = null;

		Destroy( this.gameObject );

	}



}
