/*
 * Drives the player's turret: it keeps a UI marker over a world cross-hair, fires the current
 * Weapon while the left mouse button is held, and tracks HP, a timed shield and a timed second
 * gun. Weapon objects call back into ShootBullet or ShootBulletFollowTarget, which spawn bullets
 * and apply the weapon's attack to NpcCtrl targets. Behavior branches on
 * TkswzSceneCtrl.Instance.scene_type: the space scene builds two weapons and hooks level changes
 * to refill HP and ammo, while the fish scene has one weapon and no shield, heal or gun switch.
 * Awake publishes Instance, and Start relies on TkswzSceneCtrl.Instance and UISceneCommonView
 * already existing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 玩家控制器。
/// </summary>
public class PlayerCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject bulletPrefab;
    [SerializeField]
    private GameObject bulletFollowPrefab;

    [SerializeField]
    private Transform bulletPos;
    [SerializeField]
    private Transform CrossPoint;
    [SerializeField]
    private Camera uCamera;
    [SerializeField]
    private Transform myUIPoint; // 引导UI位置点

    [SerializeField]
    private LayerMask layerList; // 碰撞到的ui的层级
    [SerializeField]
    private GameObject hitMonsterEffcet;
    [SerializeField]
    private GameObject hitMonsterEffcet1;

    [SerializeField]
    private TK_WavesView waves;

    [SerializeField]
    private RawImageAnimation shieldEffect; // 护盾特效
    /// <summary>
    /// True only while OpenShieldCor runs; Hurt then shows a ripple instead of taking damage.
    /// </summary>
    private bool isShield;
    private const float ShieldDuration = 10f;
    private const float ShieldCD = 30F;

    private int maxHP;
    private int currHP;

    private int currWeaponIndex;
    private Weapon[] hasWeapons;

    private const float switchGunCD = 10f;
    /// <summary>
    /// Set when switching to weapon 1; Update switches back once secondGunDuration seconds have
    /// passed since this time.
    /// </summary>
    private float secondGunBeginTime;
    private float secondGunDuration = 5f;

    private TweenAlpha hitHpShow;
    private TweenAlpha hitHpShow1;
    private Transform npcTrans;

    public static PlayerCtrl Instance;

    public Texture2D[] breakTexList;
    public MsZXController msZX;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        // 根据场景类型生成不同的武器库
        switch (TkswzSceneCtrl.Instance.scene_type)
        {
            case Scene_TYPE.space:
                hasWeapons = new Weapon[2];
                // Arguments are id, attack, shots per second, magazine size and prefab; index 0
                // fires by raycast, index 1 (isRayCast false) fires homing shots and needs a
                // visible target.
                hasWeapons[0] = new Weapon(1, 15, 5, 60, bulletPrefab);
                hasWeapons[1] = new Weapon(2, 150, 1, 10, bulletFollowPrefab, false);

                // Heal and shield both start the same AddHP cooldown, which is initialized here
                // with ShieldCD.
                UISceneCommonView.m_UISceneCommonView.AddHPSkill_Init(ShieldCD);
                UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_Init(switchGunCD);

                TkswzSceneCtrl.Instance.OnChangeLevel += OnOnChangeLevel;

                break;

            case Scene_TYPE.fish:
                hasWeapons = new Weapon[1];
                hasWeapons[0] = new Weapon(1, 30, 5, 50, bulletPrefab);

                // Calls PlayerBubbleAudio immediately and then every 10 seconds.
                InvokeRepeating("PlayerBubbleAudio", 0f, 10f);
                break;
        }
        // Both scenes start on weapon 0 with 1000 HP; maxHP is only set here, so HP bar ratios are
        // out of 1000.
        currWeaponIndex = 0;
        currHP = maxHP = 1000;
    }

    private void Update()
    {
        // Projects the world cross-hair through the main camera to screen space and back through
        // the UI camera, so myUIPoint sits over it; z is zeroed to keep it on the UI plane, and
        // ShootBullet reverses this mapping to cast its ray.
        Vector3 pos = Camera.main.WorldToScreenPoint(CrossPoint.position);
        Vector3 result = uCamera.ScreenToWorldPoint(pos);
        result.z = 0f;
        myUIPoint.position = result;

        // The homing gun is temporary: after secondGunDuration (5 s) SwitchGun(true) skips the
        // cooldown check and wraps index 1 back to 0.
        if (currWeaponIndex == 1)
        {
            if (Time.time > secondGunBeginTime + secondGunDuration)
            {
                SwitchGun(true);
            }
        }

        // This is true on every frame the button is held; the Weapon's own interval and ammo
        // checks limit the actual fire rate.
        if (Input.GetMouseButton(0))
        {
            Attack();
        }
    }

    /// <summary>
    /// 受伤。
    /// </summary>
    public void Hurt(int damage)
    {
        if (isShield)
        {
            Debug.Log("护盾被击中");
            waves.Show();
        }
        else
        {
            // Damage is clamped at zero, so 1000 HP taking 1200 gives 0, which triggers game over
            // below.
            currHP -= damage;
            currHP = currHP < 0 ? 0 : currHP;

            ReciveBluetooth.Instance.Hit();

            // An int Range(0, 10) yields 0 to 9, so roll > 7 (8 or 9) adds the crack overlay,
            // sound and camera shake on about 20% of hits.
            int roll = UnityEngine.Random.Range(0, 10);
            if (roll > 7)
            {
                int texIndex = UnityEngine.Random.Range(0, breakTexList.Length);
                hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[texIndex];
                hitHpShow1.ResetToBeginning();
                hitHpShow1.enabled = true;

                AudioPlayController.audioManager.PlayAudio(0);
                iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 1f);
            }
            
            hitHpShow.ResetToBeginning();
            hitHpShow.enabled = true;

            // The bar takes a fraction from 0 to 1; for example, 750 of 1000 HP gives 0.75.
            UISceneCommonView.m_UISceneCommonView.HPBar_Update((float)currHP / maxHP);
            if (currHP == 0)
            {
                TkswzSceneCtrl.Instance.isGameOver = true;
                UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(false, TkswzSceneCtrl.Instance.Score);
            }
        }
    }

    /// <summary>
    /// 加农炮与跟踪炮之间切换。
    /// </summary>
    public void SwitchGun(bool ignore = false)
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }

        // When ignore is false the UI cooldown decides, and a false result from
        // SwitchGunSkill_BeginCD leaves the weapon unchanged.
        if (!ignore && !UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_BeginCD())
        {
            return;
        }

        currWeaponIndex++;
        if (currWeaponIndex >= hasWeapons.Length)
        {
            currWeaponIndex = 0;
        }

        msZX.ChangeGun(currWeaponIndex);
        if (currWeaponIndex == 1)
        {
            secondGunBeginTime = Time.time;
        }

        // Active only refreshes the ammo bar for the newly selected weapon; its magazine keeps
        // whatever count it had.
        hasWeapons[currWeaponIndex].Active();
    }

    /// <summary>
    /// 攻击。
    /// </summary>
    public void Attack()
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.space)
        {
            // The homing gun does not fire without a visible NPC; the target is stored in npcTrans
            // for ShootBulletFollowTarget, which Shoot may call synchronously.
            if (currWeaponIndex == 1)
            {
                npcTrans = TkswzSceneCtrl.Instance.GetNpcInCamera();
                if (npcTrans == null)
                {
                    Debug.Log("没目标");
                    return;
                }
            }
        }
        hasWeapons[currWeaponIndex].Shoot();
    }

    /// <summary>
    /// 装弹。
    /// </summary>
    public void Cock()
    {
        hasWeapons[currWeaponIndex].Cock();
        AudioPlayController.audioManager.PlayAudio(2);
    }

    /// <summary>
    /// 增加血量。
    /// </summary>
    public void AddHP()
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }
        if (UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD())
        {
            // Heals 10% of maxHP (100 of 1000), capped at maxHP; a false return from
            // AddHPSkill_BeginCD skips the heal.
            currHP += (int)(maxHP * 0.1f);
            currHP = currHP > maxHP ? maxHP : currHP;
            UISceneCommonView.m_UISceneCommonView.HPBar_Update((float)currHP / maxHP);
        }
    }

    /// <summary>
    /// 开启护盾。
    /// </summary>
    public void OpenShield()
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }
        if (UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD())
        {
            StartCoroutine(OpenShieldCor());
        }
    }

    /// <summary>
    /// Keeps isShield true for ShieldDuration seconds while the effect plays, then clears both.
    /// </summary>
    IEnumerator OpenShieldCor()
    {
        isShield = true;
        shieldEffect.Play();
        yield return new WaitForSeconds(ShieldDuration);
        shieldEffect.Stop();
        isShield = false;
    }

    /// <summary>
    /// 加农炮弹道。
    /// </summary>
    public void ShootBullet()
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            AudioPlayController.audioManager.PlayAudio(20);
        }
        else
        {
            AudioPlayController.audioManager.PlayAudio(1);
        }

        MsZXController.zxController.PlayAnim();

        // The visible bullet only flies toward CrossPoint; damage is decided at once by the
        // raycast below, not by the bullet object.
        GameObject bulletObj = GameObject.Instantiate(bulletPrefab, bulletPos.position, Quaternion.identity);
        bulletObj.transform.LookAt(CrossPoint.position);

        // Maps the UI marker back to screen space; ScreenPointToRay uses only x and y of this
        // point.
        Vector3 result = uCamera.WorldToScreenPoint(myUIPoint.position);
        result.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(result);
        RaycastHit hit;
        // Only colliders in layerList within 10000 units are tested, and damage applies only when
        // the hit collider is tagged npc.
        if (Physics.Raycast(ray, out hit, 10000f, layerList))
        {
            if (hit.collider.CompareTag("npc"))
            {
                if (hitMonsterEffcet1 != null)
                {
                    // The impact effect is placed on the UI plane with a random roll, using the
                    // same main-to-UI camera conversion as Update; hitMonsterEffcet is the
                    // world-space fallback at the hit point.
                    GameObject hitInstance = GameObject.Instantiate(hitMonsterEffcet1, hit.collider.transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360f)));

                    Vector3 screenPos = Camera.main.WorldToScreenPoint(hit.collider.transform.position);
                    Vector3 uiPos = uCamera.ScreenToWorldPoint(screenPos);
                    uiPos.z = 0f;
                    hitInstance.transform.position = uiPos;
                }
                else
                {
                    GameObject.Instantiate(hitMonsterEffcet, hit.point, Quaternion.identity);
                }

                // 击中NPC
                hit.collider.GetComponent<NpcCtrl>().Hurt(hasWeapons[currWeaponIndex].attack);
            }
        }
    }

    /// <summary>
    /// 跟踪炮弹道
    /// </summary>
    public void ShootBulletFollowTarget()
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            AudioPlayController.audioManager.PlayAudio(1);
        }
        else
        {
            AudioPlayController.audioManager.PlayAudio(1);
        }

        MsZXController.zxController.PlayAnim();

        GameObject bulletFollowObj = GameObject.Instantiate(bulletFollowPrefab, bulletPos.position, Quaternion.identity);

        BulletManager mgr = bulletFollowObj.GetComponent<BulletManager>();
        // Captured now because currWeaponIndex may change before the callback runs, so the damage
        // stays that of the firing weapon.
        int attack = hasWeapons[currWeaponIndex].attack; // 发射时的跟踪炮攻击力
        // BulletManager gets the target chosen by Attack and a callback taking an NpcCtrl; the
        // callback places the same effect as ShootBullet and applies the captured damage.
        mgr.Init(npcTrans, 0, 0, (npcCtrl) => {
            if (hitMonsterEffcet1 != null)
            {
                GameObject hitInstance = GameObject.Instantiate(hitMonsterEffcet1, npcCtrl.transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360f)));

                Vector3 screenPos = Camera.main.WorldToScreenPoint(npcCtrl.transform.position);
                Vector3 uiPos = uCamera.ScreenToWorldPoint(screenPos);
                uiPos.z = 0f;
                hitInstance.transform.position = uiPos;
            }
            else
            {
                GameObject.Instantiate(hitMonsterEffcet, npcCtrl.transform.position, Quaternion.identity);
            }

            npcCtrl.Hurt(attack);
        });


    }

    private void PlayerBubbleAudio()
    {
        AudioPlayController.audioManager.PlayAudio(21);
    }

    /// <summary>
    /// Subscribed only in the space scene. At each level start it restores full HP, returns to
    /// weapon 0 with a full magazine and resets both skill cooldowns.
    /// </summary>
    private void OnOnChangeLevel(int levelIndex)
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }
        currHP = maxHP;
        UISceneCommonView.m_UISceneCommonView.HPBar_Update(1f);

        currWeaponIndex = 0;
        hasWeapons[currWeaponIndex].Cock();
        hasWeapons[currWeaponIndex].Active();

        UISceneCommonView.m_UISceneCommonView.AddHPSkill_ResetCD();
        UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_ResetCD();
    }
}
