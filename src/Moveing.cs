/*
 * Drives one monster. Its NavMeshAgent heads for the manager's exit every frame until a trigger
 * matching its id stops it; after that, a per-type timer fires the Attack animation on an
 * interval. Damage to the headquarters comes from the public methods here: Fs1Attack lowers
 * HeadTowerHp directly, and LongAttack fires a Bullet at the exit. Other scripts lower MonsterHP
 * through SetMonsterHP. Update notices HP at or below 0 once, reports the death to the manager and
 * may advance the wave, and DieDown then lets the body fall and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Moveing : MonoBehaviour
{
    public NavMeshAgent _MonsterPos;

    public int id;//1为长途攻击怪物，2为短途攻击怪物，3为自爆怪物，4为boss  
    public float MonsterHP;
    public GameObject AttackPrefab; //攻击子弹
    public Animator ShortMonster;   //短途怪物动画
    public float _monsterAttack;
    public int _monsterDefence;

    /// <summary>
    /// Timer for the ranged type. Each attack type keeps its own timer, and only the one whose flag
    /// is set accumulates.
    /// </summary>
    private float Timer;
    public Transform Attacked;    //受击效果点
    private bool ShortAttack; //近战怪频率开关
    private Transform target; //代表这方
    private bool RemoteAttack; //  远程怪物开关
    private bool SelfDestructAttack; //自爆怪开关
    private bool BigBossAttack;  //开关
    public Transform AttakPos;

    private float ShortTimer;
    private float SelfDestructTimer;
    private float BigBossTimer;
    private Rigidbody rigi;
    /// <summary>
    /// Guards the death branch so the kill is counted and the wave check runs once per monster.
    /// </summary>
    private bool isDeath;
    public GameObject FireArrow;

    public Material Shuijing;
    public GameObject effAim;
    public void SetMonsterHP(float monsterHp)
    {
        MonsterHP = monsterHp;
    }
    public void SetmonsterAttack(float _monsterAttack)
    {
        this._monsterAttack = _monsterAttack;
    }

    public void SetMonsterPos(Transform Monsterpostion)
    {
        target = Monsterpostion;
    }
    void Start()
    {
        // Reassigned here to this object's Animator for every id, replacing any inspector value.
        ShortMonster = GetComponent<Animator>();
        rigi = gameObject.GetComponent<Rigidbody>();
        _MonsterPos = GetComponent<NavMeshAgent>();
        print(DefensiveTowerGameManager.Instance._ExitPos.position);
    }

    void Update()
    {
        // The destination is refreshed every frame while the agent is enabled. A trigger or death
        // disables the agent, which stops both movement and these calls.
        if (_MonsterPos.enabled)
        {
            _MonsterPos.SetDestination(DefensiveTowerGameManager.Instance._ExitPos.position);
        }
        // A boss's HP feeds the manager's boss bar.
        if (id == 4)
        {
            DefensiveTowerGameManager.Instance.BossCurrentHp = MonsterHP;
        }


        // On the first frame HP is at or below 0, it clamps HP to 0, notifies the manager (kill,
        // score, tower targets) and leaves MonsterClone. If it was the last listed monster, it
        // advances WaveNum and raises WaveAdd for the manager's Update.
        if (MonsterHP <= 0 && !isDeath)
        {
            MonsterHP = 0;
            DefensiveTowerGameManager.Instance.RemoveTargetFormTaList(gameObject);
            DefensiveTowerGameManager.Instance.MonsterClone.Remove(gameObject);

            if (DefensiveTowerGameManager.Instance.MonsterClone.Count <= 0)
            {
                DefensiveTowerGameManager.Instance.WaveNum += 1;
                DefensiveTowerGameManager.Instance.WaveAdd = true;
            }
            // Removal of the object is left to DieDown, which destroys it 3 s after it runs.
            ShortMonster.SetTrigger("Die");

            DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[15]);
            isDeath = true;
            _MonsterPos.enabled = false;
            return;
        }
        // Dead monsters skip all attack timers.
        if (isDeath)
        {
            return;
        }
        //  远程怪物的攻击

        if (RemoteAttack)
        {
            // Every 4 s the ranged type plays clip 13 and triggers Attack. The timer resets to 0
            // instead of keeping the overshoot, so intervals run slightly past 4 s.
            Timer += Time.deltaTime;
            if (Timer > 4f)
            {

                DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                Timer = 0;
            }
        }

        //  近战的攻击怪物（这个么有设置血量=0的时候，要不然无法正常销毁）

        if (ShortAttack)
        {
            // Melee and self-destruct types attack every 3 s and the boss every 4 s, all through
            // the same Attack trigger.
            ShortTimer += Time.deltaTime;
            if (ShortTimer > 3f)
            {
                DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                ShortTimer = 0;
            }
        }
        if (SelfDestructAttack)
        {
            SelfDestructTimer += Time.deltaTime;
            if (SelfDestructTimer > 3f)
            {
                DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                SelfDestructTimer = 0;
            }
        }

        //  Boss 的攻击


        if (BigBossAttack)
        {
            BigBossTimer += Time.deltaTime;
            if (BigBossTimer > 4f)
            {
                DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                BigBossTimer = 0;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        // Each id stops at a different trigger: ids 1 and 4 at HeadquartersTower, and ids 2 and 3
        // at InHeadTower.
        switch (id)
        {
            case 1:
                if (other.gameObject.tag == "HeadquartersTower")
                {
                    // Disabling the agent stops movement, and the added NavMeshObstacle makes
                    // other agents steer around this monster.
                    _MonsterPos.enabled = false;
                    gameObject.AddComponent<NavMeshObstacle>();
                    // The look point uses the monster's own height, so it turns only around the
                    // vertical axis to face the exit.
                    Vector3 _lookPos = new Vector3(DefensiveTowerGameManager.Instance._ExitPos.position.x, transform.position.y, DefensiveTowerGameManager.Instance._ExitPos.position.z);
                    gameObject.transform.LookAt(_lookPos);
                    ShortMonster.SetBool("Idle", true);
                    RemoteAttack = true;
                }
                break;
            case 2:
                if (other.gameObject.tag == "InHeadTower")
                {
                    _MonsterPos.enabled = false;
                    gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 _lookPos = new Vector3(DefensiveTowerGameManager.Instance._ExitPos.position.x, transform.position.y, DefensiveTowerGameManager.Instance._ExitPos.position.z);
                    gameObject.transform.LookAt(_lookPos);
                    ShortMonster.SetBool("Idle", true);
                    ShortAttack = true;
                }
                break;
            case 3:
                if (other.gameObject.tag == "InHeadTower")
                {
                    _MonsterPos.enabled = false;
                    gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 _lookPos = new Vector3(DefensiveTowerGameManager.Instance._ExitPos.position.x, transform.position.y, DefensiveTowerGameManager.Instance._ExitPos.position.z);
                    gameObject.transform.LookAt(_lookPos);
                    ShortMonster.SetBool("Idle", true);
                    SelfDestructAttack = true;
                }
                break;

            case 4:
                if (other.gameObject.tag == "HeadquartersTower")
                {
                    _MonsterPos.enabled = false;
                    gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 _lookPos = new Vector3(DefensiveTowerGameManager.Instance._ExitPos.position.x, transform.position.y, DefensiveTowerGameManager.Instance._ExitPos.position.z);
                    gameObject.transform.LookAt(_lookPos);
                    ShortMonster.SetBool("Idle", true);
                    BigBossAttack = true;
                }
                break;
        }
        // Checked for every id after the switch: a FireArrow trigger costs 50 HP.
        if (other.gameObject.tag == "FireArrow")
        {
            MonsterHP = MonsterHP - 50;
        }

    }

    //最好设置一个动画事件
    public void LongAttack()
    {
        // Spawns AttackPrefab at AttakPos with its rotation. Its Bullet then homes on the exit
        // each frame unless that Bullet's id is 4.
        GameObject _FireArrow = Instantiate(AttackPrefab, AttakPos.position, AttakPos.rotation);
        _FireArrow.GetComponent<Bullet>().SetTarget(DefensiveTowerGameManager.Instance._ExitPos);
        GameObject _effAim = Instantiate(effAim, DefensiveTowerGameManager.Instance._ExitPos.position, Quaternion.identity);
        // Parented under the exit, so it moves with the exit's transform.
        _FireArrow.transform.SetParent(DefensiveTowerGameManager.Instance._ExitPos);
        print("sdasdsa");
        Destroy(_effAim, 2);
    }

    /// <summary>
    /// 死亡动画监听
    /// </summary>
    public void DieDown()
    {

        // ~FreezePositionY sets every constraint flag except that one, so the body can only move
        // vertically, with rotation frozen.
        rigi.constraints = ~RigidbodyConstraints.FreezePositionY;
        DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[1]);
        Destroy(gameObject, 3f);
    }
    /// <summary>
    /// 近战攻击monster1帧动画监听
    /// </summary>
    public void Fs1Attack()
    {
        // Uses the same scaling as a ranged Bullet, but with this monster's attack. For example,
        // attack 12 and manager Aggressivity 2 give 10 × 12 × 2 / 22 ≈ 10.9 HP.
        DefensiveTowerGameManager.Instance.HeadTowerHp = DefensiveTowerGameManager.Instance.HeadTowerHp - 10 * _monsterAttack * DefensiveTowerGameManager.Instance.Aggressivity / 22f;
        DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[12]);
        // Tints Shuijing red for one second. Rest_Color, invoked by name, restores opaque white.
        Shuijing.color = new Color(1, 0, 0, 0);
        Invoke("Rest_Color", 1f);
    }
    void Rest_Color()
    {
        Shuijing.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// monster3闭眼
    /// </summary>
    public void CloseEyes()
    {
    }
}
