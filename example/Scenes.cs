/*
 * Builds each scene the host can load from code, filling components' serialized fields through
 * Host.Set, and reports the running scene as one line of text. Register must run before the first
 * LoadScene, because the host builds a scene only from a builder registered under its name.
 * BuildGame wires the camera, HUD, player, bullet manager, enemy and spawner together. It then
 * takes the bullets, shelters, effects and enemy out of the scene, so these serve only as
 * templates, kept in the static fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the game's scenes in code from the real components, with serialized values set as a
/// scene file would.
/// </summary>
public static class Scenes
{
    public const string First = "Intro";
    public const string Game = "Paguro_main";
    /// <summary>
    /// Program hands this step to every RunFrame, so 60 frames make one second of game time.
    /// </summary>
    public const float Frame = 1 / 60f;

    /// <summary>
    /// Templates from BuildGame. By its end they are out of the scene, so FindObjectsOfType and the
    /// frame loop skip them, and only the copies that Instantiate makes from them act.
    /// </summary>
    public static GameObject Enemy;
    public static GameObject HitEffect;
    public static GameObject Aura;
    public static GameObject[] Bullets;
    public static GameObject[] Shelters;

    public static void Register()
    {
        // Each Set names a field declared on the component's own class, because Host.Set looks up
        // only declared members. A name that is not found there throws.
        Host.RegisterScene(First, () => Host.Set(new GameObject("SwitchScene").AddComponent<SwitchScene>(), "timer", 3f));
        Host.RegisterScene("Selector", () => new GameObject("StartGame").AddComponent<StartGame>());
        Host.RegisterScene(Game, BuildGame);
    }

    private static void BuildGame()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 3, -10);
        camera.AddComponent<Camera>();
        Host.Set(camera.AddComponent<CelShaderController>(), "OutlineColor", new Color(0, 0, 0, 1));

        var hud = new GameObject("HUD");
        InGameGUI gui = hud.AddComponent<InGameGUI>();
        Host.Set(gui, "bulletsCounter", Child(hud, "BulletsCounter", Vector3.zero).AddComponent<Text>());
        Host.Set(gui, "energy", Child(hud, "Energy", Vector3.zero).AddComponent<Text>());
        Host.Set(gui, "bulletImage", Child(hud, "BulletImage", Vector3.zero).AddComponent<Image>());
        // Range stops before Last, so every value below Last gets a bullet, a shelter and an icon,
        // and Last gets none. Since each type is (BulletType)i, every array built from types holds
        // its entry at index (int)type.
        BulletType[] types = Enumerable.Range(0, (int)BulletType.Last).Select(i => (BulletType)i).ToArray();
        // Each icon sprite carries its type's name, which Describe prints for the icon shown.
        Host.Set(gui, "bulletsIcons", types.Select(t => new Sprite { name = t.ToString() }).ToArray());

        Bullets = types.Select(t => new GameObject(t + " bullet")).ToArray();
        Shelters = types.Select(t => new GameObject(t + " shelter")).ToArray();
        foreach (BulletType type in types)
        {
            GameObject bullet = Bullets[(int)type];
            bullet.AddComponent<Rigidbody>();
            // Two sphere colliders touch when their centres are closer than the sum of their
            // radii. A bullet (0.3) and a shelter (1) therefore touch when under 1.3 apart.
            bullet.AddComponent<SphereCollider>().radius = 0.3f;
            bullet.AddComponent<Bullet>();
            Host.Set(bullet.AddComponent<RotateAroundForward>(), "rotationSpeed", 10f);
            GameObject shelter = Shelters[(int)type];
            shelter.AddComponent<SphereCollider>().radius = 1f;
            Host.Set(shelter.AddComponent<Home>(), "bulletType", type);
            shelter.AddComponent<ROTATE>();
        }
        var bulletManager = new GameObject("BulletManager").AddComponent<BulletManager>();
        Host.Set(bulletManager, "bulletPrefabs", Bullets);

        var player = new GameObject("Player");
        player.AddComponent<SphereCollider>().radius = 1f;
        Child(player, "Model", Vector3.zero).AddComponent<Animator>();
        PlayerController controller = player.AddComponent<PlayerController>();
        Host.Set(controller, "bulletManager", bulletManager);
        Host.Set(controller, "GUI", gui);
        Host.Set(controller, "speed", 5f);

        HitEffect = new GameObject("Hit effect");
        HitEffect.AddComponent<ParticleSystem>();
        HitEffect.AddComponent<CFX_AutoStopLoopedEffect>();
        HitEffect.AddComponent<CFX_AutoDestructShuriken>();
        Aura = new GameObject("Aura");
        Aura.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);

        Enemy = new GameObject("Enemy");
        Enemy.AddComponent<SphereCollider>().radius = 1f;
        Enemy.AddComponent<Animator>();
        Enemy.AddComponent<Damageable>();
        Enemy.AddComponent<FollowTarget>();
        Host.Set(Enemy.AddComponent<Attack>(), "attackRadius", 1.5f);
        AttackEvents events = Enemy.AddComponent<AttackEvents>();
        Host.Set(events, "Effect", HitEffect);
        Host.Set(events, "yDelta", 1f);
        Host.Set(events, "scale", 0.5f);
        // The fist is the enemy's child, one unit ahead of it. Making Enemy a prefab below takes
        // the fist out too, and each copy of the enemy gets its own fist.
        GameObject fist = Child(Enemy, "Fist", Vector3.forward);
        fist.AddComponent<SphereCollider>().radius = 0.4f;
        fist.AddComponent<Puncher>();

        // Far enough ahead of the camera that it drops a shelter at once; it moves with the camera.
        var spawner = new GameObject("SpawnManager");
        spawner.transform.position = new Vector3(36, 0, 0);
        spawner.transform.SetParent(camera.transform);
        SpawnManager spawnManager = spawner.AddComponent<SpawnManager>();
        Host.Set(spawnManager, "playerController", controller);
        Host.Set(spawnManager, "enemiesPrefabs", new[] { Enemy });
        Host.Set(spawnManager, "spawnCounters", new[] { 3f });
        Host.Set(spawnManager, "homePrefabs", Shelters);
        Host.Set(spawnManager, "magicAura", Aura);

        // This runs after every reference is set, so the bullet manager, the spawner and the
        // enemy's AttackEvents still point at these templates and can copy them. The templates
        // themselves get no messages and no physics.
        foreach (GameObject prefab in Bullets.Concat(Shelters).Concat(new[] { HitEffect, Aura, Enemy }))
            Host.MakePrefab(prefab);
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// The active scene and, in the game, the HUD, the player, the live enemies and the shelters on the ground.
    /// </summary>
    public static string Describe()
    {
        string line = SceneManager.GetActiveScene().name;
        // The icon is found depth-first below the HUD, which gives BulletImage. It shows as hidden
        // when its object is switched off or it has no sprite.
        foreach (InGameGUI gui in Object.FindObjectsOfType<InGameGUI>())
        {
            Image icon = gui.GetComponentInChildren<Image>();
            line += $" | ammo '{gui.BulletsCounter.text}' energy {gui.Energy.text} icon {(icon.gameObject.activeSelf && icon.sprite != null ? icon.sprite.name : "hidden")}";
        }
        foreach (PlayerController player in Object.FindObjectsOfType<PlayerController>())
            line += $" | player {player.transform.position}";
        // Enemies at zero energy or less, and shelters that have a parent, are left out.
        foreach (Damageable enemy in Object.FindObjectsOfType<Damageable>().Where(d => d.GetEnergy() > 0))
            line += $" | enemy {enemy.transform.position} energy {enemy.GetEnergy()}";
        foreach (Home shelter in Object.FindObjectsOfType<Home>().Where(h => h.transform.parent == null))
            line += $" | {shelter.GetBulletType()} shelter {shelter.transform.position} ammo {shelter.GetNumBullets()}";
        return line;
    }
}
