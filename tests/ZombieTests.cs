/*
 * Drives the zombie scene with scripted waits, clicks and presses, checking the
 * ArGameZombie.Player instance against the HUD text and bars and against the messages sent to the
 * Bluetooth gun.
 */
using UnityEngine;
using Xunit;

public class ZombieTests : SceneTest
{
    private static ArGameZombie Player { get { return ArGameZombie.Player; } }

    [Fact]
    public void ZombiesSpawnInTurnUpToThreeAndAttackAtThePathEnd()
    {
        Open("zombie");
        // Counting sent messages first lets a later rise show that hits vibrate the gun.
        int vibrations = BluetoothGun.sent.Count;
        Do("wait 9.2");
        Assert.Equal(3, Player.TempZombie.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Same(Player.CreatZombiePosition[i], Player.TempZombie[i].transform.parent);
        }
        Do("wait 15");
        Assert.Equal(3, Player.TempZombie.Count);
        Assert.True(Player.PlayerHp < 5000f);
        // The HP bar is HP divided by 5000.
        Assert.Equal(Player.PlayerHp / 5000f, Hud.hpBar.fillAmount);
        Assert.True(BluetoothGun.sent.Count > vibrations);
    }

    [Fact]
    public void ShotKillsAZombieAndThirtyKillsWin()
    {
        Open("zombie");
        Do("wait 4");
        ZombieMove zombie = Player.TempZombie[0];
        Program.Aim(zombie.transform);
        Do("click", "wait 1");
        Assert.True(zombie == null);
        Assert.Equal(1f, Player.killNum);
        Assert.Equal("1/30", Hud.killedText.text);
        // 1000 for the kill, less 10 for each of the 4 whole seconds played.
        Assert.Equal("960", Hud.scoreText.text);
        Assert.Equal("none", LevelOver());

        // Setting 29 makes the next kill the thirtieth, which must end the level as a win.
        Player.killNum = 29f;
        Do("wait 2");
        Program.Aim(Player.TempZombie[0].transform);
        Do("click", "wait 1");
        Assert.Equal(30f, Player.killNum);
        Assert.StartsWith("win", LevelOver());
    }

    [Fact]
    public void PlayerDiesAtZeroHpAndTakesNoHitsAfter()
    {
        Open("zombie");
        Player.PlayerHp = 100f;
        Do("wait 25");
        Assert.Equal("lose 0", LevelOver());
        int vibrations = BluetoothGun.sent.Count;
        float hp = Player.PlayerHp;
        Do("wait 10");
        // After the loss, neither further vibrations nor damage occur.
        Assert.Equal(vibrations, BluetoothGun.sent.Count);
        Assert.Equal(hp, Player.PlayerHp);
    }

    [Fact]
    public void HealAddsFiveHundredCappedAndWaitsForItsCooldown()
    {
        Open("zombie");
        Player.Zombie.Clear();
        Do("wait 0.1");
        Player.PlayerHp = 4800f;
        Do("press ReHP");
        Assert.Equal(5000f, Player.PlayerHp);
        Player.PlayerHp = 1000f;
        Do("press ReHP");
        // A second press inside the cooldown does nothing.
        Assert.Equal(1000f, Player.PlayerHp);
        Do("wait 30", "press ReHP");
        Assert.Equal(1500f, Player.PlayerHp);
        // After 30 s the heal works again: 1000 + 500 = 1500, and 1500 / 5000 = 0.3.
        Assert.Equal(0.3f, Hud.hpBar.fillAmount);
    }
}
