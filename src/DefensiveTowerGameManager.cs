/*
 * Runs one AR tower-defence level: it counts waves, spawns monsters along each path on a repeating
 * timer, and tracks headquarters HP, ammo, kills and score. It also opens three timed tower
 * skills. A wave begins when ListenerAnimator raises WaveBannerDone, which Update consumes to
 * start invoking JustCreat; JustCreat cancels itself after WaveNum ticks. Moveing removes dead
 * monsters from MonsterClone, and when the list empties it advances WaveNum and sets WaveAdd,
 * which Update turns into the next banner or, past wave 20, the success panel. If headquarters HP
 * reaches zero, the break effects play and WhichTrue runs three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Single scene manager reached through the static Instance. It owns waves, tower HP, ammo, score
/// and tower skills.
/// </summary>
public class DefensiveTowerGameManager : MonoBehaviour
{
    public Material Shuijing;//碎裂时的效果

    public float Aggressivity;//  总司令的攻击力
    public Transform[] MonsterCreat; //定义怪物生成的路径
    public GameObject[] Monsters;    //定义怪物的种类
    public Transform _ExitPos;    //定义出口

    public static DefensiveTowerGameManager Instance;    //!!!!!!!!!!!!!!!!!!!!!!!不要轻易修改公共管理类
    //总司令管理
    public List<GameObject> MonsterClone = new List<GameObject>(); //用于存储克隆怪物
    public Image TowerHp;  //总司令血量bar
    /// <summary>
    /// Lowered by monster bullets and melee hits. Every bar divides it by 1000, so 1000 is a full
    /// bar.
    /// </summary>
    public float HeadTowerHp = 1000f; //总司令血量
    public int MonsterDefense;     //定义怪物的防御力
    public float Timer;            //定时器=生成怪物
    public bool Gamover;       //定义关卡是否结束，不碎裂则会一直结束
    public bool WavePass;        //该波数是否结束

    public Transform Attacked;//子弹受击效果点
    public GameObject Attacked_Eff;//子弹受击效果
    public Transform Endpostion;//远程怪物攻击到的终点

    public TowerAttack[] taList;   //定义炮台

    public int WaveNum; //定义出怪波数
    public bool JustCreatMonster;   //是否出怪
    /// <summary>
    /// Set by Moveing when the last listed monster dies, and cleared when the next wave starts.
    /// </summary>
    public bool WaveAdd;           //怪死
    public Animator WaveAnimation;     //UI回合波数动画
    public float InterludeDelay;       //间歇怪时间
    public bool WaveBannerDone;

    /// <summary>
    /// Counts spawn ticks in the current wave. JustCreat increments it before use, so the first
    /// tick uses 1, and resets it to 0 once it equals WaveNum.
    /// </summary>
    private int _monsterDegree; //怪物一波中的数量
    public Text CheckPoint;       //上下回合波数提示
    public Transform[] BossPostion; //Boss生成的位置
    public bool IsOver; //关卡是否结束（成功过关和碎裂均可）
    /// <summary>
    /// Indexed by WaveNum for the banner text. Values above 20 are handled before the lookup, so
    /// indexes stay within 0 to 20.
    /// </summary>
    public string[] Number = new string[] { "凑数", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十" };

    public float _MonsterAttack = 10f;  //怪物攻击力
    public float _MonsterHp = 30f;      //怪物血量
    public float _BossAttack = 10f;     //Boss攻击力
    public float _BossHp = 500f;        //Boss血量

    public GameObject[] BossMonster;    //Boss种类

    public GameObject[] MonsterEff; //怪物的特效（出怪特效，小虫虫，火球等等）
    //AudioManager   声音专用管理区域
    public AudioClip[] _audioList; //定义音乐列表
    public AudioSource _audio;     //获取父物体上挂载的音乐
    public Image BossHp;        //BossHpbar
    public float BossCurrentHp; //Boss当前血量，由Boss的Moveing每帧写入


    //子弹数量管理，射线检测判定
    public Camera _cam;
    public Text CurBulletnum;        //当前子弹数量文本反馈
    public GameObject NoneBullet;        //当前子弹数量文本反馈
    /// <summary>
    /// Magazine size. ChangBullet refills to 30 and UpdateAmmo divides by 30, so both must change
    /// together.
    /// </summary>
    public int Bulletnum = 30; //  给子弹数量添加初值，默认的初值可以进行修改
    public Text CurWave;


    //关卡结束UI反馈
    public Image Success;//过关图片反馈
    public GameObject BackGound;    //背景
    public Animator SuccessAnim;        //成功动画
    public Animator FailAnim;       //失败动画
    public int score;
    /// <summary>
    /// Together with recordNum, this feeds UpdateScore.
    /// </summary>
    public float killNum;//消灭敌人数
    public float recordNum;//换弹数
    public Text DefNum, DefNum1;   //击杀敌人
    public Text LostHp, LostHp1;    //损失血量
    public float GameMinuteTime;    //游戏时间
    public float GameSimTime;   //游戏时间计算秒
    public Text UsingTime, UsingTime1;  //通关时间

    //总司令动画
    public Animation HeadquartersTower;



    public Transform Aimpos;     //子弹轨迹点
    public bool _catchImage; //扫描到总司令目标物图片
    public LayerMask NPCMask;      //障碍物

    //总司令死亡特效
    public GameObject BlueBreakEff;
    public GameObject GoldBreakEff;


    //总司令技能冷却
    public bool IsElectricOpen;   // 电击冷却
    public bool IsFireOpen;  //喷火冷却 
    public bool IsBowOpen;   // 弓箭冷却（扇形范围攻击）
    public Image ElerictCooling;  // 电击技能冷却图片
    public Image FireCooling;    // 喷火技能冷却图片
    public Image ArrowCooling;    // 弓箭技能冷却图片
    public GameObject ShowElectricTower;
    public GameObject ShowFireTower;
    public GameObject ShowArrowTower;
    public Image PauseWindow;   //暂停

    private int Defense_Coefficient = 10;
    private void Awake()
    {
        // Set in Awake so monsters and bullets that read Instance in their own Start or Update find
        // it.
        Instance = this;
    }
    // Use this for initialization
    IEnumerator Start()
    {
        // Sets the Vuforia device camera to continuous autofocus before the level state is set up.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        /// <summary>
        /// AR中要注意！！！！将_audio赋给自己，将他的挂载到触发器上的脚本中添加音效，会将他的AudioSource赋给列表中的第一项，从而播音乐
        /// </summary>

        _audio = GetComponent<AudioSource>();
        // Resets the wave state so the level starts at wave 1 with the wave Animator in its Delay
        // state.
        JustCreatMonster = false;
        WaveNum = 1;
        WaveAdd = false;
        WaveAnimation.SetBool("Delay", true);
        WaveBannerDone = false;
        IsOver = false;
        _BossAttack = 10f;
        _BossHp = 500f;
        // Returns Shuijing to opaque white at level start.
        Shuijing.color = new Color(1, 1, 1, 1);

        UISceneCommonView.m_UISceneCommonView.AddHPSkill_Init(30);  // 锁定技能半径
        UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD(); // 显示技能冷却
        UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_Init(30);
        UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_BeginCD();
        // The goal of 20 matches the 20 waves, and Update passes WaveNum to KilledCount_Update, so
        // this counter tracks waves.
        UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(20);

        yield return new WaitForSeconds(5f);
    }
    /// <summary>
    /// 移除列表中的obj
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveTargetFormTaList(GameObject obj)
    {
        // Called once per monster death from Moveing. It counts the kill, recomputes the score and
        // removes the monster from every tower's target list.
        killNum++;
        UpdateScore();
        for (int i = 0; i < taList.Length; i++)
        {
            taList[i].RemoveTarget(obj);
        }
    }
    /// <summary>
    /// 实例化怪物
    /// </summary>
    public void JustCreat()
    {
        // Ticks that arrive after the level ends spawn nothing.
        if (!IsOver)
        {
            _monsterDegree++; //每生成

            _audio.PlayOneShot(_audioList[14]);
            /// <summary>
            /// 每个路径生成怪一次
            /// </summary>
            for (int i = 0; i < MonsterCreat.Length; i++)
            {
                // Integer Random.Range excludes the upper bound, so any entry in Monsters can be
                // picked.
                int _randomMonster = Random.Range(0, Monsters.Length);
                GameObject _monster = Instantiate(Monsters[_randomMonster], MonsterCreat[i].position, Quaternion.identity);

                // Every spawned monster is tracked here. The wave only advances once Moveing has
                // emptied this list.
                MonsterClone.Add(_monster);
                _monster.transform.SetParent(MonsterCreat[i]);
                GameObject _monsterEff = Instantiate(MonsterEff[0], MonsterCreat[i].position, Quaternion.identity);
                // The tick count scales stats: attack is 9 + n and HP is 20 + 10n. For example,
                // tick 3 gives attack 12 and HP 50.
                _monster.GetComponent<Moveing>().SetmonsterAttack(9 + _monsterDegree);
                _monster.GetComponent<Moveing>().SetMonsterHP(20 + _monsterDegree * 10);
                Destroy(_monsterEff, 2);
            }

            /// <summary>
            /// BOSS的生成（几个波数生成一次）
            /// </summary>
            if (_monsterDegree == WaveNum - 1 && (WaveNum == 5 || WaveNum == 10 || WaveNum == 15 || WaveNum == 20))
            {
                // The boss spawns on the second-to-last tick of waves 5, 10, 15 and 20. One random
                // index places both the boss and its spawn effect.
                int _bossPointDegree = Random.Range(0, BossPostion.Length);
                GameObject boss = Instantiate(BossMonster[Random.Range(0, BossMonster.Length)], BossPostion[_bossPointDegree].position, Quaternion.identity);
                GameObject _monsterBossEff = Instantiate(MonsterEff[1], BossPostion[_bossPointDegree].position, Quaternion.identity);
                // This first sets the bar from the prefab's MonsterHP. After that, Update drives
                // it from BossCurrentHp, which the boss writes each frame.
                BossHp.fillAmount = boss.GetComponent<Moveing>().MonsterHP;
                // Boss attack is 300 + 200n, e.g. tick 4 → 1100; HP is _BossHp, 500 plus 200 on
                // waves 10, 15 and 20.
                boss.GetComponent<Moveing>().SetmonsterAttack(300 + _monsterDegree * 200);
                boss.GetComponent<Moveing>().SetMonsterHP(_BossHp);
                Destroy(_monsterBossEff, 2);
            }
            // The wave ends after WaveNum ticks; only the spawning stops, the skill closers and
            // WhichTrue stay queued.
            if (_monsterDegree == WaveNum)
            {
                CancelInvoke("JustCreat");
                _monsterDegree = 0;
            }

            if (_monsterDegree == 20 && MonsterClone.Count <= 0)
            {
                IsOver = true;
            }
        }
    }

    /// <summary>
    /// Ends the level. Zero headquarters HP shows the fail panel with clip 7; otherwise the success
    /// panel appears with clip 11. In both cases the remaining monsters get Idle set to false.
    /// </summary>
    private void WhichTrue()
    {
        if (HeadTowerHp <= 0)
        {
            HeadTowerHp = 0;
            for (int i = 0; i < MonsterClone.Count; i++)
            {
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle", false);
            }
            _audio.PlayOneShot(_audioList[7]);
            UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(false, score);
        }
        else
        {
            for (int i = 0; i < MonsterClone.Count; i++)
            {
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle", false);
            }
            _audio.PlayOneShot(_audioList[11]);
            UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(true, score);
        }
    }

    /// <summary>
    ///  射线检测（在场景中依旧是射击，判定方式为相机的射线是否攻击击中靶子）
    /// </summary>
    public void Shoot()
    {
        // Each shot costs one round. With none left, only clip 10 plays and no ray is cast.
        if (Bulletnum > 0)
        {
            _audio.PlayOneShot(_audioList[0]);
            Bulletnum--;
            // 射线轨迹的优化，因为由世界坐标转化到屏幕坐标和屏幕转世界坐标存在误差，因为猜思考过射线往上微调，但是管理效果不佳，故进行优化
            Vector3 _aimScreenPos = _cam.WorldToScreenPoint(Aimpos.position);
            Ray ray = _cam.ScreenPointToRay(_aimScreenPos);
            RaycastHit _hitInfo;

            // Only layers in NPCMask are tested. The first masked collider within 100000 units is
            // the hit, and only a Monster tag takes damage.
            if (Physics.Raycast(ray, out _hitInfo, 100000, NPCMask))
            {
                if (_hitInfo.collider.gameObject.CompareTag("Monster"))
                {
                    // 射中之后造成的效果：怪物血量减少50，播放受击特效
                    print("------------------------------");
                    // A fixed 50 damage. A tick-3 monster with 50 HP reaches 0, and its Moveing
                    // handles the death in its next Update.
                    float _monsterHp = _hitInfo.collider.gameObject.GetComponent<Moveing>().MonsterHP - 50;


                    _hitInfo.collider.gameObject.GetComponent<Moveing>().SetMonsterHP(_monsterHp);
                    GameObject _monsterEff = Instantiate(Attacked_Eff, _hitInfo.point, Quaternion.identity);
                    Destroy(_monsterEff, 1);
                }
            }
            // Runs after every shot, hit or miss, so the ammo bar reflects the decrement.
            UpdateAmmo();
        }
        else
        {
            _audio.PlayOneShot(_audioList[10]);
        }
    }

    private void Update()
    {
        // Once IsOver is set, nothing below runs, including shooting. This makes the end branch
        // fire only once.
        if (IsOver)
        {
            return;
        }
        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }


        //血量

        BossHp.fillAmount = BossCurrentHp / 1000;
        // Both bars use a 1000 scale. For example, 250 HP shows as 0.25.
        TowerHp.fillAmount = HeadTowerHp / 1000;

        //关卡结束相关操作
        if (TowerHp.fillAmount == 0 || HeadTowerHp <= 0)
        {
            BlueBreakEff.SetActive(true);
            GoldBreakEff.SetActive(true);

            HeadquartersTower.Play("death");

            Invoke("WhichTrue", 3f);
            IsOver = true;
        }

        /// <summary>
        /// 出怪
        /// </summary>
        if (!IsOver)
        {
            // WaveBannerDone is raised by an animation event in ListenerAnimator and consumed here
            // once to start a wave. The first spawn tick comes after 0.2 s, then one every 7 s.
            if (WaveBannerDone)
            {
                WaveAnimation.SetBool("Delay", false);
                // These values grow every wave, and the boss values grow only on waves 10, 15 and
                // 20. JustCreat uses _BossHp for bosses, but sets normal monster stats from its
                // tick count.
                _MonsterAttack += 1;
                _MonsterHp += 10;
                if (WaveNum == 10 || WaveNum == 15 || WaveNum == 20)
                {
                    _BossAttack += 10;
                    _BossHp += 200;
                }
                CurWave.text = WaveNum.ToString();
                InvokeRepeating("JustCreat", 0.2f, 7f);
                WaveBannerDone = false;
                WaveAdd = false;
                UISceneCommonView.m_UISceneCommonView.KilledCount_Update(WaveNum); // 数量
                print(WaveNum + " / " + 20);
            }

            /// <summary>
            /// 切换波数提示：
            /// 
            /// 音效提示
            /// </summary>
            // Clearing wave 20 ends the level with the success panel.
            if (WaveAdd && WaveNum > 20)
            {
                IsOver = true;
                WhichTrue();
            }
            else if (WaveAdd)
            {
                // Number has entries up to index 20, and the WaveNum > 20 case is taken first, so
                // this lookup stays in range.
                CheckPoint.text = "第  " + Number[WaveNum] + "  波";

                // Accrues only while WaveAdd is set. After 3 s it sets the wave Animator's Delay
                // back to true and restarts from 0.
                InterludeDelay += Time.deltaTime;
                if (InterludeDelay > 3)
                {
                    WaveAnimation.SetBool("Delay", true);
                    InterludeDelay = 0;
                }
            }
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// 电击冷却
    /// </summary>
    public void ElectricTower()
    {
        /// <summary>
        /// 母身技能值检测
        /// </summary>
        if (!UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD())
        {
            return;
        }

        // Two gates apply: UISceneCommonView must accept the skill, and the cooldown image must be
        // fully empty. CloseElectricTower refills the image to 1 ten seconds later, and while it
        // stays above 0 the skill cannot reopen.
        if (ElerictCooling.fillAmount == 0)
        {
            GameObject eff = Instantiate(MonsterEff[2], ShowElectricTower.transform.position, Quaternion.identity);
            IsElectricOpen = true;
            ShowElectricTower.SetActive(true);
            Destroy(eff, 2);
            Invoke("CloseElectricTower", 10f);
        }

    }
    public void CloseElectricTower()
    {
        ElerictCooling.fillAmount = 1;
        IsElectricOpen = false;
        ShowElectricTower.SetActive(false);

    }

    public void FireTower()
    {
        /// <summary>
        /// 母身技能值检测
        /// </summary>
        if (!UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_BeginCD())
        {
            return;
        }

        // Follows the same pattern as the electric skill, but uses the SwitchGunSkill gate and
        // MonsterEff[3].
        if (FireCooling.fillAmount == 0)
        {
            GameObject eff = Instantiate(MonsterEff[3], ShowFireTower.transform.position, Quaternion.identity);
            IsFireOpen = true;
            ShowFireTower.SetActive(true);
            Destroy(eff, 2);
            Invoke("CloseFireTower", 10f);
        }
    }
    public void CloseFireTower()
    {
        FireCooling.fillAmount = 1;
        IsFireOpen = false;
        ShowFireTower.SetActive(false);
    }

    public void BowTower()
    {
        // Unlike the other two skills, there is no UISceneCommonView gate; only the cooldown image
        // decides.
        if (ArrowCooling.fillAmount == 0)
        {
            GameObject eff = Instantiate(MonsterEff[3], ShowArrowTower.transform.position, Quaternion.identity);
            IsBowOpen = true;
            ShowArrowTower.SetActive(true);
            Destroy(eff, 2);
            Invoke("CloseArrowTower", 10f);
        }
    }
    public void CloseArrowTower()
    {
        ArrowCooling.fillAmount = 1;
        IsBowOpen = false;
        ShowArrowTower.SetActive(false);
    }
    /// <summary>
    /// 换弹
    /// </summary>
    public void ChangBullet()
    {
        // Each reload counts against the score, but the displayed score only refreshes on the next
        // kill, when UpdateScore runs.
        recordNum++;
        _audio.PlayOneShot(_audioList[4]);
        // Refills to 30 whatever remained, so a partial magazine can be reloaded.
        Bulletnum = 30;
        UpdateAmmo();
    }

    /// <summary>
    /// 血量的更新反馈
    /// </summary>
    private void UpdateHP()
    {
        // Sends a 0 to 1 fraction on the same 1000 scale as TowerHp.
        UISceneCommonView.m_UISceneCommonView.HPBar_Update(HeadTowerHp / 1000); //这个写法是独立的
    }
    private void Death()
    {
        UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(false, score);
    }
    /// <summary>
    /// 得分的更新反馈（即实际操作中有几次换弹，超过了最初始的设置步骤，就无法达到满分）
    /// </summary>
    public void UpdateScore()
    {
        // Each kill adds 1000 and each reload subtracts 500. For example, 5 kills and 2 reloads
        // give 4000; the result can be negative.
        score = (int)(killNum * 1000 - recordNum * 500);
        UISceneCommonView.m_UISceneCommonView.Score_Update(score);
    }

    /// <summary>
    /// 子弹数量的更新反馈
    /// </summary>
    private void UpdateAmmo()
    {
        // The float cast gives a fraction, e.g. 15 rounds gives 0.5. Integer division would only
        // yield 0 or 1.
        UISceneCommonView.m_UISceneCommonView.BulletCount_Update((float)Bulletnum / 30); //这个写法是独立的
    }
}
