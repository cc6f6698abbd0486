/*
 * Flies a homing shot straight at a target each frame. When it arrives it calls the hit callback
 * with the target's NpcCtrl and destroys itself. Init must run first, or Update destroys the shot
 * straight away because target is still null.
 */
using System;
using UnityEngine;

/// <summary>
/// 跟踪炮弹：飞向目标，到达时回调并销毁；目标先消失时直接销毁。
/// </summary>
public class BulletManager : MonoBehaviour
{
    public float speed = 20f;
    private Transform target;
    private Action<NpcCtrl> onHit;

    /// <summary>
    /// 设置目标和击中回调。
    /// </summary>
    public void Init(Transform target, float delay, float offset, Action<NpcCtrl> onHit)
    {
        this.target = target;
        this.onHit = onHit;
    }

    private void Update()
    {
        // A target destroyed before the hit also ends the shot, and the callback is not called.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        float step = speed * Time.deltaTime;
        // The shot arrives when the remaining distance fits in this frame's step: at speed 20 and
        // a 0.05 s frame, that means within 1 unit.
        if (Vector3.Distance(transform.position, target.position) <= step)
        {
            if (onHit != null)
            {
                onHit(target.GetComponent<NpcCtrl>());
            }
            Destroy(gameObject);
            return;
        }
        transform.LookAt(target.position);
        transform.Translate(Vector3.forward * step);
    }
}
