/*
 * Drives each weapon frame by frame, sending FireButton_OnPress to the player or Fire to a bare
 * gun object, and counts the Bullet objects in the scene to tell when a shot happened. Machinegun
 * and Shotgun are built by hand with a material whose _Luminance reflects their energy and a
 * reload clip whose progress gates the next shot. Fire steps a frame before each message, so every
 * call is one attempt per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
    public WeaponTests()
    {
        Game.Core();
    }

    [Fact]
    public void FireButtonFiresTheGunNoFasterThanFireDelay()
    {
        Player player = Game.Player();
        GunWeapon gun = player.GetComponent<GunWeapon>();
        // Each press fires three bullets, and the second press in the same frame adds none.
        gun.maxBulletsPerShot = 3;
        Run(0.5f);
        player.gameObject.SendMessage("FireButton_OnPress");
        player.gameObject.SendMessage("FireButton_OnPress");
        Bullet[] bullets = All<Bullet>();
        Assert.Equal(3, bullets.Length);
        foreach (Bullet bullet in bullets)
        {
            Assert.Equal(gun.shotPoint.position, bullet.transform.position);
            // Each bullet leaves from the shot point itself at speed 30.
            Assert.Equal(30f, bullet.rigidbody.velocity.magnitude, 3);
            // fireSpread 1 turns each bullet by at most one degree of pitch and one of yaw.
            Assert.InRange(Vector3.Distance(bullet.transform.forward, gun.shotPoint.forward), 0f, 0.025f);
        }
        Assert.True(InScene("Flash(Clone)"));
        Assert.Equal(Game.shot, LastSound);

        Run(0.02f);
        Assert.True(gun.anime["fire"].time > 0);
        Assert.Contains(GUI.drawn, d => d.image == gun.crosshair);
        // A press 0.22 s after the shot fires nothing, while one 0.32 s after fires three more.
        Run(0.2f);
        player.gameObject.SendMessage("FireButton_OnPress");
        Assert.Equal(3, All<Bullet>().Length);
        Run(0.1f);
        player.gameObject.SendMessage("FireButton_OnPress");
        Assert.Equal(6, All<Bullet>().Length);
    }

    [Fact]
    public void TurretAimsAtItsTargetAndFiresOncePerFireDelayAtShootAnimTime()
    {
        Transform mark = new GameObject("Mark").transform;
        mark.position = new Vector3(0, 1, -5);
        BotMachinegun turret = Game.Turret(mark);
        // Ready at 1.5 s, the shot at 0.3 s into the shoot animation.
        Run(1.7f);
        Assert.Empty(All<Bullet>());
        Run(0.3f);
        Assert.Single(All<Bullet>());
        // A point along the shot point's forward, as far out as the mark, lands within 0.01 of the
        // mark.
        Vector3 aim = turret.shotPoint.position + turret.shotPoint.forward * Vector3.Distance(turret.shotPoint.position, mark.position);
        Assert.InRange(Vector3.Distance(aim, mark.position), 0f, 0.01f);
        // The next bullet comes between 3.5 s and 3.7 s.
        Run(1.5f);
        Assert.Single(All<Bullet>());
        Run(0.2f);
        Assert.Equal(2, All<Bullet>().Length);
    }

    [Fact]
    public void MachinegunSpendsEnergyAndRefillsAtNinetyPercentOfItsReload()
    {
        GameObject go = new GameObject("Machinegun");
        Machinegun gun = go.AddComponent<Machinegun>();
        gun.bulletPrefab = Game.BulletPrefab(5);
        gun.maxEnergy = 3;
        gun.material = new Material();
        gun.anime = go.AddComponent<Animation>();
        gun.reloadAnim = Game.Anim(gun.anime, "reload", 1f);
        gun.reloadSound = Game.reload;
        // Without a shot point the flash shows where the bullet spawns.
        gun.shotFlash = true;
        gun.flash = Engine.Prefab("Flash");
        // Two frames give two shots, and the next two spend the third and last round of energy and
        // start the reload.
        Fire(go, 2);
        Assert.True(InScene("Flash(Clone)"));
        float full = gun.material.GetFloat("_Luminance");
        Fire(go, 2);
        Assert.Equal(Game.reload, LastSound);
        // The reload sound plays once, as the reload starts.
        SoundPlayer.PlaySound("death");
        // The clip's 0.9 s from the frame the energy ran out is not over at 45 frames.
        Fire(go, 41);
        // Forty-one more frames add no bullet and do not replay the reload sound, so the death
        // sound is still the last one played.
        Assert.Equal(3, All<Bullet>().Length);
        Assert.Equal(Game.death, LastSound);
        float empty = gun.material.GetFloat("_Luminance");
        Assert.True(empty < full);

        Run(0.2f);
        // Two tenths of a second later the luminance is rising, and five frames fire all three
        // rounds again.
        Assert.True(gun.material.GetFloat("_Luminance") > empty);
        Fire(go, 5);
        Assert.Equal(6, All<Bullet>().Length);
    }

    [Fact]
    public void ShotgunFiresPelletsWithTwiceAsWideYawAndReloadsWhenEmpty()
    {
        GameObject go = new GameObject("Shotgun");
        Shotgun gun = go.AddComponent<Shotgun>();
        gun.bulletPrefab = Game.BulletPrefab(5);
        gun.bulletsPerShot = 20;
        gun.fireSpread = 2f;
        gun.fireDelay = 0.5f;
        gun.maxEnergy = 1;
        gun.material = new Material();
        gun.anime = go.AddComponent<Animation>();
        gun.reloadAnim = Game.Anim(gun.anime, "reload", 1f);
        gun.reloadSound = Game.reload;
        gun.shotFlash = true;
        gun.flash = Engine.Prefab("Flash");
        // With one round of energy and a 0.5 s fire delay, thirty frames give a single shot of 20
        // pellets.
        Fire(go, 30);
        Bullet[] pellets = All<Bullet>();
        Assert.Equal(20, pellets.Length);
        float[] pitch = pellets.Select(p => Signed(p.transform.eulerAngles.x)).ToArray();
        float[] yaw = pellets.Select(p => Signed(p.transform.eulerAngles.y)).ToArray();
        // Pitch stays within the spread of 2 while yaw reaches up to 4, and at least one pellet
        // beyond 2 shows the wider yaw.
        Assert.All(pitch, x => Assert.InRange(x, -2.01f, 2.01f));
        Assert.All(yaw, y => Assert.InRange(y, -4.01f, 4.01f));
        Assert.Contains(yaw, y => y < -2.01f || y > 2.01f);

        Run(0.02f);
        Assert.Equal(Game.reload, LastSound);
        // The reload starts after the shot at 0.5 s and refills at 0.9 s of its 1 s clip: no shot before 1.4 s.
        Fire(go, 38);
        Assert.Equal(20, All<Bullet>().Length);
        // There is no second shot after 69 frames (1.38 s), but by 73 frames (1.46 s) twenty more
        // pellets have been fired.
        Fire(go, 4);
        Assert.Equal(40, All<Bullet>().Length);
    }

    [Fact]
    public void SoundPlayerPlaysByClipAndByName()
    {
        SoundPlayer.PlaySound("death");
        Assert.Equal(Game.death, LastSound);
        SoundPlayer.Instance.Play(Game.hit);
        Assert.Equal(Game.hit, LastSound);
        // An unknown name plays nothing, so the hit clip is still the last one played.
        SoundPlayer.Instance.Play("unknown");
        Assert.Equal(Game.hit, LastSound);
    }

    static void Fire(GameObject gun, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.02f);
            gun.SendMessage("Fire");
        }
    }

    static float Signed(float degrees)
    {
        // Maps Unity's 0 to 360 degree angles to -180 to 180, so 358 reads as -2.
        return degrees > 180 ? degrees - 360 : degrees;
    }
}
