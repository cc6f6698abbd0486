/*
 * Holds one gun's stats and magazine. Shoot spends a round only when ammo remains and the fire
 * interval has passed, updates the ammo bar, and asks PlayerCtrl for either a raycast shot or a
 * homing shot. Cock refills the magazine and Active only refreshes the bar.
 */
using UnityEngine;

/// <summary>
/// 武器。
/// </summary>
public class Weapon
{
    /// <summary>
    /// 枪械标识。
    /// 暂无作用。
    /// </summary>
    private int id;

    /// <summary>
    /// 攻击力。
    /// </summary>
    public int attack;
    /// <summary>
    /// 射击速度。
    /// </summary>
    private float shootSpeed;

    /// <summary>
    /// 弹夹最大容量。
    /// </summary>
    private int maxBulletCount;
    /// <summary>
    /// 弹夹中的子弹数量。
    /// </summary>
    private int currBulletCount;

    /// <summary>
    /// 子弹的物体。
    /// </summary>
    private GameObject bulletPrefab;

    /// <summary>
    /// 下一次发射的时间。
    /// </summary>
    private float nextShootTime;
    /// <summary>
    /// 发射间隔时间。
    /// </summary>
    private float shootTimeInterval;

    /// <summary>
    /// Selects which PlayerCtrl method Shoot calls: ShootBullet when true, ShootBulletFollowTarget
    /// when false.
    /// </summary>
    private bool isRayCast;

    public Weapon(int id, int attack, float shootSpeed, int maxBulletCount, GameObject bulletPrefab, bool isRayCast = true)
    {
        this.id = id;
        this.attack = attack;
        this.shootSpeed = shootSpeed;
        this.currBulletCount = this.maxBulletCount = maxBulletCount;
        this.bulletPrefab = bulletPrefab;
        this.isRayCast = isRayCast;

        // shootSpeed is shots per second, so 5 gives 0.2 s between shots; nextShootTime of 0 lets
        // the first shot fire at once.
        shootTimeInterval = 1f / shootSpeed;
        nextShootTime = 0;
    }

    /// <summary>
    /// 激活枪械。
    /// </summary>
    public void Active()
    {
        UISceneCommonView.m_UISceneCommonView.BulletCount_Update((float)currBulletCount / maxBulletCount);
    }

    /// <summary>
    /// 射击。
    /// </summary>
    public void Shoot()
    {
        if (currBulletCount <= 0)
        {
            return;
        }

        // A shot is allowed only strictly after nextShootTime.
        if (Time.time <= nextShootTime)
        {
            return;
        }
        currBulletCount--;
        UISceneCommonView.m_UISceneCommonView.BulletCount_Update((float)currBulletCount / maxBulletCount);
        
        if (isRayCast) 
        {
            PlayerCtrl.Instance.ShootBullet();
        }
        else
        {
            PlayerCtrl.Instance.ShootBulletFollowTarget();
        }

        // Firing at 2.0 s with an interval of 0.2 blocks further shots until after 2.2 s.
        nextShootTime = Time.time + shootTimeInterval;
    }

    /// <summary>
    /// 装弹。
    /// </summary>
    public void Cock()
    {
        currBulletCount = maxBulletCount;
        UISceneCommonView.m_UISceneCommonView.BulletCount_Update((float)currBulletCount / maxBulletCount);
    }
}
