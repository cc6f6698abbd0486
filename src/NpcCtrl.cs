/*
 * Moves forward at speed every frame. While the scene is space and not over, it hurts the player
 * by attack every shootTime seconds. Hurt subtracts damage; the first time HP reaches zero or
 * below, it raises OnDie and destroys the object.
 */
using System;
using UnityEngine;

/// <summary>
/// 探空关卡的敌机或鱼：按速度前进，被击中掉血，血量为 0 时死亡；太空关卡中每隔几秒向玩家开火。
/// </summary>
public class NpcCtrl : MonoBehaviour
{
    public int MaxHP = 30;
    public float speed = 0.5f;
    public float shootTime = 5f; //开火间隔
    public int attack = 10;      //开火伤害
    private int currHP;
    private float shootTimer;

    /// <summary>
    /// 死亡事件。
    /// </summary>
    public event Action<NpcCtrl> OnDie;

    private void Awake()
    {
        currHP = MaxHP;
    }

    private void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.space && !TkswzSceneCtrl.Instance.isGameOver)
        {
            shootTimer += Time.deltaTime;
            if (shootTimer > shootTime)
            {
                shootTimer = 0;
                PlayerCtrl.Instance.Hurt(attack);
            }
        }
    }

    /// <summary>
    /// 受伤。
    /// </summary>
    public void Hurt(int damage)
    {
        // Destroy takes effect only later, so this guard keeps a second hit in the same frame from
        // raising OnDie again.
        if (currHP <= 0)
        {
            return;
        }
        currHP -= damage;
        if (currHP <= 0)
        {
            if (OnDie != null)
            {
                OnDie(this);
            }
            Destroy(gameObject);
        }
    }
}
