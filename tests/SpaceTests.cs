/*
 * Plays the space and fish scenes and checks NPC spawning and the kill count per level, the
 * cannon's magazine, the tracking gun, the shield and heal skills, NPC fire, and the fish level's
 * timed win. The helpers read state back through the scene's singletons and through the
 * AudioSource stub's played list. KillUntil skips aiming and calls Hurt on each NPC directly.
 */
using System;
using UnityEngine;
using Xunit;

public class SpaceTests : SceneTest
{
    private static NpcCtrl[] Npcs()
    {
        return UnityEngine.Object.FindObjectsOfType<NpcCtrl>();
    }

    private static int Sounds(string name)
    {
        // Counts how many times the sound player recorded a clip of that name.
        return Find<AudioPlayController>().GetComponent<AudioSource>().played.FindAll(c => c.name == name).Count;
    }

    private static bool Tracker()
    {
        // The tracking gun is shown as the second of the gun models.
        return MsZXController.zxController.gunModels[1].activeSelf;
    }

    private static int RipplesPlaying()
    {
        // Counts the Ripple images that are playing, which shield hits start.
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType<RawImageAnimation>(), r => r.name.StartsWith("Ripple") && r.Playing).Length;
    }

    /// <summary>Kills NPCs as they come until the level's goal is reached.</summary>
    private static void KillUntil(string killed)
    {
        while (Hud.killedText.text != killed)
        {
            Do("wait 0.5");
            foreach (NpcCtrl npc in Npcs())
            {
                // The goal is checked again before each Hurt, so that no NPC is hurt after the
                // goal text appears.
                if (Hud.killedText.text != killed)
                {
                    npc.Hurt(1000);
                }
            }
        }
    }

    [Fact]
    public void LevelsSpawnToTheirCapAndCannonKillsScoreUntilTheLastLevelIsWon()
    {
        Open("space");
        Do("wait 1");
        Assert.True(Find<MS_GuideCtrl>().guidePanel.activeSelf);
        Do("wait 5.6");
        // The guide shows at 1 s. By 6.6 s the first level's goal reads 0/10, and by 26.6 s ten
        // NPCs are up with one radar blip each.
        Assert.Equal("0/10", Hud.killedText.text);
        Do("wait 20");
        Assert.Equal(10, Npcs().Length);
        Assert.Equal(10, Hud.radar.childCount);

        Program.Aim(Npcs()[0].transform);
        Do("hold 0.5");
        Assert.Equal("1/10", Hud.killedText.text);
        // Half a second of held fire kills the aimed NPC: one kill, 30 points, and the radar drops
        // its blip.
        Assert.Equal("30", Hud.scoreText.text);
        Assert.Equal(Npcs().Length, Hud.radar.childCount);

        KillUntil("10/10");
        Do("wait 0.1");
        Assert.Empty(Npcs());
        Do("wait 10.5");
        Assert.Equal("0/20", Hud.killedText.text);
        // The second level has a goal of 20 and sky0 as its skybox material. The third has a goal
        // of 40, and finishing it wins with 1200.
        Assert.Equal("sky0", Camera.main.GetComponent<Skybox>().material.name);
        KillUntil("20/20");
        Do("wait 10.5");
        Assert.Equal("0/40", Hud.killedText.text);
        KillUntil("40/40");
        Assert.Equal("win 1200", LevelOver());
    }

    [Fact]
    public void CannonStopsWhenEmptyAndCockRefills()
    {
        Open("space");
        Do("wait 7", "hold 15");
        // Fifteen seconds of fire play the cannon sound 60 times and empty the bar; another second
        // adds no shot.
        Assert.Equal(60, Sounds("sound1"));
        Assert.Equal(0f, Hud.bulletBar.fillAmount);
        Do("hold 1");
        Assert.Equal(60, Sounds("sound1"));
        Do("press Cock");
        Assert.Equal(1f, Hud.bulletBar.fillAmount);
    }

    [Fact]
    public void TrackingGunHomesOnTheNpcInViewOnlyThenSwitchesBack()
    {
        Open("space");
        Do("wait 12", "press SwitchGun");
        Assert.True(Tracker());
        // Facing backwards puts no NPC in view, so holding fire launches no homing bullet and
        // spends no ammo.
        Camera.main.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Do("hold 0.5");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BulletManager>());
        Assert.Equal(1f, Hud.bulletBar.fillAmount);

        Program.Aim(Npcs()[0].transform);
        Do("click");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BulletManager>());
        // One shot takes a tenth of the bar: 1 - 0.1 = 0.9.
        Assert.Equal(0.9f, Hud.bulletBar.fillAmount, 3);
        Do("wait 1.5");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BulletManager>());
        Assert.Equal("1/10", Hud.killedText.text);
        Do("wait 3");
        // Five seconds after the switch, the normal gun is back.
        Assert.False(Tracker());
    }

    [Fact]
    public void NpcShotsHurtUnlessTheShieldIsUpAndZeroHpLoses()
    {
        Open("space");
        Do("wait 20");
        float hp = Hud.hpBar.fillAmount;
        Assert.True(hp < 1f);
        Do("press OpenShield");
        PlayerCtrl.Instance.Hurt(100);
        PlayerCtrl.Instance.Hurt(100);
        Assert.Equal(2, RipplesPlaying());
        // Two hits of 100 with the shield up each play a ripple and leave the HP bar unchanged.
        Assert.Equal(hp, Hud.hpBar.fillAmount);

        Hud.AddHPSkill_ResetCD();
        Do("press AddHP");
        // With its cooldown reset, AddHP raises the bar by 0.1, capped at 1.
        Assert.Equal(Math.Min(1f, hp + 0.1f), Hud.hpBar.fillAmount, 3);
        Do("wait 10");
        PlayerCtrl.Instance.Hurt(1000);
        // Ten seconds later, a hit of 1000 is expected to end the game as a loss.
        Assert.StartsWith("lose", LevelOver());
        Assert.True(TkswzSceneCtrl.Instance.isGameOver);
    }

    [Fact]
    public void FishCountsDownFliesGoldToTheScoreAndWinsAtTimeOut()
    {
        Open("fish");
        Do("wait 7", "press SwitchGun", "press OpenShield", "press AddHP");
        Assert.False(Tracker());
        // In the fish level, the three skill presses leave the tracker off and no cooldown mask
        // running.
        Assert.Equal(0f, Hud.addHPSkillMask.fillAmount);
        Assert.Equal(0f, Hud.switchGunSkillMask.fillAmount);
        Do("wait 90");
        // After 90 s the HP bar stands near half.
        Assert.Equal(0.5f, Hud.hpBar.fillAmount, 1);

        NpcCtrl fish = Npcs()[0];
        fish.Hurt(1000);
        Do("wait 0.1");
        UIGoldTipView tip = Find<UIGoldTipView>();
        // A dead fish shows a "+60" gold tip while the score still reads 0. The score takes the 60
        // once the tip is gone, within 3 s.
        Assert.Equal("+60", tip.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("0", Hud.scoreText.text);
        Do("wait 3");
        // Uses == so that the engine object's own equality decides whether the tip is gone.
        Assert.True(tip == null);
        Assert.Equal("60", Hud.scoreText.text);
        Do("wait 90");
        // At time out the level ends as a win carrying the 60 points.
        Assert.Equal("win 60", LevelOver());
    }
}
