using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds one scene in code, as the host loads it, and plays a round. Each frame it plays the user's
/// part, turning the gun toward the nearest live bot and pressing fire. The tests build their scenes from the same
/// pieces.
/// </summary>
public static class Game
{
    public static readonly AudioClip shot = Clip("shot"), hit = Clip("hit"), death = Clip("death"),
        impact = Clip("impact"), explosion = Clip("explosion"), reload = Clip("reload");

    const float frame = 0.02f;

    static void Main()
    {
        Build();
        Player player = Object.FindObjectOfType<Player>();
        Transform shotPoint = player.GetComponent<GunWeapon>().shotPoint;
        UILabel scores = ShooterController.Instance.ScoresLabel;
        bool over = false;
        for (int i = 1; !over; i++)
        {
            Engine.Step(frame);
            FlyingBot target = Engine.scene.Select(g => g.GetComponent<FlyingBot>()).Where(b => b && b.currentHealth > 0)
                .OrderBy(b => Vector3.Distance(b.transform.position, player.transform.position)).FirstOrDefault();
            if (target)
            {
                shotPoint.position = player.transform.position;
                shotPoint.LookAt(target.transform);
                shotPoint.position = player.transform.position + shotPoint.forward;
            }
            player.gameObject.SendMessage("FireButton_OnPress");
            // Stops when the round is won or lost, or after five game minutes.
            over = NGameMenu.Instance.State != NGameMenu.GameState.STARTED || i * frame >= 300;
            if (i % 50 == 0 || over)
            {
                System.Console.WriteLine("{0,5:0.0} s  {1,-10}  {2,-12}  {3}", i * frame, scores.text, player.healthLabel.text, NGameMenu.Instance.State);
            }
        }
    }

    public static void Build()
    {
        Core();
        Player player = Player();
        Controller();
        Turret(player.transform);
    }

    /// <summary>The round's menu, the sound player with the game's clips and the red hit screen.</summary>
    public static void Core()
    {
        new GameObject("Menu").AddComponent<NGameMenu>();
        new GameObject("Sound").AddComponent<SoundPlayer>().clips = new[] { shot, hit, death, impact, explosion, reload };
        HitScreen screen = new GameObject("HitScreen").AddComponent<HitScreen>();
        screen.txt = new Texture2D();
        screen.speed = 1f;
    }

    public static Player Player()
    {
        GameObject go = Place(new GameObject("Player"), 0, 1, 0);
        go.tag = "Player";
        go.AddComponent<Collider>();
        GunWeapon gun = go.AddComponent<GunWeapon>();
        gun.shotPoint = Place(new GameObject("ShotPoint"), 0, 1, 1).transform;
        gun.bulletPrefab = BulletPrefab(25);
        gun.shotFlash = true;
        gun.flash = Engine.Prefab("Flash");
        gun.fireForce = 30f;
        gun.fireDelay = 0.3f;
        gun.fireSpread = 1f;
        gun.anime = go.AddComponent<Animation>();
        gun.fireAnim = Anim(gun.anime, "fire", 0.2f);
        gun.shotClips = new[] { shot };
        gun.crosshair = new Texture2D();
        Player player = go.AddComponent<Player>();
        player.health = 100;
        player.regenDelay = 1f;
        player.regeneration = 2;
        player.damageClips = new[] { hit };
        player.deathClips = new[] { death };
        player.healthLabel = new GameObject("HealthLabel").AddComponent<UILabel>();
        return player;
    }

    /// <summary>Two spawn points, each with a Spawner of bots and its own waypoint.</summary>
    public static ShooterController Controller()
    {
        ShooterController controller = new GameObject("Controller").AddComponent<ShooterController>();
        controller.ScoresLabel = new GameObject("ScoresLabel").AddComponent<UILabel>();
        controller.maxExistngEnemy = 6;
        controller.maxCountOfEnemy = 3;
        controller.spawnTime = 5f;
        GameObject bot = BotPrefab();
        controller.spawnPoints = new[] { SpawnPoint(-10f, bot), SpawnPoint(10f, bot) };
        return controller;
    }

    static GameObject SpawnPoint(float x, GameObject bot)
    {
        GameObject point = Place(new GameObject("SpawnPoint"), x, 3, 15);
        Spawner spawner = point.AddComponent<Spawner>();
        spawner.botPrefab = bot;
        spawner.botTarget = Place(new GameObject("Waypoint"), x / 2, 3, 10).transform;
        spawner.spawnCount = 2;
        spawner.spawnSpread = 1f;
        return point;
    }

    public static GameObject BotPrefab()
    {
        GameObject prefab = Engine.Prefab("Bot");
        prefab.AddComponent<Collider>();
        prefab.AddComponent<SmoothLookAt>();
        FlyingBot bot = prefab.AddComponent<FlyingBot>();
        bot.health = 50;
        bot.destroyTime = 0.1f;
        bot.damageClips = new[] { hit };
        bot.deathClips = new[] { death };
        bot.flySpeed = 3f;
        bot.attackDelay = 6f;
        bot.attackDistance = 4f;
        bot.shotForce = 5f;
        bot.bulletPrefab = GrenadePrefab();
        bot.shotPoint = prefab.transform;
        return prefab;
    }

    public static GameObject GrenadePrefab()
    {
        GameObject prefab = Engine.Prefab("Grenade");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<Collider>().radius = 0.2f;
        Grenade grenade = prefab.AddComponent<Grenade>();
        grenade.liveTime = 1.2f;
        grenade.expRadius = 3f;
        grenade.damage = 10;
        grenade.expPrefab = Engine.Prefab("Explosion");
        grenade.expSound = explosion;
        return prefab;
    }

    public static GameObject BulletPrefab(int damage)
    {
        GameObject prefab = Engine.Prefab("Bullet");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<Collider>().radius = 0.1f;
        Bullet bullet = prefab.AddComponent<Bullet>();
        bullet.liveTime = 2f;
        bullet.damage = damage;
        bullet.showSparks = true;
        bullet.sparks = Engine.Prefab("Sparks");
        bullet.expSound = impact;
        return prefab;
    }

    /// <summary>A turret turned toward its target, with its shotPoint one unit in front.</summary>
    public static BotMachinegun Turret(Transform target)
    {
        GameObject go = Place(new GameObject("Turret"), 6, 1, 10);
        go.transform.LookAt(target);
        BotMachinegun gun = go.AddComponent<BotMachinegun>();
        gun.target = target;
        gun.shotPoint = new GameObject("TurretShotPoint").transform;
        gun.shotPoint.position = go.transform.position + go.transform.forward;
        gun.bulletPrefab = BulletPrefab(5);
        gun.fireForce = 30f;
        gun.fireDelay = 1.5f;
        gun.fireSpread = 1f;
        gun.shotClips = new[] { shot };
        gun.anim = go.AddComponent<Animation>();
        gun.shootAnim = Anim(gun.anim, "shoot", 0.5f);
        gun.shootAnimTime = 0.3f;
        return gun;
    }

    public static AnimationClip Anim(Animation anim, string name, float length)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        anim.AddClip(clip, name);
        return clip;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Place(GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }
}
