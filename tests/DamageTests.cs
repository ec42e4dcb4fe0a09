/*
 * Checks damage, death, regeneration, bullets and grenades in a scene built by the Game helpers
 * and advanced by Run in 0.02 s frames. Each test adds its own pieces to the core and player made
 * by the constructor, then asserts on health, sounds and what is left in the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests : SceneTest
{
    Player player;

    public DamageTests()
    {
        Game.Core();
        player = Game.Player();
    }

    [Fact]
    public void TakeDamageHurtsAboveZeroAndKillsAtOrBelowIt()
    {
        ShooterController controller = Game.Controller();
        // The spawners' bots start in the frame after their spawners.
        Run(0.04f);
        FlyingBot[] bots = All<FlyingBot>();
        // Forty damage leaving 10 means a bot starts at 50 health, and a hit that leaves health
        // above zero plays the hit sound.
        bots[0].TakeDamage(40);
        Assert.Equal(10, bots[0].currentHealth);
        Assert.Equal(Game.hit, LastSound);

        bots[0].TakeDamage(10);
        Assert.Equal(0, bots[0].currentHealth);
        Assert.Equal(Game.death, LastSound);
        // A dead bot hit again before its removal is not killed twice.
        bots[0].TakeDamage(10);
        // Four bots from the spawners with one killed leaves three existing and one kill.
        Assert.Equal(1, controller.killedEnemy);
        Assert.Equal(3, controller.existingEnemy);
        // Seventy damage on 50 health reads back as 0, so health does not go below zero.
        bots[1].TakeDamage(70);
        Assert.Equal(0, bots[1].currentHealth);

        // The dead bot is still in the scene 0.06 s later but gone after 0.12 s, leaving the two
        // unhurt bots.
        Run(0.06f);
        Assert.True(bots[0]);
        Run(0.06f);
        Assert.False(bots[0]);
        Assert.Equal(2, All<FlyingBot>().Length);
    }

    [Fact]
    public void PlayerRegeneratesEveryRegenDelayUpTo100()
    {
        Run(0.02f);
        // Health set below 100 is unchanged 0.9 s later and has risen by two 1.1 s after it was
        // set, with the label following.
        player.currentHealth = 95;
        Run(0.9f);
        Assert.Equal(95, player.currentHealth);
        Run(0.2f);
        Assert.Equal(97, player.currentHealth);
        Assert.Equal("Health: 97", player.healthLabel.text);
        Run(3f);
        Assert.Equal(100, player.currentHealth);
    }

    [Fact]
    public void PlayerAtZeroLosesTheRoundAndTheBotsStandStill()
    {
        Game.Controller();
        Run(0.5f);
        player.TakeDamage(100);
        Assert.Equal(NGameMenu.GameState.LOST, NGameMenu.Instance.State);
        Assert.Equal(Game.death, player.audio.lastPlayed);

        // Positions taken half a second into play are unchanged one second after the loss, and
        // health stays at 0.
        Vector3[] at = All<FlyingBot>().Select(b => b.transform.position).ToArray();
        Run(1f);
        Assert.Equal(at, All<FlyingBot>().Select(b => b.transform.position));
        Assert.Equal(0, player.currentHealth);
    }

    [Fact]
    public void BulletDamagesTheRootOfWhatItTouchesSparksSoundsAndIsRemoved()
    {
        DestroyableObject box = new GameObject("Box").AddComponent<DestroyableObject>();
        box.health = 100;
        GameObject part = new GameObject("Part");
        part.transform.parent = box.transform;
        part.transform.position = new Vector3(0, 0, 5);
        part.AddComponent<Collider>();
        // The bullet starts half a unit short of the child collider, and its 25 damage lands on
        // the parent box, taking it from 100 to 75.
        Object bullet = Object.Instantiate(Game.BulletPrefab(25), new Vector3(0, 0, 4.5f), Quaternion.identity);
        Run(0.02f);
        Assert.Equal(75, box.currentHealth);
        Assert.True(InScene("Sparks(Clone)"));
        Assert.Equal(Game.impact, LastSound);
        Assert.False(bullet);
    }

    [Fact]
    public void BulletStaysWhenItTouchesABulletAndGoesAfterLiveTime()
    {
        GameObject prefab = Game.BulletPrefab(25);
        // The two bullets overlap from the start, yet both survive 1.9 s, and both are gone by 2.1
        // s.
        Object first = Object.Instantiate(prefab, new Vector3(0, 0, 5), Quaternion.identity);
        Object second = Object.Instantiate(prefab, new Vector3(0, 0, 5), Quaternion.identity);
        Run(1.9f);
        Assert.True(first && second);
        Run(0.2f);
        Assert.False(first || second);
    }

    [Fact]
    public void GrenadeHurtsOnlyPlayersInsideItsRadiusAndFlashesTheScreen()
    {
        player.damageClips = new AudioClip[0];
        GameObject far = new GameObject("FarPlayer") { tag = "Player" };
        far.transform.position = new Vector3(10, 1, 0);
        far.AddComponent<Collider>();
        PlayerDestroyableObject farPlayer = far.AddComponent<PlayerDestroyableObject>();
        // This box is two units from the grenade but not tagged Player, so it keeps its health, as
        // does the tagged player about ten units away.
        PlayerDestroyableObject box = new GameObject("Untagged").AddComponent<PlayerDestroyableObject>();
        box.transform.position = new Vector3(0, 1, 3);
        box.gameObject.AddComponent<Collider>();
        farPlayer.health = box.health = 100;
        Object.Instantiate(Game.GrenadePrefab(), new Vector3(0, 1, 1), Quaternion.identity);
        // The grenade has not gone off at 1.1 s but has by 1.3 s, taking 10 from the player.
        Run(1.1f);
        Assert.Equal(100, player.currentHealth);

        Run(0.2f);
        Assert.Equal(90, player.currentHealth);
        Assert.Equal(100, farPlayer.currentHealth);
        Assert.Equal(100, box.currentHealth);
        Assert.True(InScene("Explosion(Clone)"));
        Assert.Equal(Game.explosion, LastSound);
        // The overlay is drawn with red and no green at alpha 0.8 to 0.99, and it fades to zero
        // within a second.
        Assert.InRange(HitScreen.Instance.alpha, 0.8f, 0.99f);
        Assert.Contains(GUI.drawn, d => d.image == HitScreen.Instance.txt && d.color.r > 0 && d.color.g == 0 && d.color.a > 0.8f);
        Run(1f);
        Assert.True(HitScreen.Instance.alpha <= 0);
    }
}
