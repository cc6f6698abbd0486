/*
 * Runs the shooting scene. After the guide finishes it builds the level table for the scene type,
 * starts levels after a delay, spawns NPCs at random points up to the level's cap, and counts
 * kills, score and time. In the space scene, reaching a level's kill goal clears the NPCs, plays a
 * skybox and motion-blur transition and starts the next level, and the final level ends in
 * victory; in the fish scene a 180-second timer ends the game instead. OnChangeLevel lets
 * PlayerCtrl reset itself before each level, and GetNpcInCamera gives the homing gun its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 关卡数据结构。
/// </summary>
public class TK_LevelEntity
{
    /// <summary>
    /// 最大生成数量。
    /// </summary>
    public int MaxNPCCount;
    /// <summary>
    /// 通关需要击杀的数量。
    /// </summary>
    public int GoalKillCount;

}

/// <summary>
/// 探空射击场景控制器。
/// </summary>
public class TkswzSceneCtrl : MonoBehaviour
{
    public static TkswzSceneCtrl Instance;
    public Scene_TYPE scene_type;
    [HideInInspector]
    public bool isGameOver;

    [SerializeField]
    private GameObject[] npcPrefabs;
    [SerializeField]
    private Transform[] bronpos;
    private float nextSpawnTime;
    /// <summary>
    /// The spawn delay is drawn uniformly between x and y, here 0 to 3 seconds.
    /// </summary>
    private Vector2 spawnIntervalTime = new Vector2(0, 3);

    private bool isSpawn;

    /// <summary>
    /// 游戏时间上限。
    /// </summary>
    private const float gameTimeLimit = 180f;
    private float nextCountDownTime;
    private float countDownInterval = 1f;

    private int maxNPCCount = 10;
    /// <summary>
    /// 玩家分数。
    /// </summary>
    private int currScore;
    public int Score
    {
        get { return currScore; }
        private set { currScore = value; }
    }

    /// <summary>
    /// 游戏已进行的时间.
    /// </summary>
    public float GameTime { get; private set; }

    [SerializeField]
    private GameObject effect_die;

    private int currKillCount;
    private const int goalKillCount = 2;


    private TK_LevelEntity[] levels;
    /// <summary>
    /// A value of -1 means no level yet; StartNextLevel increments before use, so the first level
    /// is index 0.
    /// </summary>
    private int currLevelIndex = -1;

    [SerializeField]
    private Material[] skyboxMaterials;
    /// <summary>
    /// npc列表 用来做射线检测的
    /// </summary>
    private List<Transform> npcList = new List<Transform>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 切换关卡前调用，第二个参数表示当前的关卡,从0开始.
    /// </summary>
    public event Action<int> OnChangeLevel;

    private void Start()
    {
        if (scene_type == Scene_TYPE.space)
        {
            // The space HUD shows a zero kill goal until the first level sets the real one.
            UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(0);
        }
        // SpawnNpc returns at its isSpawn check until StartNextLevel runs, so levels and
        // currLevelIndex are not read before they exist.
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
    }

    private void Update()
    {
        if (!isGameOver)
        {
            // GameTime freezes at game over and is reset to 0 at each level start.
            GameTime += Time.deltaTime;
        }

        // 如果是赛鱼关卡判断游戏时长；
        if (scene_type == Scene_TYPE.fish)
        {
            // Updates the fish timer once per countDownInterval (1 s): the bar shows remaining
            // time, so 45 s played gives 135/180 = 0.75, and at 0 the game ends as a win with the
            // current score.
            if (Time.time > nextCountDownTime)
            {
                float time = gameTimeLimit - GameTime;
                time = time < 0 ? 0 : time;
                UISceneCommonView.m_UISceneCommonView.HPBar_Update(time / gameTimeLimit);

                if (time <= 0 && !isGameOver)
                {
                    isGameOver = true;
                    isSpawn = false;
                    UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(true, Score);
                }
                nextCountDownTime = Time.time + countDownInterval;
            }
        }
        SpawnNpc();
    }

    private void OnDestroy()
    {
        // Drops all subscribers when this controller is destroyed.
        OnChangeLevel = null;
    }

    private void OnGuideComplete()
    {
        switch (scene_type)
        {
            case Scene_TYPE.space:
                levels = new TK_LevelEntity[3];
                levels[0] = new TK_LevelEntity() { GoalKillCount = 10, MaxNPCCount = 10 };
                levels[1] = new TK_LevelEntity() { GoalKillCount = 20, MaxNPCCount = 12 };
                levels[2] = new TK_LevelEntity() { GoalKillCount = 40, MaxNPCCount = 14 };
                break;

            case Scene_TYPE.fish:
                levels = new TK_LevelEntity[1];
                // The goal of 10000 is never compared, because only the space branch of OnNPCDie
                // checks GoalKillCount.
                levels[0] = new TK_LevelEntity() { GoalKillCount = 10000, MaxNPCCount = 10 };
                break;
        }

        Invoke("StartNextLevel", 3.5f);
    }

    private void StartNextLevel()
    {
        currLevelIndex++;
        // Calls past the last level return without changing anything else.
        if (currLevelIndex >= levels.Length)
        {
            return;
        }

        // Listeners get the new 0-based index before the level's counters and spawn flag are
        // reset.
        if (OnChangeLevel != null)
        {
            OnChangeLevel(currLevelIndex);
        }

        switch (scene_type)
        {
            case Scene_TYPE.space:
                MS_TipView.Instance.Show("一大波敌机来袭！");
                break;
            case Scene_TYPE.fish:
                MS_TipView.Instance.Show("一大波鱼儿游过来了~");
                break;
        }
        
        GameTime = 0f;
        // Score and kill count restart with each level, so the score passed to LevelOverView_Show
        // covers only the level being played.
        Score = 0;

        currKillCount = 0;

        if (scene_type == Scene_TYPE.space)
        {
            UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(levels[currLevelIndex].GoalKillCount);
        }

        isSpawn = true;
    }

    private void SpawnNpc()
    {
        // Spawning waits while the live NPC count is at the level cap; with 10 alive in level 0,
        // nothing spawns until one dies.
        if (!isSpawn || npcList.Count >= levels[currLevelIndex].MaxNPCCount)
        {
            return;
        }

        if (Time.time < nextSpawnTime)
        {
            return;
        }

        float randNum = UnityEngine.Random.Range(spawnIntervalTime.x, spawnIntervalTime.y);
        nextSpawnTime = Time.time + randNum;

        // The prefab and spawn point are picked independently and uniformly; both arrays must be
        // non-empty.
        int index = UnityEngine.Random.Range(0, npcPrefabs.Length);
        GameObject npcPrefab = npcPrefabs[index];


        index = UnityEngine.Random.Range(0, bronpos.Length);
        Vector3 pos = bronpos[index].position;

        GameObject npc = GameObject.Instantiate(npcPrefab, pos, Quaternion.identity);

        // Each NPC stays in npcList (used for the cap and for targeting) and on the radar until
        // OnNPCDie or DestroyAllNpc removes it.
        npcList.Add(npc.transform);
        npc.GetComponent<NpcCtrl>().OnDie += OnNPCDie;

        UISceneCommonView.m_UISceneCommonView.Radar_AddEnemy(npc.transform);
    }

    private void OnNPCDie(NpcCtrl npcCtrl)
    {
        npcList.Remove(npcCtrl.transform);
        currKillCount++;

        UISceneCommonView.m_UISceneCommonView.Radar_RemoveEnemy(npcCtrl.transform);

        // Score rises by the NPC's MaxHP, so tougher enemies are worth more.
        Score += npcCtrl.MaxHP;
        switch (scene_type)
        {
            case Scene_TYPE.space:
                UISceneCommonView.m_UISceneCommonView.Score_Update(Score);
                UISceneCommonView.m_UISceneCommonView.KilledCount_Update(currKillCount);

                // For example, the 10th kill in level 0 meets its goal of 10; at level 2, the
                // last, the same check shows the victory screen.
                if (currKillCount >= levels[currLevelIndex].GoalKillCount)
                {
                    if (currLevelIndex >= levels.Length - 1)
                    {
                        UISceneCommonView.m_UISceneCommonView.LevelOverView_Show(true, Score);
                    }
                    else
                    {
                        MS_TipView.Instance.Show("进入下一关！");
                        DestroyAllNpc();

                        // Spawning is paused for the transition and turned back on by
                        // StartNextLevel, invoked 5 seconds after the blur finishes.
                        isSpawn = false;
                        StartCoroutine(StartTransition(() => {
                            
                            Invoke("StartNextLevel", 5f);
                        }));
                    }
                }
                break;
            case Scene_TYPE.fish:
                AudioPlayController.audioManager.PlayAudio(19);
                UITipView.Instance.ShowGetGold(npcCtrl.transform.position, npcCtrl.MaxHP, () => {
                    UISceneCommonView.m_UISceneCommonView.Score_Update(Score);
                });
                break;
        }
    }

    /// <summary>
    /// Waits 2 s, hides both UI cameras, switches the main camera to the skybox indexed by the
    /// level just finished and disables the Vuforia behaviour on the player. It then ramps
    /// motion-blur velocity from 100 to 1000 over 3 s before calling onComplete, restoring the UI
    /// cameras and disabling blur.
    /// </summary>
    private System.Collections.IEnumerator StartTransition(Action onComplete)
    {
        yield return new WaitForSeconds(2);
        // 修改顶部UI
        UISceneCommonView.m_UISceneCommonView.KilledCount_SetGoalKillCount(0);

        UGUICamera.Instance.gameObject.SetActive(false);
        UICamera.currentCamera.gameObject.SetActive(false);
        Camera.main.clearFlags = CameraClearFlags.Skybox;

        Skybox skybox = Camera.main.GetComponent<Skybox>();
        skybox.material = skyboxMaterials[currLevelIndex];
        skybox.enabled = true;

        PlayerCtrl.Instance.GetComponent<Vuforia.VuforiaBehaviour>().enabled = false;

        UnityStandardAssets.ImageEffects.CameraMotionBlur motionBlur = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>();
        motionBlur.enabled = true;
        motionBlur.velocityScale = 0f;
        DOTween.To(x => {
            motionBlur.velocityScale = x;
        }, 100f, 1000, 3).SetEase(Ease.Linear).OnComplete(() => {
            if (onComplete != null)
            {
                onComplete();
            }
            UGUICamera.Instance.gameObject.SetActive(true);
            UICamera.currentCamera.gameObject.SetActive(true);
            motionBlur.enabled = false;
        });
    }

    /// <summary>
    /// 摄像机视野内最近的Npc.
    /// </summary>
    public Transform GetNpcInCamera()
    {
        // Returns the first NPC in spawn order that passes IsInCamera, not the closest one, or
        // null when none does.
        Transform npc;
        
        for (int i = 0; i < npcList.Count; i++)
        {
            npc = npcList[i];
            
            if (IsInCamera(Camera.main, npc.position))
            {
                return npc;
            }
        }
        
        return null;
    }
    

    /// <summary>
    /// 检测	点是否在摄像机视野内
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="worldPos"></param>
    private bool IsInCamera(Camera camera, Vector3 worldPos)
    {
        Vector3 targetDir = worldPos - camera.transform.position;
        // Points behind the camera can also project into the 0 to 1 viewport range, so the angle
        // check rejects anything more than 90 degrees from the forward direction.
        Vector2 viewPortPoint = camera.WorldToViewportPoint(worldPos);
        if (viewPortPoint.x > 0 && viewPortPoint.x < 1 && viewPortPoint.y > 0 && viewPortPoint.y < 1)
        {
            float angle = Vector3.Angle(targetDir, camera.transform.forward);
            if (angle > 90)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    private void DestroyAllNpc()
    {
        for (int i = 0; i < npcList.Count; i++)
        {
            // Entries that are already destroyed compare equal to null under Unity's check and are
            // skipped.
            if (npcList[i] == null)
            {
                continue;
            }
            Destroy(npcList[i].gameObject);
            UISceneCommonView.m_UISceneCommonView.Radar_RemoveEnemy(npcList[i]);
        }
        npcList.Clear();
    }
}
