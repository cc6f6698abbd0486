/*
 * Checks the start of play. The loading and upgrade screens end by loading build index 1, which
 * SceneTest.Open maps to the tower scene. Other tests check that a scene's first frame has run
 * before the first input line, and exercise the HUD's skill cooldown and kill counter directly on
 * the zombie scene's HUD.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void LoadingScreenFillsTheSliderThenLoadsTheGame()
    {
        Open("loading");
        ARManager ar = Find<ARManager>();
        Do("wait 1");
        Assert.True(ar.loadUI.activeSelf);
        // One second into the two-second load, the slider stands between 0.3 and 0.7.
        Assert.InRange(ar.us.value, 0.3f, 0.7f);
        Do("wait 2");
        Assert.Equal("tower", Scenes.current);
        Assert.NotNull(DefensiveTowerGameManager.Instance);
    }

    [Fact]
    public void UpgradeSavesTheGunThenLoadsTheGame()
    {
        PlayerPrefs.SetInt("gunID", 0);
        Open("upgrade");
        ARManager ar = Find<ARManager>();
        Do("press UpLevelGun 1", "wait 4");
        Assert.True(ar.uplevel_ui.activeSelf);
        // UpLevelGun 1 leaves the upgrade panel open and the saved gunID at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("gunID"));

        Do("press UpLevelGun 0", "wait 1");
        Assert.False(ar.uplevel_ui.activeSelf);
        Assert.True(ar.uplevel_ui1.activeSelf);
        // UpLevelGun 0 closes the panel, shows the second panel and saves gunID 1.
        Assert.Equal(1, PlayerPrefs.GetInt("gunID"));
        Do("wait 3");
        Assert.False(ar.uplevel_ui1.activeSelf);
        Do("wait 2");
        Assert.Equal("tower", Scenes.current);
    }

    [Fact]
    public void SceneRunsItsFirstFrameBeforeTheFirstInputLine()
    {
        Open("space");
        Do("press SwitchGun");
        Assert.True(MsZXController.zxController.gunModels[1].activeSelf);
        // The cooldown mask starts near full right after the first press.
        Assert.InRange(Hud.switchGunSkillMask.fillAmount, 0.9f, 1f);
    }

    [Fact]
    public void HudSkillCooldownRefusesWhileCoolingAndCountsKills()
    {
        Open("zombie");
        Hud.SwitchGunSkill_Init(5f);
        Assert.True(Hud.SwitchGunSkill_BeginCD());
        Do("wait 1");
        Assert.False(Hud.SwitchGunSkill_BeginCD());
        // One second into a 5 s cooldown, about 4/5 = 0.8 of the mask remains, and a second start
        // is refused.
        Assert.InRange(Hud.switchGunSkillMask.fillAmount, 0.7f, 0.85f);
        Do("wait 4.1");
        Assert.Equal(0f, Hud.switchGunSkillMask.fillAmount);
        Assert.True(Hud.SwitchGunSkill_BeginCD());
        Hud.SwitchGunSkill_ResetCD();
        // ResetCD lets the skill start again at once.
        Assert.True(Hud.SwitchGunSkill_BeginCD());

        Hud.KilledCount_Update(3);
        // The zombie scene's goal is 30. With a goal of 0, the counter shows only the kill count.
        Assert.Equal("3/30", Hud.killedText.text);
        Hud.KilledCount_SetGoalKillCount(0);
        Assert.Equal("0", Hud.killedText.text);
        Hud.KilledCount_Update(5);
        Assert.Equal("5", Hud.killedText.text);
    }
}
