using UnityEngine;

[AddComponentMenu("MyGame/Monster")] // Component menu entry. Only used if the class inherits from MonoBehaviour.
public class Monster : MonoBehaviour
{
	private const int _MoveSpeed = 20; // 怪物移动速度
	private bool _isStartSound; // 播放音效

	private Transform _transform;
	private Vector3 _temPos;

	// Use this for initialization
	private void Start ()
	{
		_isStartSound = true;
		_transform = transform;
		_temPos = Vector3.zero;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (GameManager.Instance.isGameOver || GameManager.Instance.isStop)
		{
			return;
		}

		// After death the monster catches up at 20 units per second until it is within 1 unit
		// behind the player.
		if (Player.Instance.state == Player.DEATH)
		{
			//怪物追角色
			if (Player.Instance.myTransform.position.z - _transform.position.z > 1)
			{
				_temPos.x = Player.Instance.myTransform.position.x;
				_temPos.y = Player.Instance.myTransform.position.y;
				_temPos.z += _MoveSpeed * Time.deltaTime;
			}
		}
		else
		{
			_temPos = Player.Instance.myTransform.position;
			// While the player lives, the monster stays 8 units behind it.
			_temPos.z -= 8;
		}
		_transform.position = _temPos;

		playSound();
	}

	private void playSound()
	{
		if (_isStartSound)
		{
			// Growl plays once, the first frame the monster reaches z of -40 or beyond.
			if (_transform.position.z >= -40)
			{
				GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.monsterSound);
				_isStartSound = false;
			}
		}
	}
}
