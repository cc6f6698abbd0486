/*
 * Walks the zombie through the points of the path given by Init, facing each one, then stays at
 * the end and attacks the player every attackTime seconds. A trigger hit by a Bullet-tagged object
 * destroys that bullet, shows a hit effect and subtracts bulletDamage. At zero HP it spawns a
 * death effect, reports to the player and removes itself. Nothing moves until Init sets a path.
 */
using UnityEngine;

/// <summary>
/// 僵尸：沿出生点路径走到玩家面前，每隔几秒攻击玩家；被子弹击中掉血，血量为 0 时死亡。
/// </summary>
public class ZombieMove : MonoBehaviour
{
    public float speed = 1f;
    public float HP = 100f;
    public float bulletDamage = 100f; //每颗子弹的伤害
    public int attack = 100;         //每次攻击玩家的伤害
    public float attackTime = 3f;    //攻击间隔
    private Transform[] path;
    private int pathIndex;
    private float attackTimer;
    private bool isDeath;

    /// <summary>
    /// 设置行走路径
    /// </summary>
    public void Init(PositionManager positionManager)
    {
        path = positionManager.path;
        pathIndex = 0;
    }

    private void Update()
    {
        if (isDeath || path == null)
        {
            return;
        }
        if (pathIndex < path.Length)
        {
            Vector3 target = path[pathIndex].position;
            float step = speed * Time.deltaTime;
            transform.LookAt(target);
            // The next point is taken once this step reaches the current one; for example, speed 1
            // at 0.02 s counts a point 0.015 away as reached.
            if (Vector3.Distance(transform.position, target) <= step)
            {
                pathIndex++;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, step);
            return;
        }
        // 走到路径终点后攻击玩家
        attackTimer += Time.deltaTime;
        if (attackTimer > attackTime)
        {
            attackTimer = 0;
            GameObject eff = Instantiate(ArGameZombie.Player.ZombieAttackEff, transform.position, Quaternion.identity);
            Destroy(eff, 1f);
            ArGameZombie.Player.Hitby(attack);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // isDeath keeps a second bullet in the same frame from counting again, because the object
        // is only removed at frame end.
        if (isDeath || !other.gameObject.CompareTag("Bullet"))
        {
            return;
        }
        Destroy(other.gameObject);
        GameObject eff = Instantiate(ArGameZombie.Player.ZombieUnderEff, transform.position, Quaternion.identity);
        Destroy(eff, 1f);
        HP -= bulletDamage;
        if (HP <= 0)
        {
            isDeath = true;
            GameObject deathEff = Instantiate(ArGameZombie.Player.ZombieDeathEff, transform.position, Quaternion.identity);
            Destroy(deathEff, 2f);
            ArGameZombie.Player.ZombieDie(this);
            Destroy(gameObject);
        }
    }
}
