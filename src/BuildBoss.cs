/*
 * Trigger that spawns the boss prefab at the origin when the player enters it, but only if no boss
 * exists; otherwise it stays and can fire later.
 */
using UnityEngine;

[AddComponentMenu("MyGame/boss/BuildBoss")]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class BuildBoss : MonoBehaviour {



	void Start () {
	
	}

	

	void Update () {
	
	}



	void OnTriggerEnter( Collider col ){

		if( col.tag.CompareTo("Player")==0 ){

			if( Boss.Instance==null ){

				Instantiate( GameManager.Instance.boss, Vector3.zero, Quaternion.identity );

				Destroy( gameObject );

			}

		}



	}



}
