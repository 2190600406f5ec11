/*
 * Handles one level object whose kind is set by itemID. On contact with a Player-tagged collider
 * it collects, damages, kills, boosts or launches according to that kind. Each frame it also moves
 * magnet-pulled gold and approaching missiles, or launches a knocked car instead of normal
 * movement. It reads and writes GameManager's score, gold, effects and sounds and the Player
 * singleton, and it stands still while GameManager reports pause or game over.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Item")]
public class Item : MonoBehaviour {
	public	int					score	= 10;
	public	int					itemID;

	/// <summary>
	/// Launch rise speed, and spin in degrees per second, for a knocked car.
	/// </summary>
	private	int					_upSpeed			= 6;
	private	int					_rotSpeed			= 720;

	public	const	int			GOLD				= 0;
	public	const	int			WALL				= 1;
	public	const	int			WALL_DOWN			= 2;
	public	const	int			FLY					= 3;
	public	const	int			MAGNET				= 4;
	public	const	int			MISSILE				= 5;
	public	const	int			CAR					= 6;
	public	const	int			SPRING				= 7;
	public	const	int			WALL_STRONG			= 8;
	public	const	int			HOT_MISSILE			= 9;
	
	/// <summary>
	/// A magnet pulls gold within 10 units, moving it 10 units per second faster than the player.
	/// </summary>
	private	const	int			_Gold_Limit			= 10;
	private	const	int			_Gold_Speed			= 10;

	/// <summary>
	/// A missile starts moving at 10 units per second once it is within 40 units of the player.
	/// </summary>
	private	const	int			_Missile_Limit		= 40;
	private	const	int			_Missile_Speed		= 10;

	private	bool				_isHit;
	private	float				_hitSpeed;

	private	Transform			_transform;

	private	Vector3				_temPos;
	private	float				_temSpeed;
	
	void Start () {
		_isHit				= false;
		_transform			= transform;
	}
	void Update () {
		if(GameManager.Instance.isGameOver || GameManager.Instance.isStop){
			return;
		}
		
		if(_isHit){
			setHit();
			return;
		}
		runItem();
	}
	void OnTriggerEnter (Collider col) {
		if(col.tag.CompareTo("Player") == 0){
			switch(itemID){
				case GOLD:
					// Gold counts 2 when doubling is on for this run and 1 otherwise, and it
					// always adds this item's score.
					if(ChooseManager.Gold_Double)
						GameManager.Instance.gold	+= 2;
					else
						GameManager.Instance.gold++;
					GameManager.Instance.score		+= score;
					Instantiate(GameManager.Instance.goldParticle, _transform.position, Quaternion.identity);
					GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.goldSound);
					Destroy(gameObject);
					break;
				case WALL:
					Player.Instance.reductionHp();
					break;
				case WALL_DOWN:
					// A low wall does no harm while the player slides.
					if(Player.Instance.state != Player.DOWN){
						Player.Instance.reductionHp();
					}
					break;
				case FLY:
					// Fly and magnet pickups are ignored while the player is dying, and then the
					// item stays in place.
					if(Player.Instance.state != Player.DEATH){
						Player.Instance.state	= Player.FLY;
						GameManager.Instance.score		+= score;
						Destroy(gameObject);
					}
					break;
				case MAGNET:
					if(Player.Instance.state != Player.DEATH){
						Player.Instance.openMagnet();
						GameManager.Instance.score		+= score;
						Destroy(gameObject);
					}
					break;
				case MISSILE:
					Player.Instance.reductionHp();
					Instantiate(GameManager.Instance.boomParticle, _transform.position, Quaternion.identity);
					GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.boomSound);
					Destroy(gameObject);
					break;
				case CAR:
					GameManager.Instance.score		+= score;
					GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.hitSound);
					openHit();
					break;
				// A spring launches the player upward with up speed 16 and sets current speed to
				// 10; the spring stays in place.
				case SPRING:
					Player.Instance.state			= Player.UP;
					Player.Instance.setUpSpeed(16);
					Player.Instance.currentSpeed	= 10;
					GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.springSound);
					break;
				case WALL_STRONG:
					// A strong wall kills outright unless the player flies or godTimer is still running.
					if(Player.Instance.state != Player.FLY && Player.Instance.godTimer <= 0){
						Player.Instance.death();
					}
					break;
				// A hot-missile pickup fires only while a boss exists, but it is consumed either
				// way.
				case HOT_MISSILE:
					if(Boss.Instance != null){
						Instantiate(GameManager.Instance.hotMissile, _transform.position, Quaternion.identity);
						GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.hotMissileSound);
						GameManager.Instance.score += score;
					}
					Destroy(gameObject);
					break;
			}
		}
	}

	void runItem(){
		switch(itemID){
			case GOLD:
				// Under an active magnet within 10 units, gold turns toward a point 1 above the
				// player and moves at player speed plus 10. For example, a player speed of 12
				// gives 22 per second, so the gold overtakes the player.
				if(Player.Instance.magnetTimer > 0 && Vector3.Distance(Player.Instance.myTransform.position, _transform.position) < _Gold_Limit){
					_temPos		= Player.Instance.myTransform.position;
					_temPos.y	+= 1;
					_temSpeed	= Player.Instance.currentSpeed + _Gold_Speed;
					_transform.LookAt(_temPos);
					_transform.Translate(0, 0, _temSpeed * Time.deltaTime);
				}
				break;
			case WALL:
				break;
			case WALL_DOWN:
				break;
			case FLY:
				break;
			case MAGNET:
				break;
			case MISSILE:
				if(Vector3.Distance(Player.Instance.myTransform.position, _transform.position) < _Missile_Limit){
					_transform.Translate(0, 0, _Missile_Speed * Time.deltaTime);
				}
				break;
			case CAR:
				break;
			case SPRING:
				break;
			case WALL_STRONG:
				break;
			case HOT_MISSILE:
				// A hot-missile pickup left behind when the boss is gone removes itself.
				if(Boss.Instance == null){
					Destroy(gameObject);
					break;
				}
				break;
		}
	}
	/// <summary>
	/// Disabling the collider stops further triggers during the launch. Hit speed is twice the
	/// player's, e.g. 10 gives 20, so the car moves ahead of the player.
	/// </summary>
	void openHit(){
		_isHit		= true;
		if(collider != null){
			collider.enabled	= false;
		}
		_hitSpeed	= Player.Instance.currentSpeed * 2;
		_temPos		= _transform.position;
	}
	/// <summary>
	/// The car rises 6 units per second and advances hitSpeed units per second while spinning 720
	/// degrees per second about x. It is destroyed at y 4, e.g. from y 1 after 0.5 seconds.
	/// </summary>
	void setHit(){
		_temPos.y	+= _upSpeed * Time.deltaTime;
		_temPos.z	+= _hitSpeed * Time.deltaTime;
		_transform.position		= _temPos;
		_transform.Rotate(new Vector3(_rotSpeed * Time.deltaTime, 0, 0));
		if(_transform.position.y >= 4){
			Destroy(gameObject);
		}
	}
}
