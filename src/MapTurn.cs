using UnityEngine;

[RequireComponent(typeof(Rigidbody))] // Attribute at the top of the script. Using this on a Monobehaviour will require a gameobject to have certain components.
[AddComponentMenu("MyGame/MapTurn")] // Component menu entry. Only used if the class inherits from MonoBehaviour.
[RequireComponent(typeof(BoxCollider))]
public class MapTurn : MonoBehaviour
{
	public const int DIRECTION_LEFT = 0; // 朝左
	public const int DIRECTION_RIGHT = 1; // 朝右

	private const int ROT_SPEED = 720; // 旋转速度

	public int direction = DIRECTION_LEFT;

	private bool _openTurn = false;
	private Transform _transform;
	private BoxCollider _boxCollider;
	private Vector3 _oldPosition;
	private Vector3 _center;

	// Use this for initialization
	private void Start ()
	{
		_openTurn = false;
		_transform = transform;
		// Rotation pivot is the collider centre in world space, taken before the piece is turned
		// away.
		_boxCollider = (BoxCollider)collider;
		_oldPosition = _transform.position;
		// Captured before rotating so resetMapPlayer can restore the exact start position.
		_center = _transform.position + _boxCollider.center;
		// The piece starts turned 90 degrees away and swings back to zero once the player touches
		// it.
		if (direction == DIRECTION_LEFT)
		{
			_transform.RotateAround(_center, Vector3.up, -90);
		}
		else
		{
			_transform.RotateAround(_center, Vector3.up, 90);
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (GameManager.Instance.isGameOver || GameManager.Instance.isStop)
		{
			return;
		}

		if (_openTurn)
		{
			if (direction == DIRECTION_LEFT)
			{
				// rotation.y is the quaternion component, not an angle; its sign flips when the
				// piece passes zero, which ends the swing.
				if (_transform.rotation.y != 0)
				{
					// 720 degrees per second, so the 90 degree swing takes about 0.125 seconds.
					_transform.RotateAround(_center, Vector3.up, ROT_SPEED * Time.deltaTime);
					if (_transform.rotation.y >=0)
					{
						resetMapPlayer();
					}
				}
			}
			else
			{
				if (_transform.rotation.y != 0)
				{
					_transform.RotateAround(_center, Vector3.up, -ROT_SPEED * Time.deltaTime);
					if (_transform.rotation.y <= 0)
					{
						resetMapPlayer();
					}
				}
			}
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag.CompareTo("Player") == 0)
		{
			_openTurn = true;
			// Collider is disabled so the swing triggers only once.
			_boxCollider.enabled = false;
			// The player freezes while the piece swings and resumes in resetMapPlayer.
			Player.Instance.stopPlayer = true;
		}
	}

	private void resetMapPlayer()
	{
		// Snaps to exactly zero so any overshoot from the last frame is removed.
		_transform.eulerAngles = Vector3.zero;
		_transform.position = _oldPosition;
		Player.Instance.stopPlayer = false;
	}
}
