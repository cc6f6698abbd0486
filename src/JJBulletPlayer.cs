/*
 * Moves a player bullet each frame, straight along its local forward axis or, after Init, toward a
 * fixed point. It is destroyed when it arrives, after lifeTime seconds, or when its trigger
 * touches an object with a JJEnemyController in its parents, which then takes the player's damage
 * value.
 */
using UnityEngine;

/// <summary>
/// 玩家的子弹：沿朝向飞行，设置了落点则飞到落点为止；碰到敌人时造成玩家的伤害。
/// </summary>
public class JJBulletPlayer : MonoBehaviour
{
    public float speed = 30f;
    public float lifeTime = 3f;
    private Vector3 point;
    private bool hasPoint;
    private bool arrived;

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    /// <summary>
    /// 设置落点
    /// </summary>
    public void Init(Vector3 point)
    {
        this.point = point;
        hasPoint = true;
    }

    private void Update()
    {
        // 到达落点后留一帧让碰撞检测生效再销毁
        if (arrived)
        {
            Destroy(gameObject);
            return;
        }
        float step = speed * Time.deltaTime;
        if (!hasPoint)
        {
            transform.Translate(Vector3.forward * step);
            return;
        }
        // arrived is set in the frame when the remaining distance fits in one step. For example,
        // speed 30 at 0.02 s gives a step of 0.6, so a point 0.5 away is reached now and the
        // bullet is destroyed in the next Update.
        arrived = Vector3.Distance(transform.position, point) <= step;
        transform.position = Vector3.MoveTowards(transform.position, point, step);
    }

    private void OnTriggerEnter(Collider other)
    {
        JJEnemyController enemy = other.GetComponentInParent<JJEnemyController>();
        if (enemy != null)
        {
            enemy.GetShot(PlayerController.m_PlayerController.demage);
            Destroy(gameObject);
        }
    }
}
