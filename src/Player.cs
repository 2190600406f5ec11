/*
 * Drives the runner: it moves the player along three lanes at x -1, 0 and 1 while z moves forward
 * at currentSpeed. Other scripts reach it through Instance. Each Update, unless the game is over,
 * paused or stopPlayer is set, it runs the current state's handler, then ticks the invincibility
 * and magnet timers, then copies _position to the transform and the camera. Assigning state runs
 * that state's entry actions, such as speed, height, animation, particles and sound. Input comes
 * from the arrow keys and from static swipe flags set elsewhere. Damage enters through reductionHp
 * and death.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Player")] // Component menu entry. Only used if the class inherits from MonoBehaviour.
public class Player : MonoBehaviour
{
	public static Player Instance;
	public const float GRAVITY = 18f;
	public const int NORMAL = 0;
	public const int FLY = 1;
	public const int DEATH = 2;
	public const int UP = 3;
	public const int DOWN = 4;
	public const int SKY = 5;
	/// <summary>
	/// Swipe flags are set from outside and cleared at the end of each playerControl call, so each
	/// swipe acts once.
	/// </summary>
	public static bool SWIPE_UP = false;
	public static bool SWIPE_DOWN;
	public static bool SWIPE_LEFT;
	public static bool SWIPE_RIGHT;
	/// <summary>
	/// Clamps to the lane indices 0..2, so setting 3 stores 2 and setting -1 stores 0.
	/// </summary>
	public int currentWay
	{
		get { return _currentWay;}
		set
		{
			_currentWay = value;
			if (_currentWay < 0)
			{
				_currentWay = 0;
			}
			else if (_currentWay > _way.Length-1)
			{
				_currentWay = _way.Length-1;
			}
		}
	}
	
	/// <summary>
	/// While true, Update returns early, so movement, input and all timers freeze.
	/// </summary>
	[HideInInspector]
	public bool stopPlayer = false; //true:停止移动即：跳格子玩法

	private int _currentWay; // 当前所在位置
	private int[] _way = new int[3] {-1,0,1}; // 左中右
	/// <summary>
	/// Vertical speed, integrated by playerGravity; entering UP sets it to 6.8.
	/// </summary>
	private float _upSpeed = 0f; // 观察"上跳"状态是否以加速的方式离开地面

	public float currentSpeed
		{
			get { return _currentSpeed; }
			set { _currentSpeed = value; }
		}
	public float normalSpeed
	{
		get { return _normalSpeed; }
		set { _normalSpeed = value; }
	}
	
	public float magnetPlus;
	public float flyPlus;
	public float scorePlus;
	public float goldPlus;
	public GameObject model; //模型

	private float _currentSpeed = 10f; // 当前速度
	private float _normalSpeed = 10f; // 正常状态速度
	private float _turnSpeed = 6f; // 转身速度 

	private Transform _plane; // 飞机道具
	public Transform flyParticle; // 飞行状态下的粒子
	public Transform downParticle; // 滑行状态下的逆向粒子
	public Transform godParticle; // 无敌状态下的粒子
	private int _state; // 当前状态
	private float _stateTimer; // 状态计时器
	private float _godTimer; // 无敌状态时间

	private float _magnetTimer; // 磁力吸引时间
	private Vector3 _position; // 存储角色的位置

	/// <summary>
	/// The setter performs entry actions; values other than 0..5 match no case and are ignored.
	/// </summary>
	public int state
	{
		get{return _state;}
		set
		{
			switch(value)
			{
			case NORMAL:
				_state=NORMAL;
				_currentSpeed = _normalSpeed;
				_position.y = 0;
				_animation.Play("run");
				if (!model.renderer.enabled)
				{
					model.renderer.enabled = true;
				}
				//停止任何飞机动画
				if (_plane != null)
				{
					Destroy(_plane.gameObject);
				}
				flyParticle.gameObject.SetActive(false);
				downParticle.gameObject.SetActive(false);
				
				break;
			case FLY:  // 飞行状态
				_state=FLY;
				// FLY lifts the player to 3.5, doubles the speed and lasts 6 + flyPlus seconds, so
				// a flyPlus of 2 gives 8 s.
				_position.y = 3.5f;
				_currentSpeed = _normalSpeed * 2;
				_stateTimer = 6 + flyPlus;
				_animation.Play("fly");
				flyParticle.gameObject.SetActive(true);
				downParticle.gameObject.SetActive(false);
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.flySound);
				break;
			case DEATH:
				_state=DEATH;
				_animation.Play("hit");
				flyParticle.gameObject.SetActive(false);
				downParticle.gameObject.SetActive(false);
				break;
			case UP:
				_state=UP;
				// With GRAVITY 18, a 6.8 launch peaks after about 0.38 s at about 1.28 units and
				// lands after about 0.76 s.
				_upSpeed = 6.8f;
				_animation.Play("up");

				flyParticle.gameObject.SetActive(false);
				downParticle.gameObject.SetActive(false);
				break;
			case DOWN:
				_state=DOWN;
				_stateTimer=1;
				_animation.Play("down");

				flyParticle.gameObject.SetActive(false);
				downParticle.gameObject.SetActive(true);
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.downSound);
				break;
			case SKY:
				_state=SKY;
				// SKY has no timer, and setSky never changes state by itself.
				_currentSpeed = _normalSpeed*2;
				_position.y = 0;
				model.renderer.enabled = false;
				// The plane is created only once and follows the player as a child at its origin.
				if (_plane == null)
				{
					_plane=(Transform)Instantiate(GameManager.Instance.plane);
					_plane.parent=_transform;
					_plane.localPosition=Vector3.zero;	
				}

				flyParticle.gameObject.SetActive(false);
				downParticle.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	/// <summary>
	/// The first hit costs 1 hp and grants 3 s of invincibility; the second hit kills.
	/// </summary>
	[HideInInspector]
	public int hp = 2;

	public float stateTimer{get{return _stateTimer;}}
	public float godTimer{get{return _godTimer;}}
	public float magnetTimer{get{return _magnetTimer;}}
	public Transform myTransform{get{return _transform;}}
	
	/// <summary>
	/// setPosAndCam uses only y and z, so the camera keeps the player's x.
	/// </summary>
	private Vector3 _cameraSpacing=new Vector3(0,3,-5.13f); // 摄像机相对角色的距离
	
	private Transform _transform; // 缓存自身对象
	//缓存组件，提高效率
	private Animation _animation;
	private Transform _camera;
	public AudioClip hitSound; // 碰撞音效

	private Vector3 _temPos; // 临时存储坐标

	// Use this for initialization
	private void Awake()
	{
		// Set in Awake so the instance exists before any other script's Start uses it.
		Instance = this;
	}
	
	void Start ()
	{
		stopPlayer = false;

		// Index 1 is the middle lane, x = 0.
		_currentWay=1; // 开始将角色设置为中间
		_currentSpeed=_normalSpeed; // 设置角色为正常速度状态
		_upSpeed=0; // 观察“上跳”状态是否以加速的方式离开地面
		_stateTimer=0;
		_godTimer=_magnetTimer=0;
		
		_transform = transform;
		_animation = animation;
                //使用MainCamera标签查找到相机，throw error if use a 3D-sprite instead of a camera
		_camera = Camera.main.transform;
		

		// _position holds the authoritative position; the transform is overwritten from it every
		// frame.
		_position=_transform.position; // 存储角色的位置
		//确保角色以正常状态开始，即第一帧
		state = NORMAL;
		
		//重置滑动输入
		SWIPE_RIGHT = SWIPE_LEFT = SWIPE_DOWN = SWIPE_UP = false;
	}
	
	void Update ()
	{
		// State logic runs first, then the buffs, and the transform and camera are written last,
		// from the final _position.
		if(GameManager.Instance.isGameOver||GameManager.Instance.isStop||stopPlayer) return;
			setState();
			setBuffer();
			setPosAndCam();	
	}
	
	private void setState() {
		switch(_state)
		{
			case NORMAL:
				setNormal();
			break;
			case FLY:
				setFly();
			break;
			case DEATH:
				setDeath();
			break;
			case UP:
				setUp();
			break;
			case DOWN:
				setDown();
			break;
			case SKY:
				setSky();
			break;
		}
	}
	
	private void setNormal()
	{
		playerControl();
		playerForward();
		playerTurn();
	}
	
	private void setFly()
	{
		//飞行状态结束
		if (_stateTimer < 0)
		{
			// The UP setter sets _upSpeed to 6.8, so zeroing it afterwards makes the player drop
			// from 3.5 instead of jumping; invincibility covers the landing.
			state=UP;
			_upSpeed=0;
			_godTimer=3;
		}
		else
		{
			_stateTimer -= Time.deltaTime;
			playerControl();
			playerForward();
			playerTurn();
		}
	}
	
	private void setDeath()
	{
		// Applying gravity makes a mid-air death fall; playerGravity leaves DEATH in place on
		// landing.
		playerGravity();
		//hit动画
		if (_animation["hit"].normalizedTime >= 0.9f)
		{
			GameManager.Instance.isGameOver = true;
			GameManager.Instance.isStop = true;
			GameManager.Instance.setGameOver();
		}
	}
	
	private void setUp()
	{
		playerControl();
		playerForward();
		playerTurn();
		playerGravity();
	}
	
	private void setDown()
	{
		//结束
		if (_stateTimer < 0)
		{
			state=NORMAL;
		}
		else
		{
			_stateTimer -= Time.deltaTime;
		}
		playerControl();
		playerForward();
		playerTurn();
	}
	
	private void setSky()
	{
		playerControl();
		playerForward();
		playerTurn();
	}
	
	private void playerControl()
	{
// 角色声明为左右运动
		if (_position.x == _way[_currentWay])
		{
			// GetKey reports held keys, so holding an arrow keeps stepping lanes each time the
			// player arrives.
			if (Input.GetKey(KeyCode.LeftArrow) && currentWay > 0)
			{
				currentWay--;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.moveSound);
			}
			else if (Input.GetKey(KeyCode.RightArrow) && currentWay < _way.Length-1)
			{
				currentWay++;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.moveSound);
			}
		}

		// Jumping and sliding are allowed only from NORMAL or DOWN; jumping out of DOWN cancels
		// the slide.
		if (state != UP && state != FLY && state != SKY)
		{
			if (Input.GetKey(KeyCode.UpArrow))
			{
				state = UP;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.upSound);
			}
			else if (Input.GetKey(KeyCode.DownArrow))
			{
				if (state == DOWN)
				{
					// Holding down during a slide keeps at least another half second of it.
					_stateTimer = Mathf.Max(_stateTimer, 0.5f);
				}
				else
				{
					state=DOWN;
				}
			}
		}

		// If a key already changed lanes this frame, x no longer matches the new lane and the
		// swipe is skipped.
		if (_position.x == _way[_currentWay])
		{
			if (SWIPE_LEFT && currentWay > 0)
			{
				currentWay--;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.moveSound);
			}
			else if (SWIPE_RIGHT && currentWay < _way.Length-1)
			{
				currentWay++;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.moveSound);
			}
		}
		
		if (state != UP && state != FLY && state != SKY)
		{
			if (SWIPE_UP)
			{
				state = UP;
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.upSound);
			}
			else if (SWIPE_DOWN)
			{
				if (state == DOWN)
				{
					_stateTimer=Mathf.Max(_stateTimer, 0.5f);
				}
				else
				{
					state=DOWN;
				}
			}
		}
		SWIPE_UP = false;
		SWIPE_DOWN = false;
		SWIPE_LEFT = false;
		SWIPE_RIGHT = false;
	}
	
	private void playerForward()
	{
		_position.z += _currentSpeed * Time.deltaTime;
	}
	
	//如果需要改上飞或落下速度可以改这个方法
	private void playerGravity()
	{
		// Position is moved by the old speed before gravity reduces it; reaching y <= 0 clamps to
		// the ground and returns to NORMAL unless dead.
		_position.y += _upSpeed*Time.deltaTime;
		// "上跳"状态以加速的方式离开地面,以解决没有真正的碰撞检测引发的问题
		_upSpeed -= GRAVITY * Time.deltaTime;
		if (_position.y <= 0)
		{
			_position.y=0;
			if (state != DEATH)
			{
				state = NORMAL;
			}
		}
	}
	
	//转身
	private void playerTurn()
	{
		// 角色左右跳
		if (_position.x != _way[_currentWay])
		{
			if (_position.x > _way[_currentWay])
			{
				_position.x -= _turnSpeed * Time.deltaTime;	
				// 只有当前在正常状态时候才播放角色奔跑动画
				if (state == NORMAL)
				{
					_animation.Play("left");
				}
				if (_position.x <= _way[_currentWay])
				{
					_position.x=_way[_currentWay];
					// 只有当前在正常状态时候才播放角色奔跑动画
					if (state == NORMAL)
					{
						_animation.Play("run");
					}
				}
			}
			else
			{
				_position.x += _turnSpeed * Time.deltaTime;
				// 只有当前在正常状态时候才播放角色奔跑动画
				if (state == NORMAL)
				{
					_animation.Play("right");
				}
				if (_position.x >= _way[_currentWay])
				{
					_position.x=_way[_currentWay];
					if (state == NORMAL)
					{
						_animation.Play("run");
					}
				}
			}
		}
	}
	
		//把角色和摄像机放置指定位置
	private void setPosAndCam()
	{
		// The camera sits at the player's x, 3 units up and 5.13 units behind.
		_transform.position=_position;	
		_temPos=_position;
		_temPos.y += _cameraSpacing.y;
		_temPos.z += _cameraSpacing.z;
		_camera.position=_temPos;
	}
	
	// 角色所有效果特效状态
	private void setBuffer()
	{
		// The particle stays on while invincibility counts down and turns off when it reaches 0.
		if (_godTimer > 0)
		{
			_godTimer -= Time.deltaTime;
			// 无敌状态时间还在可用状态下
			if (!godParticle.gameObject.activeSelf)
			{
				godParticle.gameObject.SetActive(true);
			}
			// 无敌状态时间结束
			if (_godTimer <= 0)
			{
				_godTimer = 0;
				godParticle.gameObject.SetActive(false);
			}
		}
		
		if (_magnetTimer > 0)
		{
			_magnetTimer -= Time.deltaTime;
			// 磁铁状态时间结束
			if (_magnetTimer <= 0)
			{
				_magnetTimer = 0;
			}
		}
	}
	
	// 减少角色血量
	public void reductionHp()
	{
		// 1、不是无敌情况，2、不是飞行状态，3、角色血量大于0
		if (_godTimer <= 0 && _state!=FLY && hp>0)
		{
			hp--;
			if (hp <= 0)
			{
				death();
			}
			else
			{
				_godTimer = 3;
				GameManager.Instance.openHitEffect();
				GameManager.Instance.myAudio.PlayOneShot(hitSound);
			}
		}
	}
	
	public void death()
	{
		// The guard makes the death effects and sounds play only once.
		if (_state != DEATH)
		{
			hp = 0;
			state = DEATH;
			GameManager.Instance.myAudio.PlayOneShot(hitSound);
			GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.monsterSound);
		}
	}
	
	// 打开吸铁石
	public void openMagnet()
	{
		// Starting a new magnet resets it to 10 + magnetPlus seconds rather than adding time.
		_magnetTimer = 10 + magnetPlus;
	}
	
	/// <summary>
	/// Overrides the 6.8 jump speed only if called after state is set to UP.
	/// </summary>
	public void setUpSpeed(float us)
	{
		_upSpeed = us;
	}
}
