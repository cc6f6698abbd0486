/*
 * Drives a scoped sniper level. After an intro delay it spawns enemies onto free tagged spawn
 * points, then reads the mouse in FixedUpdate to fire a raycast small gun through the scope or a
 * projectile big gun. Spawn points are claimed by appending "*" to their names and freed when an
 * enemy reports its death. That death report also updates kills, score and spawn caps, and
 * triggers the stage jumps carried out by SniperMove. SetShowSight switches the scope state,
 * camera field of view and sight tweens together, and FixedUpdate eases the zoom each physics
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家进攻脚本
/// </summary>
public class PlayerController : MonoBehaviour {

    //开关
    private bool showSight;
    public UISprite sightBG;
    public UISprite sight;
    public Camera mainCamera;
    public int demage;
    public UILabel timeTX;

    private float time;
    public float maxSeconds;
    public GameObject[] jjEnemy;
    public AudioSource shootSound;
    private float fromValue;
    private float toValue;
    private float startTime;
    private float duration;

    /// <summary>
    /// Spawn points tagged POS; SetMonster swaps this array to the POS1 points after the second
    /// move.
    /// </summary>
    public GameObject[] positions;//enemy目标点
    public GameObject[] positions1;
    public GameObject[] positions2;
    public GameObject[] positions3;

    public GUN_TYPE gun_type;
    public bool isShoot;

    private float attackTimer;
    private float attackTime = 1.0f;

    public GameObject hitMonsterEffcet;
    public float ChangeGunCDTimer = 0f;
    public float ChangeGunCDTime = 8f;
    public float gunSkillTimer = 0f;
    public float gunSkillTime = 5f;
    public int firstAmmo_cur = 20;
    public int secondAmmo_cur = 30;
    public int firstAmmo_max = 20;
    public int secondAmmo_max = 30;
    public int curHP = 1000;

    public static PlayerController m_PlayerController;

    public List<JJEnemyController> currentMonsterList = new List<JJEnemyController>();
    public int targetCreatMonsterNum_max = 3;
    public bool isSecondGun;
    private int turnID = 0;

    public GameObject zx;
    public Camera uCamera;

    /// <summary>
    /// Enemies counted as alive: raised by GenerateEnemy and lowered on each death.
    /// </summary>
    public int targetCreatMonsterNum_cur = 0;

    /// <summary>
    /// Runs as a coroutine. The 3 s and 2 s waits delay the announcement and the first spawns, so
    /// the skill and goal setup at the end happens about 5 s after start.
    /// </summary>
    IEnumerator Start()
    {

        Application.targetFrameRate = 30;
        m_PlayerController = this;
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();


        startTime = Time.time;
        duration = 0.5f;
        fromValue = mainCamera.fieldOfView;
        // Equal start and end values keep FixedUpdate's zoom still until SetShowSight sets a new
        // target.
        toValue = fromValue;

        //获取POS链表
        

        positions = GameObject.FindGameObjectsWithTag("POS");
        positions1 = GameObject.FindGameObjectsWithTag("POS1");

        yield return new WaitForSeconds(3f);
        GameObject.Find("jump").GetComponent<UILabel>().text = "敌方士兵已进入战场";
        GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
        GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
        yield return new WaitForSeconds(2f);
        // Makes one spawn attempt per POS point, and the cap check in GenerateEnemy decides how
        // many succeed. With 5 points and a cap of 3, four enemies spawn, since the check still
        // passes when cur equals max.
        for (int i = 0; i < positions.Length; i++)
        {
            GenerateEnemy();
        }
        SetTime(maxSeconds);

        UISceneCommonView.m_UISceneCommonView.AddHPSkill_Init(30f);
        UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_Init(ChangeGunCDTime);
        UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_BeginCD();
        MS_GuideCtrl.Instance.StartGuide(On);
        UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(30);

    }

    void On()
    { }
    /// <summary>
    /// 杀死所有human
    /// </summary>
    public void DeathAllTest()
    {
        // Shortcut bound to the O key in Update; deals 10000 damage to each tracked enemy.
        for (int i = 0; i < currentMonsterList.Count; i++)
        {
            currentMonsterList[i].GetShot(10000);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            DeathAllTest();
        }

    }

    void FixedUpdate()
    {
        // SmoothStep clamps t, so the field of view eases over 0.5 s from the last SetShowSight
        // call and then holds at toValue.
        float t = (Time.time - startTime) / duration;
        mainCamera.fieldOfView = Mathf.SmoothStep(fromValue, toValue, t);

        // The health bar is refreshed every physics step, not only on hits.
        UpdateHP();

        if(gun_type==GUN_TYPE.smallgun&&ChangeGunCDTimer>ChangeGunCDTime)
        {
        }

        // While the big gun is out, the timer counts toward an automatic switch back after
        // ChangeGunCDTime plus one second (9 s by default). isSecondGun is set before ChangeGun
        // runs, and ChangeGun only switches if its cooldown check passes.
        if (gun_type==GUN_TYPE.biggun&&!isSecondGun)
        {
            ChangeGunCDTimer += Time.deltaTime;
            if (ChangeGunCDTimer> ChangeGunCDTime+1f)
            {
                if (ChangeGunCDTimer> ChangeGunCDTime+1f)
                {
                    isSecondGun = true;
                   ChangeGun();
                    ChangeGunCDTimer = 0f;
                }
            }
        }

        // isShoot follows the mouse button, which is read at the end of this method, so a press
        // takes effect on the next physics step.
        if (isShoot)
        {
            if (gun_type==GUN_TYPE.smallgun)
            {
                attackTimer += Time.deltaTime;

                // Holding the button with the small gun fires once per attackTime (1 s).
                if (attackTimer > attackTime)
                {
                    Shoot();
                    attackTimer = 0;
                }
            }
            else
            {
                if (!isSecondGun)
                {
                    attackTimer += Time.deltaTime;

                    // The big gun fires every 0.5 s while held, and only until isSecondGun is set.
                    if (attackTimer > 0.5f)
                    {
                        Shoot1();
                        attackTimer = 0;
                    }
                }
            }
        }
        else
        {
            if (gun_type == GUN_TYPE.smallgun)
            {
                // On release the small gun fires once if any time has built up, so a quick tap
                // fires on release. The big gun only clears its timer.
                if (attackTimer > 0)
                {
                    Shoot();
                    attackTimer = 0;
                }
            }
            else
            {
                if (attackTimer > 0)
                {
                    attackTimer = 0;
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            isShoot = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isShoot = false;
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
        }
    }

    /// <summary>
    /// Toggles the scope. turnID 0 means the plain crosshair zx is shown and 1 means the scope is
    /// up; Shoot needs the scope and puts turnID back to 0.
    /// </summary>
    public void ShootOpen()
    {
        if (turnID == 0)
        {
            zx.SetActive(false);
            SetShowSight(true);

            turnID = 1;
        }
        else
        {
            zx.SetActive(true);
            SetShowSight(false);

            turnID = 0;
        }
    }
    public void SetMonster()
    {
        // Acts once, after SniperMove has finished two moves. Each tracked enemy gets GetShot1,
        // and later spawns use the POS1 points.
        if (SniperMove.Instance._Length>=2&&!isTurn)
        {
            for (int i = 0; i < currentMonsterList.Count; i++)
            {
                currentMonsterList[i].GetShot1();
            }

            positions = positions1;
            print("ok");
            isTurn = true;
        }
    }
    private void GenerateEnemy()
    {
        GameObject pos = GetFirstPOS();

        // The <= check lets a spawn through when cur equals max, so up to max + 1 enemies can be
        // alive.
        if (pos!=null&&targetCreatMonsterNum_cur<=targetCreatMonsterNum_max)
        {
            // The "*" suffix marks the point as taken, so GetFirstPOS skips it until
            // EnemyWillDestory strips the suffix.
            pos.name = pos.name + "*";
            GameObject enemy = Instantiate(jjEnemy[Random.Range(0, jjEnemy.Length)], pos.transform.position, Quaternion.identity);

            JJEnemyController enemyCon = enemy.GetComponent<JJEnemyController>();
            currentMonsterList.Add(enemyCon);
            // The enemy keeps a back reference and its spawn point, so its death can release the
            // point.
            enemyCon.player = this;
            enemyCon.pos = pos;

            targetCreatMonsterNum_cur++;
        }

    }
    private bool isTurn;
    void Jump()
    {
        // Starts SniperMove's next flight. It is invoked two seconds after the 10th or 20th kill.
        SniperMove.Instance.isMoving1 = true;
    }
    /// <summary>
    /// Takes the dying enemy's object. shootCount starts at 30, so the level is won on the 30th
    /// death.
    /// </summary>
    public void EnemyWillDestory(GameObject enemy)
    {     
        shootCount--;
        killNum++;
        targetCreatMonsterNum_cur--;

        UISceneCommonView.m_UISceneCommonView.KilledCount_Update((int)killNum);
        #region
        // killNum is a float raised in whole steps, so these equality tests hit exactly at 10 and
        // 20 kills, raising the cap to 8 and then 15.
        if (killNum==10)
        {
            targetCreatMonsterNum_max = 8;
            GameObject.Find("jump").GetComponent<UILabel>().text = "进入下一关";
            GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
            Invoke("Jump", 2f);
        }

        if (killNum==20)
        {
            targetCreatMonsterNum_max = 15;
            GameObject.Find("jump").GetComponent<UILabel>().text = "进入下一关";
            GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
            Invoke("Jump", 2f);
        }
        #endregion
        UpdateScore();

        if (shootCount <= 0)
        {
            UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(true, score);
        }
        
        JJEnemyController enemyCon = enemy.GetComponent<JJEnemyController>();
        GameObject pos = enemyCon.pos;
        if (pos != null)
            pos.name = pos.name.Replace("*", string.Empty);
        currentMonsterList.Remove(enemy.GetComponent<JJEnemyController>());
        // Each death queues respawns up to the current cap, so a raised cap grows the population.
        for (int i = targetCreatMonsterNum_cur; i <= targetCreatMonsterNum_max; i++)
        {
            // With cur at 2 after the decrement and max at 3, the loop queues two calls. Each call
            // still checks for a free point and the cap when it runs.
            Invoke("GenerateEnemy", 2f);
        }

    }
    private GameObject GetFirstPOS()
    {
        // Returns the first point in array order whose name has no "*", or null when all are
        // taken.
        for (int i = 0; i < positions.Length; i++)
        {
            GameObject pos = positions[i];
            if (!pos.name.Contains("*"))
            {
                return pos;
            }
        }
        return null;
    }

    public void Shoot1()
    {

         AudioPlayController.audioManager.PlayAudio(4);
        iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 1f);
        // The crosshair's screen position under the UI camera becomes a ray from the main camera.
        Vector3 pos = uCamera.WorldToScreenPoint(zx.transform.position);
        pos.z = 1f;

        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000f))
        {

            // Only NPC and ground hits spawn a bullet, aimed at the hit point. No damage is
            // applied directly here.
            if (hit.collider.CompareTag("NPC"))
            {
                JJBulletPlayer bullet = Instantiate(jjBullet, shootpos.position, Quaternion.identity);

                bullet.transform.LookAt(hit.point);
                bullet.Init(hit.point);
            }
            else if (hit.collider.CompareTag("gound"))
            {
                JJBulletPlayer bullet = Instantiate(jjBullet, shootpos.position, Quaternion.identity);

                bullet.transform.LookAt(hit.point);
                bullet.Init(hit.point);
            }

        }
    }

    public void Shoot()
    {
        // Fires only while the scope is up.
        if (!showSight)
            return;

        if (gun_type==GUN_TYPE.smallgun)
        {
            // Firing is refused when small-gun ammo is empty; each shot uses one round.
            if (firstAmmo_cur <= 0)
            {
                AudioPlayController.audioManager.PlayAudio(3);
                return;
            }
            firstAmmo_cur--;
            UpdateAmmo();
        }
        else
        {
            if (secondAmmo_cur<=0)
            {
            }
        }              
        AudioPlayController.audioManager.PlayAudio(15);

        shootSound.Play();
        // Aims through the scope sprite: its screen position under the UI camera is cast from the
        // main camera out to 10000 units.
        Vector3 pos = uCamera.WorldToScreenPoint(sight.transform.position);
        pos.z = 1f;

        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000f))
        {

            if (hit.collider.CompareTag("NPC"))
            {
                Instantiate(hitMonsterEffcet, hit.point, Quaternion.identity);
                print("打中");
                // Damage goes to the JJEnemyController on the hit collider or a parent, using the
                // current gun's demage.
                hit.collider.gameObject.GetComponentInParent<JJEnemyController>().GetShot(demage);
            }
            else if (hit.collider.CompareTag("gound"))
            {

            }
            else if (hit.collider.CompareTag("Bucket"))
            {
                // Shooting an object tagged Bucket spawns bmob at the hit point and destroys that
                // collider's object.
                Instantiate(bmob, hit.point, Quaternion.identity);
                Destroy (hit.collider.gameObject);
            }
        }
        else
        {

        }

        // Kicks the sight and its background 45 units up as recoil. onSightPositionChanged
        // reverses these tweens.
        TweenPosition tp = sightBG.GetComponent<TweenPosition>();
        tp.from = new Vector3(0f, 0f, 0f);
        tp.to = new Vector3(0f, 45f, 0f);
        tp.ResetToBeginning();
        tp.enabled = true;
        TweenPosition tp1 = sight.GetComponent<TweenPosition>();
        tp1.from = new Vector3(0f, 0f, 0f);
        tp1.to = new Vector3(0f, 45f, 0f);
        tp1.ResetToBeginning();
        tp1.enabled = true;

        // After each shot the scope is closed, so the next scoped shot needs ShootOpen or the show
        // button again.
        zx.SetActive(true);
        SetShowSight(false);
        turnID = 0;
    }
    public GameObject bmob;
    public float killNum = 0;
    public float recordNum = 0;
    public int score = 0;
    public Texture2D[] breakTexList;

    /// <summary>
    /// 显示或隐藏
    /// </summary>
    public void onShowButtonPressed()
    {

        Debug.Log("按钮按下");
        SetShowSight(!showSight);

    }

    public void onSightFinishScale()
    {
        // Snaps the sight's alpha to match showSight.
        sight.alpha = showSight ? 1 : 0;
    }

    public void onSightPositionChanged()
    {
        TweenPosition tp = sightBG.GetComponent<TweenPosition>();
        // Acts only while the tweens point upward (to.y is 45 after a shot) and reverses both back
        // to the origin. A second call then does nothing, since to.y is 0.
        if (tp.to.y != 0)
        {
            tp.from = new Vector3(0f, 45f, 0f);
            tp.to = new Vector3(0f, 0f, 0f);
            tp.ResetToBeginning();
            tp.enabled = true;
            sight.transform.position = new Vector3(0f, 0f, 0f);
            TweenPosition tp1 = sight.GetComponent<TweenPosition>();
            tp1.from = new Vector3(0f, 45f, 0f);
            tp1.to = new Vector3(0f, 0f, 0f);
            tp1.ResetToBeginning();
            tp1.enabled = true;
        }
    }

    private void SetShowSight(bool show)
    {
        // Returns early when nothing changes, so the tweens and zoom restart only on a real
        // toggle.
        if (showSight == show)
            return;

        showSight = show;

        TweenAlpha ta = sightBG.GetComponent<TweenAlpha>();
        TweenScale tf = sight.GetComponent<TweenScale>();
        // The zoom starts from the current field of view, so a toggle in the middle of an ease
        // continues from where it is.
        fromValue = mainCamera.fieldOfView;
        if (show)
        {
            Debug.Log("显示");
            ta.from = 0f;
            ta.to = 1f;
            sight.alpha = 1f;
            tf.from = new Vector3(5, 5, 1);
            tf.to = new Vector3(1, 1, 1);
            // Showing zooms to a 10 degree field of view; hiding returns to 60.
            toValue = 10f;
        }
        else
        {
            ta.from = 1f;
            ta.to = 0f;
            sight.alpha = 0;
            tf.to = new Vector3(5, 5, 1);
            tf.from = new Vector3(1, 1, 1);
            toValue = 60f;
            Debug.Log("隐藏");
        }
        startTime = Time.time;
        ta.ResetToBeginning();
        ta.enabled = true;
        tf.ResetToBeginning();
        tf.enabled = true;
    }

    private void SetTime(float value)
    {
        time = value;

        if (value <= 0)
        {
        }
    }

    private void StartTimer()
    {
        // Counts down one unit per call.
        SetTime(time - 1);
    }

    public JJBulletPlayer jjBullet;
    public Transform shootpos;

    public void ChangeGun()
    {
        // Switches only if the switch skill's cooldown can start. Both guns set demage to 500.
        if(UISceneCommonView.m_UISceneCommonView.SwitchGunSkill_BeginCD())
        {
            if(gun_type==GUN_TYPE.smallgun)
            {
                // Switching to the big gun closes the scope and clears isSecondGun, so FixedUpdate
                // fires it and starts the timer back to the small gun.
                SetShowSight(false);
                isSecondGun = false;
                MsZXController.zxController.ChangeGun(1);
                gun_type = GUN_TYPE.biggun;
                demage = 500;
            }
            else
            {
                ChangeGunCDTimer = 0f;
                MsZXController.zxController.ChangeGun(0);
                gun_type = GUN_TYPE.smallgun;
                demage = 500;
            }
            
            UpdateAmmo();
        }
    }

    private void UpdateAmmo()
    {
        if(gun_type==GUN_TYPE.smallgun)
        {
           // Shows the remaining share: for example, 15 of 20 rounds gives 0.75.
           UISceneCommonView.m_UISceneCommonView. BulletCount_Update((float)firstAmmo_cur / firstAmmo_max);
        }
        else
        {
            UISceneCommonView.m_UISceneCommonView.BulletCount_Update((float)secondAmmo_cur / secondAmmo_max);
        }
    }

    private void UpdateHP()
    {
        UISceneCommonView.m_UISceneCommonView.HPBar_Update(curHP/1000f);
    }
    public enum GUN_TYPE
    {
        smallgun,
        biggun
    }

    private void Death()
    {
        UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(false, score);

    }

    /// <summary>
    /// Refills only the current gun. Each refill raises recordNum, costing 500 points the next time
    /// UpdateScore runs.
    /// </summary>
    public void Record()
    {
        if(gun_type==GUN_TYPE.smallgun)
        {
            firstAmmo_cur = firstAmmo_max;
        }
        else
        {
            secondAmmo_cur = secondAmmo_max;
        }
        AudioPlayController.audioManager.PlayAudio(2);
        recordNum++;
        UpdateAmmo();
    }
    #region
    public void UpdateScore()
    {
        // For example, 12 kills and 2 reloads give 12000 - 1000 = 11000.
        score = (int)(killNum * 1000f - recordNum * 500);
        UISceneCommonView.m_UISceneCommonView.Score_Update(score);
    }
     TweenAlpha hitHpShow;
    TweenAlpha hitHpShow1;
    #endregion
    /// <summary>
    /// Deaths left before the level is won.
    /// </summary>
    int shootCount = 30;
    public void Hitby(int _demage)
    {

        // Ignored once health is gone, so Death runs only on the hit that crosses zero.
        if (curHP <= 0)
        {
            return;
        }
        ReciveBluetooth.Instance.Hit();
        // The integer Random.Range excludes 10, so only rolls 8 and 9 pass: a 20% chance of the
        // hit sound and shake.
        int roll = Random.Range(0, 10);
        if (roll > 7)
        {
            AudioPlayController.audioManager.PlayAudio(0);
            iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 1f);
        }
        int number = Random.Range(0, breakTexList.Length); //随机抽取一个序号
        hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[number];

        #region
        hitHpShow1.ResetToBeginning();
        hitHpShow1.enabled = true;
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;
        #endregion

        curHP -= _demage;
        UpdateHP();
        if (curHP <= 0f)
        {
            Death();
        }
    }
    public void ReHP()
    {
        if(UISceneCommonView.m_UISceneCommonView.AddHPSkill_BeginCD())
        {
            // Adds 100, capped at 1000, which is also the divisor in UpdateHP.
            curHP += 100;
            curHP = curHP > 1000 ? 1000 : curHP;
            UpdateHP();
        }
    }
}
