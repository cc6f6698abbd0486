/*
 * Drives the tower-defence scene through scripted waits, clicks and key presses, then checks the
 * shared DefensiveTowerGameManager instance and the HUD. Each test opens the scene, lets time pass
 * with Do, and reads or sets manager fields such as wave number, HP and bullets directly.
 * Program.Aim points the next click at a chosen monster, so a shot's target is picked before each
 * click.
 */
using System;
using UnityEngine;
using Xunit;

public class TowerTests : SceneTest
{
    private static DefensiveTowerGameManager Gm { get { return DefensiveTowerGameManager.Instance; } }

    /// <summary>
    /// Counts as bosses only the Moveing objects whose id is 4.
    /// </summary>
    private static Moveing[] Bosses()
    {
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType<Moveing>(), m => m.id == 4);
    }

    [Fact]
    public void WaveSpawnsOnEveryPathAndMonstersAtTheTowerWearItDown()
    {
        Open("tower");
        Do("wait 2.5");
        // After 2.5 s there is one monster per spawn point, and clone i sits under spawn point i.
        Assert.Equal(3, Gm.MonsterClone.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Same(Gm.MonsterCreat[i], Gm.MonsterClone[i].transform.parent);
        }
        Do("wait 20");
        Assert.True(Gm.HeadTowerHp < 1000f);
        // The HP bar shows tower HP as a fraction of 1000, so a worn-down tower gives a fill below
        // 1.
        Assert.Equal(Gm.HeadTowerHp / 1000f, Gm.TowerHp.fillAmount);
    }

    [Fact]
    public void BossWaveBringsOneBoss()
    {
        Open("tower");
        Do("wait 0.1");
        Gm.WaveNum = 10;
        Gm.Aggressivity = 0f;
        Do("wait 55");
        // From wave 10, no boss is out by 55 s, but exactly one is by 75 s, among 30 monsters.
        Assert.Empty(Bosses());
        Do("wait 20");
        Assert.Single(Bosses());
        Assert.Equal(30, Gm.MonsterClone.Count);
        Moveing boss = Bosses()[0];
        Assert.Equal(700f, boss.MonsterHP);
        boss.SetMonsterHP(350f);
        Do("wait 0.1");
        // The expected fill of 0.35 is 350 divided by 1000.
        Assert.Equal(0.35f, Gm.BossHp.fillAmount, 3);
    }

    [Fact]
    public void ShotHitsTheMonsterInTheAimAndCostsABullet()
    {
        Open("tower");
        Do("wait 2.5");
        Moveing target = Gm.MonsterClone[1].GetComponent<Moveing>();
        target.SetMonsterHP(80f);
        Program.Aim(target.transform);
        Do("click");
        // One hit takes 50 HP, so 80 becomes 30, and the magazine drops from 30 to 29.
        Assert.Equal(30f, target.MonsterHP);
        Assert.Equal(29, Gm.Bulletnum);
        Program.Aim(target.transform);
        Do("click", "wait 0.5");
        Assert.Equal(1f, Gm.killNum);
        Assert.Equal("1000", Hud.scoreText.text);
        // The second hit takes the remaining 30 HP, scoring 1000 and removing the clone, so the
        // list goes from 3 to 2.
        Assert.Equal(2, Gm.MonsterClone.Count);

        Moveing other = Gm.MonsterClone[0].GetComponent<Moveing>();
        float hp = other.MonsterHP;
        Gm.Bulletnum = 0;
        Program.Aim(other.transform);
        Do("click");
        // With no bullets, a click leaves HP unchanged and the last clip played is "empty".
        Assert.Equal(hp, other.MonsterHP);
        Assert.Equal("empty", Gm._audio.played[Gm._audio.played.Count - 1].name);
    }

    [Fact]
    public void ReloadFillsTheMagazineAndCostsScore()
    {
        Open("tower");
        Do("wait 2.5", "click", "click", "click");
        Assert.Equal(27, Gm.Bulletnum);
        // 27 of 30 bullets gives a fill of 0.9.
        Assert.Equal(0.9f, Hud.bulletBar.fillAmount, 3);
        Do("press ChangBullet");
        Assert.Equal(30, Gm.Bulletnum);
        Assert.Equal(1f, Hud.bulletBar.fillAmount);
        Gm.MonsterClone[0].GetComponent<Moveing>().SetMonsterHP(0f);
        Do("wait 0.1");
        // One kill's 1000 less the reload's cost leaves 500.
        Assert.Equal("500", Hud.scoreText.text);
    }

    [Fact]
    public void SkillTowerKillsMonstersAndClosesAfterTenSecondsAcrossAWaveEnd()
    {
        Open("tower");
        Do("wait 0.1", "press FireTower");
        // Pressed at 0.1 s, the fire tower stays hidden, so the cooldown is reset before the
        // electric tower is tried.
        Assert.False(Gm.ShowFireTower.activeSelf);

        Hud.AddHPSkill_ResetCD();
        Do("press ElectricTower");
        Assert.True(Gm.ShowElectricTower.activeSelf);
        Do("wait 9.5");
        Assert.True(Gm.killNum >= 1f);
        Assert.True(Gm.ShowElectricTower.activeSelf);
        Do("wait 0.6");
        // The tower is still shown at 9.6 s and gone by 10.2 s.
        Assert.False(Gm.ShowElectricTower.activeSelf);
    }

    [Fact]
    public void SkillTowerTurnedOnBesideABodyFiresAtTheLiveMonsters()
    {
        Open("tower");
        Do("wait 9");
        // The first monster is already dead when the arrow tower opens, yet within 5 s every live
        // one dies and the wave moves on to 2.
        Gm.MonsterClone[0].GetComponent<Moveing>().SetMonsterHP(0f);
        Do("wait 0.1", "press BowTower");
        Assert.True(Gm.ShowArrowTower.activeSelf);
        Do("wait 5");
        Assert.Empty(Gm.MonsterClone);
        Assert.Equal(2, Gm.WaveNum);
    }

    [Fact]
    public void TowerHpZeroBreaksTheTowerAndShowsFailure()
    {
        Open("tower");
        Do("wait 2.5");
        Gm.HeadTowerHp = 0f;
        Do("wait 0.1");
        Assert.True(Gm.BlueBreakEff.activeSelf);
        Assert.Equal("death", Gm.HeadquartersTower.playing);
        // The break effect and death animation come at once, but the result stays "none" until
        // about 3 s later.
        Assert.Equal("none", LevelOver());
        Do("wait 3");
        Assert.Equal("lose 0", LevelOver());
    }

    [Fact]
    public void ClearingWaveTwentyShowsSuccess()
    {
        Open("tower");
        Do("wait 2.5");
        Gm.WaveNum = 20;
        // Iterates a copy, because each kill removes its clone from MonsterClone.
        foreach (GameObject monster in Gm.MonsterClone.ToArray())
        {
            monster.GetComponent<Moveing>().SetMonsterHP(0f);
        }
        Do("wait 0.2");
        Assert.True(Gm.IsOver);
        // Three kills at 1000 each give 3000.
        Assert.Equal("win 3000", LevelOver());
    }
}
