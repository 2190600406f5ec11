using UnityEngine;

/// <summary>
/// One road block, 40 units long; StepManager lays each new one 40 further along z than the last.
/// </summary>
[AddComponentMenu("MyGame/MapBlock")]
public class MapBlock : MonoBehaviour {

	/// <summary>
	/// Where the block stands in the world.
	/// </summary>
	public Vector3 position{
		get{ return transform.position; }
		set{ transform.position = value; }
	}
}
