/*
 * Adds frame time toward a repeating Shoot trigger on the Animator and takes damage until HP drops
 * to zero or below. Die then stops shooting and further hits and starts the death animation; after
 * dieTime seconds, DieDown reports to the player and destroys the object. GetShot1 skips HP and
 * kills at once.
 */
using UnityEngine;

/// <summary>
/// 狙击关卡的敌人：站在目标点上每隔几秒向玩家开火，被击中掉血，血量为 0 时死亡。
/// </summary>
public class JJEnemyController : MonoBehaviour
{
    public PlayerController player;
    public GameObject pos;      //所在的目标点
    public float HP = 100f;
    public float shootTime = 3f; //开火间隔
    public float dieTime = 1f;   //死亡动画时长
    private Animator anim;
    private float shootTimer;
    private bool isDeath;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        if (isDeath)
        {
            return;
        }
        // 开火动画的事件调用 ShootAnimation.Show
        shootTimer += Time.deltaTime;
        if (shootTimer > shootTime)
        {
            // Resetting to 0 drops the overshoot, so with shootTime 3 the trigger fires on the
            // first frame after each 3 s stretch.
            shootTimer = 0;
            anim.SetTrigger("Shoot");
        }
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    public void GetShot(int damage)
    {
        // isDeath blocks a second Die, so DieDown is queued only once and the player is told once.
        if (isDeath)
        {
            return;
        }
        HP -= damage;
        if (HP <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// 直接死亡
    /// </summary>
    public void GetShot1()
    {
        if (!isDeath)
        {
            Die();
        }
    }

    /// <summary>
    /// 播放死亡动画，动画结束后通知玩家并销毁；调用者可能正在遍历敌人列表，所以不在这里移除。
    /// </summary>
    private void Die()
    {
        isDeath = true;
        anim.SetTrigger("Die");
        Invoke("DieDown", dieTime);
    }

    private void DieDown()
    {
        // player must be assigned before the death delay ends.
        player.EnemyWillDestory(gameObject);
        Destroy(gameObject);
    }
}
