/*
 * Component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

[AddComponentMenu("Game/skill/BulletSkill")]
public class BulletSkill : MonoBehaviour {
    void Start () {
    
    }
    void Update () {
    
    }
}
