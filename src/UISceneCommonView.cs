/*
 * Holds the scene HUD. Other code pushes health, ammo, score and kill values in, starts or resets
 * two skill cooldowns, shows the win or lose panel, and registers enemy transforms for the radar.
 * Each frame, Update redraws both cooldown masks from the time left and moves every radar dot to
 * its enemy's position relative to the main camera. m_UISceneCommonView holds the last awakened
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用场景界面：血条、弹药、分数、击杀数、两个技能冷却、结算面板和雷达。
/// </summary>
public class UISceneCommonView : MonoBehaviour
{
    public static UISceneCommonView m_UISceneCommonView;

    public Image hpBar;
    public Image bulletBar;
    public Text scoreText;
    public Text killedText;
    public Image addHPSkillMask;
    public Image switchGunSkillMask;
    public GameObject levelOverView;
    public GameObject winView;
    public GameObject loseView;
    public Text levelOverScoreText;
    public RectTransform radar;
    public GameObject radarDotPrefab;
    /// <summary>
    /// 雷达上每米对应的像素。
    /// </summary>
    public float radarScale = 2f;

    private int goalKillCount;
    private SkillCD addHPSkill = new SkillCD();
    private SkillCD switchGunSkill = new SkillCD();
    /// <summary>
    /// Radar dots keyed by the enemy they follow; a destroyed enemy's dot is skipped by Update but
    /// stays until Radar_RemoveEnemy is called for it.
    /// </summary>
    private Dictionary<Transform, RectTransform> radarDots = new Dictionary<Transform, RectTransform>();

    /// <summary>
    /// 技能冷却：冷却中不能再次使用。
    /// </summary>
    private class SkillCD
    {
        public float cdTime;
        public float endTime;

        public bool Begin()
        {
            // Begin refuses while the previous cooldown still runs and otherwise sets the new end
            // time; with cdTime 0, every call succeeds.
            if (Time.time < endTime)
            {
                return false;
            }
            endTime = Time.time + cdTime;
            return true;
        }

        /// <summary>
        /// 剩余冷却的比例，1 为刚开始冷却，0 为可用。
        /// </summary>
        public float Remaining()
        {
            // For example, cdTime 10 with 4 s left gives 0.4; a zero cdTime gives 0 instead of
            // dividing by zero.
            return cdTime <= 0 ? 0 : Mathf.Clamp01((endTime - Time.time) / cdTime);
        }
    }

    private void Awake()
    {
        m_UISceneCommonView = this;
    }

    private void Update()
    {
        addHPSkillMask.fillAmount = addHPSkill.Remaining();
        switchGunSkillMask.fillAmount = switchGunSkill.Remaining();

        Transform cam = Camera.main.transform;
        foreach (KeyValuePair<Transform, RectTransform> dot in radarDots)
        {
            if (dot.Key != null)
            {
                // 雷达以玩家为中心，上方为摄像机朝向。
                Vector3 offset = dot.Key.position - cam.position;
                Vector3 look = cam.forward;
                // Rotates the ground-plane offset by the inverse of the camera's yaw, so camera
                // forward maps to +z and right to +x. An enemy 5 m straight ahead with scale 2
                // lands at (0, 10).
                Vector3 local = Quaternion.Inverse(Quaternion.LookRotation(new Vector3(look.x, 0, look.z))) * new Vector3(offset.x, 0, offset.z);
                dot.Value.anchoredPosition = new Vector2(local.x, local.z) * radarScale;
            }
        }
    }

    public void HPBar_Update(float value)
    {
        hpBar.fillAmount = value;
    }

    public void BulletCount_Update(float value)
    {
        bulletBar.fillAmount = value;
    }

    public void Score_Update(int score)
    {
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// 设置新的目标击杀数并从 0 开始计数，0 表示只显示击杀数。
    /// </summary>
    public void KilledCount_SetGoalKillCount(int goal)
    {
        goalKillCount = goal;
        KilledCount_Update(0);
    }

    public void KilledCount_Update(int count)
    {
        // For example, goal 20 with 3 kills shows 3/20, and goal 0 shows 3.
        killedText.text = goalKillCount > 0 ? count + "/" + goalKillCount : count.ToString();
    }

    public void AddHPSkill_Init(float cdTime)
    {
        addHPSkill.cdTime = cdTime;
    }

    /// <summary>
    /// 开始冷却，冷却中返回 false。
    /// </summary>
    public bool AddHPSkill_BeginCD()
    {
        return addHPSkill.Begin();
    }

    public void AddHPSkill_ResetCD()
    {
        // Zeroing endTime makes the skill usable at once and empties its mask on the next Update.
        addHPSkill.endTime = 0;
    }

    public void SwitchGunSkill_Init(float cdTime)
    {
        switchGunSkill.cdTime = cdTime;
    }

    public bool SwitchGunSkill_BeginCD()
    {
        return switchGunSkill.Begin();
    }

    public void SwitchGunSkill_ResetCD()
    {
        switchGunSkill.endTime = 0;
    }

    /// <summary>
    /// 显示结算面板。
    /// </summary>
    public void LevelOverView_Show(bool isWin, int score)
    {
        levelOverView.SetActive(true);
        winView.SetActive(isWin);
        loseView.SetActive(!isWin);
        levelOverScoreText.text = score.ToString();
    }

    public void Radar_AddEnemy(Transform enemy)
    {
        GameObject dot = Instantiate(radarDotPrefab, radar);
        // Registering the same enemy again points the entry at the new dot; the earlier dot stays
        // under the radar but no longer moves.
        radarDots[enemy] = dot.GetComponent<RectTransform>();
    }

    public void Radar_RemoveEnemy(Transform enemy)
    {
        RectTransform dot;
        if (radarDots.TryGetValue(enemy, out dot))
        {
            Destroy(dot.gameObject);
            radarDots.Remove(enemy);
        }
    }
}
