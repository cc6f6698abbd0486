/*
 * Plays the sniper scene through input lines and checks the state of the PlayerController
 * singleton: enemies spawning onto tagged points, the scope, ammo, kills and score, the second
 * gun, the player's HP, and the waypoint moves that end in a win. Each test opens the scene fresh
 * and waits about five seconds for the first wave. It then mixes Do lines with direct writes to
 * the controller's fields to reach a state quickly. Program.Aim points the view before a click or
 * hold.
 */
using System;
using UnityEngine;
using Xunit;

public class SniperTests : SceneTest
{
    private static PlayerController Pc { get { return PlayerController.m_PlayerController; } }

    /// <summary>
    /// Gives the name of the last clip the sound player's source recorded. If nothing has played,
    /// the index is -1 and the list indexer throws.
    /// </summary>
    private static string LastSound()
    {
        var played = Find<AudioPlayController>().GetComponent<AudioSource>().played;
        return played[played.Count - 1].name;
    }

    /// <summary>
    /// Opens the scope and waits 0.6 s, the same wait after which the first test sees the zoomed
    /// field of view, then clicks; an unscoped click is expected not to fire.
    /// </summary>
    private static void ScopedShotAt(Transform target)
    {
        Program.Aim(target);
        Do("press ShootOpen", "wait 0.6", "click");
    }

    [Fact]
    public void EnemiesTakeThePosPointsAndTheScopeZooms()
    {
        Open("sniper");
        Do("wait 5.1");
        Assert.Equal(4, Pc.currentMonsterList.Count);
        foreach (GameObject pos in GameObject.FindGameObjectsWithTag("POS"))
        {
            // Every POS-tagged point is expected to carry a trailing '*' once the four enemies
            // stand on the points.
            Assert.EndsWith("*", pos.name);
        }
        Assert.Equal(Pc.positions[0].transform.position, Pc.currentMonsterList[0].transform.position);
        Do("press ShootOpen", "wait 0.6");
        // The field of view narrows from 60 to 10 with the scope open and goes back to 60 after
        // onShowButtonPressed.
        Assert.Equal(10f, Pc.mainCamera.fieldOfView, 3);
        Assert.Equal(1f, Pc.sight.alpha);
        Do("press onShowButtonPressed", "wait 0.6");
        Assert.Equal(60f, Pc.mainCamera.fieldOfView, 3);
    }

    [Fact]
    public void ScopedShotKillsTheEnemyInSightAndItsPointRefills()
    {
        Open("sniper");
        Do("wait 5.1");
        JJEnemyController enemy = Pc.currentMonsterList[0];
        GameObject pos = enemy.pos;
        Program.Aim(enemy.transform);
        Do("click", "wait 1.1");
        // A click without the scope must neither kill nor spend a round.
        Assert.Equal(0f, Pc.killNum);
        Assert.Equal(20, Pc.firstAmmo_cur);

        ScopedShotAt(enemy.transform);
        Assert.Equal(19, Pc.firstAmmo_cur);
        // With 19 of 20 rounds left, the bullet bar shows 19 / 20 = 0.95.
        Assert.Equal(0.95f, Hud.bulletBar.fillAmount, 3);
        Do("wait 1.1");
        Assert.Equal(1f, Pc.killNum);
        Assert.Equal("1000", Hud.scoreText.text);
        Assert.Equal(3, Pc.currentMonsterList.Count);
        // The dead enemy's point loses its '*'. Two seconds later a new enemy takes the point and
        // the list is back at four.
        Assert.DoesNotContain("*", pos.name);
        Do("wait 2");
        Assert.Equal(4, Pc.currentMonsterList.Count);
        Assert.EndsWith("*", pos.name);

        ScopedShotAt(GameObject.Find("Bucket").transform);
        Do("wait 0.1");
        // A scoped shot at the Bucket is expected to destroy it within 0.1 s.
        Assert.Null(GameObject.Find("Bucket"));

        Pc.firstAmmo_cur = 0;
        ScopedShotAt(Pc.currentMonsterList[0].transform);
        // With no rounds left, the shot plays the "empty" clip and the kill count stays at 1.
        Assert.Equal("empty", LastSound());
        Do("wait 1.1");
        Assert.Equal(1f, Pc.killNum);
    }

