/*
 * Data for a preview role: its price, display name and description, shown on the selection screen.
 */
using UnityEngine;

[AddComponentMenu("MyGame/ShowRole")]
public class ShowRole : MonoBehaviour {

	public int price;

	public string nick = string.Empty;

	public string info = string.Empty;

	void Start () {
	
	}

	void Update () {
	
	}

}
