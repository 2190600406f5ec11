/*
 * Keeps the object inside a rectangle on the XZ plane. Each frame it clamps x and z only if the
 * position has changed since the last check, and it never touches y.
 */
using UnityEngine;
[AddComponentMenu("Game/map/LimitRect")]
/**
 * 限制位置范围
 * 只在XZ平面中进行限制
 */
public class LimitRect : MonoBehaviour {
	/**
	 * Rect 中 x为起始点x坐标，y 为起始点z坐标
	 * width，height 分别为x轴与z轴数据
	 **/
public Rect limit=new Rect(0,0,100,100);
	private Transform _transform;
	private Vector3 _tempPos;

	// Use this for initialization
	void Start () {
			_transform=transform;
			_tempPos=_transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		setLimit();
	}

	/**
	 * 设置玩家在XZ平面上的活动范围
	 * 
	 */
	private void setLimit(){
		// The cache is refreshed before clamping. The clamped write then equals the cache, so an
		// object that stays at the edge is not checked again.
		if (_tempPos!=_transform.position) {
				_tempPos=_transform.position;
				if (_transform.position.x<limit.x) {
						_tempPos.x=limit.x;
						_transform.position=_tempPos;
				}else if(_transform.position.x>limit.x+limit.width){
						_tempPos.x=limit.x+limit.width;
						_transform.position=_tempPos;
				}
			
			// limit.y holds the z start, so the default (0,0,100,100) keeps z within 0..100.
			if (_transform.position.z<limit.y) {
				_tempPos.z=limit.y;
				_transform.position=_tempPos;
			}else if(_transform.position.z>limit.y+limit.height){
				_tempPos.z=limit.y+limit.height;
				_transform.position=_tempPos;
			}


			
		}

	}

}