    [Fact]
    public void BigGunFiresWhileHeldAndSwitchesBackAfterNineSeconds()
    {
        Open("sniper");
        Do("wait 5.1", "press ChangeGun");
        // At 5.1 s the gun change is refused; after eight more seconds it goes through.
        Assert.Equal(PlayerController.GUN_TYPE.smallgun, Pc.gun_type);
        Do("wait 8", "press ChangeGun");
        Assert.Equal(PlayerController.GUN_TYPE.biggun, Pc.gun_type);
        Program.Aim(Pc.currentMonsterList[0].transform);
        // The mouse is set down directly, so it stays down through the following wait line.
        Input.SetMouse(true);
        Do("wait 0.6");
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<JJBulletPlayer>());
        Do("hold 0.6", "wait 1.1");
        Assert.Equal(1f, Pc.killNum);
        Do("wait 8");
        // Eight seconds later the big gun has gone back to the small one.
        Assert.Equal(PlayerController.GUN_TYPE.smallgun, Pc.gun_type);

        Pc.firstAmmo_cur = 5;
        Do("press Record");
        // Record refills the first gun from 5 rounds to 20.
        Assert.Equal(20, Pc.firstAmmo_cur);
        Pc.currentMonsterList[0].GetShot(1000);
        Do("wait 1.1");
        // A second kill, made by calling GetShot(1000) directly, is expected to bring the score to
        // 1500.
        Assert.Equal("1500", Hud.scoreText.text);
    }

    [Fact]
    public void EnemiesShootBackHealCapsAndZeroHpLoses()
    {
        Open("sniper");
        Do("wait 35");
        Assert.True(Pc.curHP < 1000);
        // After 35 s the enemies have hit the player. HP stays a multiple of 20 and the bar shows
        // HP / 1000, so 980 HP gives 0.98.
        Assert.Equal(0, Pc.curHP % 20);
        Assert.Equal(Pc.curHP / 1000f, Hud.hpBar.fillAmount);
        Pc.curHP = 950;
        Do("press ReHP");
        // ReHP from 950 stops at the 1000 maximum.
        Assert.Equal(1000, Pc.curHP);

        Pc.curHP = 20;
        Do("wait 60");
        // With 20 HP left and no kills, a minute of enemy fire ends the level as a loss with score
        // 0.
        Assert.Equal("lose 0", LevelOver());
    }

    [Fact]
    public void TenthKillRaisesTheCapAndRespawnsFillToIt()
    {
        Open("sniper");
        // Ten spawn points two units apart, with x from -9 to 9, replace the scene's points and
        // leave room for more than four enemies.
        Pc.positions = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            Pc.positions[i] = new GameObject("Point" + i);
            Pc.positions[i].transform.position = new Vector3(i * 2f - 9f, 0f, 20f);
        }
        // With nine kills already, the next kill is the tenth.
        Pc.killNum = 9f;
        Do("wait 5.1");
        Assert.Equal(4, Pc.currentMonsterList.Count);
        Do("key O", "wait 3.2");
        // The first wave stops at four; after key O and 3.2 s the list holds nine.
        Assert.Equal(9, Pc.currentMonsterList.Count);
    }

    [Fact]
    public void KillsMoveThePlayerAlongTheWaypointsThenWin()
    {
        Open("sniper");
        Do("wait 5.1", "key O", "wait 1.1");
        // Here key O ends with every current enemy dead and four kills counted.
        Assert.Empty(Pc.currentMonsterList);
        Assert.Equal(4f, Pc.killNum);
        while (Pc.killNum < 10)
        {
            Do("wait 2.1", "key O", "wait 1.1");
        }
        Do("wait 5");
        // At 10 kills the player has moved to the first waypoint, to within 0.5.
        Assert.Equal(1, SniperMove.Instance._Length);
        Assert.True(Vector3.Distance(SniperMove.Instance.Target[0].position, SniperMove.Instance.transform.position) < 0.5f);
        while (Pc.killNum < 20)
        {
            Do("wait 2.1", "key O", "wait 1.1");
        }
        Do("wait 8");
        Assert.Equal(2, SniperMove.Instance._Length);
        // At 20 kills the second waypoint is reached and the spawn points switch to positions1,
        // whose points are tagged POS1.
        Assert.Same(Pc.positions1, Pc.positions);
        Assert.NotEmpty(Pc.currentMonsterList);
        Assert.All(Pc.currentMonsterList, e => Assert.Equal("POS1", e.pos.tag));
        while (Pc.killNum < 30)
        {
            Do("key O", "wait 3.2");
        }
        // Thirty kills win the level.
        Assert.StartsWith("win", LevelOver());
    }
}
