/*
 * Counts down a skill effect's lifetime each frame, copying a followed object's position and
 * rotation, and destroys the effect when time runs out.
 */
using UnityEngine;

/// <summary>
/// 动画技能
/// </summary>
[AddComponentMenu("Game/skill/AnimationSkill")]
public class AnimationSkill : MonoBehaviour {
    //跟随对象
    public Transform followObject = null;//跟随对象
    // 生命时间
    public float lifeTimer = 1f;
    private Transform _transform;
    void Start() {
        this._transform = base.transform;
    }

    void Update() {
        // Destruction happens on the frame after the countdown reaches zero, so the effect can
        // outlast lifeTimer by one frame.
        if (lifeTimer <= 0) {
            Destroy(gameObject);
        } else {
            lifeTimer -= Time.deltaTime;
            //如果跟随对象被定义
            if (followObject != null) {
                this._transform.position = followObject.position;
                this._transform.eulerAngles = followObject.eulerAngles;
            }
        }
    }
}
