/*
 * Runs a zombie wave shooter. Update spawns a zombie from the prefab list every three seconds
 * while two or fewer are tracked, and fires a bullet on a mouse click once the cooldown has
 * passed. Spawned zombies stay in TempZombie until ZombieDie removes them, which also counts kills
 * toward a goal of 30 and refreshes the score. Hits lower PlayerHp, flash a random crack texture
 * and shake the camera rig, and reaching zero ends the level as a loss. Health, kills and score
 * are all pushed to the shared UISceneCommonView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
public class ArGameZombie : MonoBehaviour
{
    #region
    public GameObject ZombieDeathEff;
    public GameObject TankBullet;
    public GameObject ZombieAttackEff;
    public GameObject ZombieUnderEff;
    public bool CollideredPlayer;
    public List<ZombieMove> Zombie = new List<ZombieMove>();
    public List<Transform> CreatZombiePosition = new List<Transform>();
    public List<ZombieMove> TempZombie = new List<ZombieMove>();
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts can reach it statically.
    /// </summary>
    public static ArGameZombie Player;
    private float _Timer;
    private int LimitNumber;
    public Transform Fireposition;
    public GameObject _Bullet;
    public Transform BulletAim;
    public GameObject _enableBullet;
    public Transform _enableFireposition;
    private float attackTime1 = 1.5f;
    public float attackTime = 1f;
    public float PlayerHp;
    public int KillZombienum;
    public int _curBullet;
    private float NumberOutTimer;
    public Transform Shootpos;
    public bool LostHp;
    public bool IsOver;

    TweenAlpha hitHpShow;
    TweenAlpha hitHpShow1;
    TweenAlpha hitHpShow2;
    TweenAlpha hitHpShow3;
    public Texture2D[] breakTexList;

    #endregion

    public Slider ammoSlider;
    public bool isShoot;
    private float attackTimer;
    public Camera _Cam;
    public Transform AimPos;
    /// <summary>
    /// Looks up the two damage overlays by scene object name. Hitby needs both, so those objects
    /// must exist when this component wakes.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 30;

    hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        Player = this;
    }

    void On()
    { }
    // Use this for initialization
    void Start()
    {
        _curBullet = 30;

        UISceneCommonView.m_UISceneCommonView.AddHPSkill_Init(30f);
        MS_GuideCtrl.Instance.StartGuide(On);
        UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(30);
    }

    private Vector3 screenPos;
    int zombiePositionIndex = 0;
    void Update()
    {
        gameTime += Time.deltaTime;
        // CreatZombie only advances its spawn timer while this holds, so the timer pauses while
        // three or more zombies are tracked.
        if (TempZombie.Count <= 2)
        {
            CreatZombie();
        }

       
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
        }
#region
        // The timer keeps counting between clicks. After a pause longer than attackTime the next
        // click fires at once, and clicks inside the cooldown are dropped, not queued.
        attackTimer += Time.deltaTime;
        if (Input.GetMouseButtonDown(0))
        {
            if (attackTimer>attackTime)
            {
                Shoot();
                attackTimer = 0;
            }
          
        }

        if (Input.GetMouseButtonUp(0))
        {
        }
        #endregion

    }
    float attackTimer1 = 0;
    public void Hitby(int _demage) {

        // Once health is at or below zero further hits are ignored, so Death runs only on the hit
        // that crosses zero.
        if (PlayerHp<=0)
        {
            return;
        }
        ReciveBluetooth.Instance.Hit();
        // breakTexList must hold at least one texture, or the index below is out of range.
        int number = Random.Range(0, breakTexList.Length); //随机抽取一个序号
        hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[number];

        #region
        hitHpShow1.ResetToBeginning();
        hitHpShow1.enabled = true;
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;
        #endregion
       
        iTween.ShakePosition(Camera.main.transform.parent.gameObject, Vector3.right, 1f);
        // With 300 health and a 500 hit, health becomes -200, the bar gets -200/5000 and Death
        // runs.
        PlayerHp -= _demage;
        UpdateHP();
        if (PlayerHp <= 0f)
        {
            Death();
        }



    }

    /// <summary>
    /// 生成怪物
    /// </summary>
    void CreatZombie()
    {
        _Timer += Time.deltaTime;
        if (_Timer > 3)
        {
            if (Zombie.Count>0)
            {
                int number = Random.Range(0, Zombie.Count);
                ZombieMove Zom = Instantiate(Zombie[number], CreatZombiePosition[zombiePositionIndex].position, Quaternion.identity);

                // The zombie is parented to its spawn point and initialised with that point's
                // PositionManager.
                Zom.transform.SetParent(CreatZombiePosition[zombiePositionIndex]);
                Zom.Init(CreatZombiePosition[zombiePositionIndex].GetComponent<PositionManager>());
                TempZombie.Add(Zom);
                // Spawn points are used round-robin: with three points the index goes 0, 1, 2 and
                // then wraps to 0.
                if (zombiePositionIndex >= CreatZombiePosition.Count - 1)
                {
                    zombiePositionIndex = 0;
                }
                else
                {
                    zombiePositionIndex++;
                }
            }


            // Reset even when the prefab list is empty, so an empty list just skips each spawn.
            _Timer = 0;
        }
    }
    public void ZombieDie( ZombieMove _obj)                                                                                                                                                     
    {
        killNum++;

        UISceneCommonView.m_UISceneCommonView.KilledCount_Update((int)killNum);
        UpdateScore();

        // 30 matches the goal kill count set in Start.
        if (killNum >= 30)
        {
            print("Success");
            UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(true, score);
        }
        TempZombie.Remove(_obj);
    }
    #region
    public void Shoot()
    {
      
            AudioPlayController.audioManager.PlayAudio(4);
            MsZXController.zxController.PlayAnim();


      
            if (_curBullet > 0)
            {
                GameObject bullet = Instantiate(_Bullet, Fireposition.position, transform.rotation);
                bullet.transform.LookAt(Shootpos.position);
            }


        
    }
    #endregion
    public void Record()
    {
    }



    public void ReHP()
    {
        if(UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD())
        {
            PlayerHp += 500f;
            // Healing only happens if the skill's cooldown could start, and it tops out at 5000,
            // the same maximum UpdateHP divides by.
            PlayerHp = PlayerHp > 5000f ? 5000f : PlayerHp;
            UpdateHP();
        }
    }

    private void UpdateAmmo()
    {

    }
    private void UpdateHP()
    {
        UISceneCommonView.m_UISceneCommonView.HPBar_Update(PlayerHp / 5000f);
    }

    private void Death()
    {
        UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(false, score);
    }
    #region
    public void UpdateScore()
    {
        // The (int) cast binds to gameTime before the multiply, so each whole second costs 10
        // points. For example, 5 kills, 1 reload and 12.7 s give 5000 - 500 - 120 = 4380.
        score = (int)(killNum * 1000 - recordNum * 500-(int)gameTime*10);
        UISceneCommonView.m_UISceneCommonView.Score_Update(score);
    }
    #endregion
    int score = 0;
    public float killNum = 0;
    public float hpNum = 0;
    public float recordNum = 0;
    public float gameTime = 0;
}
