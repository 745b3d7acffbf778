/*
 * Drives the game's scenes frame by frame through Host, then checks what the player, shelters,
 * bullets, enemies, spawner, effects and GUI do. xUnit runs the constructor anew for each test. It
 * registers the scenes, zeroes both input axes, loads the game scene and runs one frame. It then
 * looks up the single player, GUI and spawner and switches the spawner off. Tests that need an
 * enemy or a shelter call Spawn, which turns the spawner on for one frame after forcing its
 * counters, so spawns happen where and when a test asks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps the scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly PlayerController player;
    private readonly InGameGUI gui;
    private readonly SpawnManager spawner;

    public GameTests()
    {
        Scenes.Register();
        // Both axes start at zero so the player stands still. A held axis stays held until it is
        // set again, which the tests rely on when they hold once and then run many frames.
        Host.Hold("Horizontal", 0);
        Host.Hold("Vertical", 0);
        SceneManager.LoadScene(Scenes.Game);
        // The loaded scene runs one frame before the searches below, and each search must find
        // exactly one instance.
        Run(1);
        player = Find<PlayerController>();
        gui = Find<InGameGUI>();
        spawner = Find<SpawnManager>();
        // With the spawner off, no enemy or shelter appears by timer, so each test starts from an
        // empty field unless it spawns or enables the spawner itself.
        spawner.enabled = false;
    }

    /// <summary>
    /// Frame counts in the tests are in steps of Scenes.Frame, so the distances and timers they
    /// check depend on that step.
    /// </summary>
    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Host.RunFrame(Scenes.Frame);
    }

    /// <summary>
    /// Exactly one frame follows the press, so the checks after a Press see the frame in which the
    /// button went down.
    /// </summary>
    private static void Press(string button)
    {
        Host.Press(button);
        Run(1);
    }

    private static T Find<T>() where T : Object
    {
        // Single throws on zero or several results, so Find also asserts that the search returns
        // exactly one object.
        return Object.FindObjectsOfType<T>().Single();
    }

    private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        // The tolerance bounds the distance, not each axis: an offset of (0.03, 0, 0.03) is about
        // 0.042 long and passes at the default.
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, was {actual}");
    }

    private string Scene { get { return SceneManager.GetActiveScene().name; } }

    // Lets the scene's SpawnManager spawn once at the given place, as its timers would.
    private void Spawn(Vector3 at, bool enemy, bool shelter)
    {
        spawner.transform.position = at;
        // A counter at 0 lets that spawn happen in the coming frame, while 9 keeps it from firing.
        // Only the first enemy counter is replaced.
        Host.Set(spawner, "spawnCounters", new[] { enemy ? 0f : 9f });
        Host.Set(spawner, "homeSpawnCounter", shelter ? 0f : 9f);
        // The last shelter spot is set 100 units ahead, so the spacing rule between shelters does
        // not block a shelter here.
        Host.Set(spawner, "lastHomeSpawnPosition", at + Vector3.forward * 100);
        // Enabled for a single frame, so the spawn happens once and later frames add nothing.
        spawner.enabled = true;
        Run(1);
        spawner.enabled = false;
    }

    private Home PickUpShelter()
    {
        // The shelter appears on the player, within reach, so Fire3 picks it up and the returned
        // shelter is carried.
        Spawn(player.transform.position, false, true);
        Press("Fire3");
        return Find<Home>();
    }

    [Fact]
    public void FirstSceneLeadsToSelectorWhenItsTimerRunsOut()
    {
        SceneManager.LoadScene(Scenes.First);
        // Still on the first scene after 174 frames and switched by 186, which pins its timer
        // between those counts.
        Run(174);
        Assert.Equal(Scenes.First, Scene);
        Run(12);
        Assert.Equal("Selector", Scene);
    }

    [Fact]
    public void AnyFireButtonStartsTheGame()
    {
        foreach (string button in new[] { "Fire1", "Fire2", "Fire3" })
        {
            // The scene is reloaded for each button so every one is tried from a fresh selector.
            // The 30 idle frames show it does not leave on its own.
            SceneManager.LoadScene("Selector");
            Run(30);
            Assert.Equal("Selector", Scene);
            Press(button);
            Assert.Equal(Scenes.Game, Scene);
        }
    }

    [Fact]
    public void AxesMoveAndTurnThePlayerWithinItsBounds()
    {
        Transform camera = Camera.main.transform;
        Host.Hold("Horizontal", 1);
        // Sixty frames of full right axis move the player 5 units along x and turn it to face +x,
        // and the camera follows past x = 3.
        Run(60);
        Near(new Vector3(5, 0, 0), player.transform.position);
        Near(Vector3.right, player.transform.forward);
        Assert.True(camera.position.x > 3);
        Host.Hold("Horizontal", -1);
        Run(120);
        // Holding left for 120 frames drives the player to its limit relative to the camera,
        // between 1.8 and 1.9 units left of it.
        Assert.InRange(player.transform.position.x - camera.position.x, -1.9f, -1.8f);
        Host.Hold("Horizontal", 0);
        Host.Hold("Vertical", -1);
        Run(120);
        // Back held for 120 frames stops near z = -5, while forward held for 180 frames stops
        // between 0.33 and 0.43.
        Assert.InRange(player.transform.position.z, -5.1f, -5f);
        Near(-Vector3.forward, player.transform.forward);
        Host.Hold("Vertical", 1);
        Run(180);
        Assert.InRange(player.transform.position.z, 0.33f, 0.43f);

        Vector3 start = player.transform.position;
        PickUpShelter();
        // Vertical is zeroed so only the horizontal axis acts below.
        Host.Hold("Vertical", 0);
        Host.Hold("Horizontal", 1);
        Run(60);
        // Carrying a shelter halves the speed: the same 60 frames right now cover 2.5 units
        // instead of 5.
        Near(start + new Vector3(2.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void Fire3TakesAndDropsAShelterInReach()
    {
        // The shelter is 3 units away, out of reach, so this press takes nothing. At 1.5 units the
        // next press parents it to the player.
        Spawn(new Vector3(3, 0, 0), false, true);
        Press("Fire3");
        Home home = Find<Home>();
        Assert.Null(home.transform.parent);
        // An empty bullet counter shows that nothing is carried.
        Assert.Equal("", gui.BulletsCounter.text);

        player.transform.position = new Vector3(1.5f, 0, 0);
        Press("Fire3");
        Assert.Same(player.transform, home.transform.parent);
        Near(player.transform.position, home.transform.position);
        // Taking the shelter removes its rotating effect, and dropping it brings one back.
        Assert.Empty(Object.FindObjectsOfType<CFX_AutoRotate>());
        Assert.Equal(home.GetNumBullets().ToString(), gui.BulletsCounter.text);
        // Dropping costs 60 energy: the GUI goes from 100 to 40 after the third press.
        Assert.Equal("100", gui.Energy.text);
        Image icon = gui.GetComponentInChildren<Image>();
        Assert.True(icon.gameObject.activeSelf);
        // The icon's sprite name matches the carried shelter's bullet type.
        Assert.Equal(home.GetBulletType().ToString(), icon.sprite.name);

        Press("Fire3");
        Assert.Null(home.transform.parent);
        Assert.Single(Object.FindObjectsOfType<CFX_AutoRotate>());
        Assert.Equal("40", gui.Energy.text);
        Assert.Equal("", gui.BulletsCounter.text);
        Assert.False(icon.gameObject.activeSelf);
    }

    [Fact]
    public void Fire1ShootsTheShelterTypeOnlyWithAmmunitionAndABullet()
    {
        // Without a shelter, Fire1 produces no bullet.
        Press("Fire1");
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        Home home = PickUpShelter();
        int ammo = home.GetNumBullets();
        Press("Fire1");
        Bullet bullet = Find<Bullet>();
        Assert.Equal(home.GetBulletType(), bullet.Type);
        Near(player.transform.forward, bullet.transform.forward);
        // The bullet starts one unit up and half a unit ahead of the player, pointing where it
        // faces.
        Near(player.transform.position + Vector3.up + player.transform.forward * 0.5f, bullet.transform.position);
        Assert.Equal((ammo - 1).ToString(), gui.BulletsCounter.text);

        BulletManager manager = Find<BulletManager>();
        // The empty loop drains this type from the pool until GetBullet gives null, so the next
        // Fire1 has no bullet and must not spend ammunition.
        while (manager.GetBullet(home.GetBulletType()) != null)
        {
        }
        Press("Fire1");
        Assert.Equal(ammo - 1, home.GetNumBullets());

        // With a bullet back in the pool but zero ammunition, Fire1 still does not shoot, and the
        // count stays at 0 rather than going to -1.
        Host.Set(home, "numBullets", 0);
        manager.RestoreBullet(bullet);
        Press("Fire1");
        Assert.Equal(0, home.GetNumBullets());
    }

    [Fact]
    public void PoolHoldsFifteenOfATypeAndTakesFallenBulletsBack()
    {
        BulletManager manager = Find<BulletManager>();
        // Fifteen calls take every Star the pool holds. The sixteenth gives null, while PullTab
        // still has its own stock.
        Bullet[] stars = Enumerable.Range(0, 15).Select(i => manager.GetBullet(BulletType.Star)).ToArray();
        Assert.All(stars, b => Assert.Equal(BulletType.Star, b.Type));
        Assert.Null(manager.GetBullet(BulletType.Star));
        Assert.NotNull(manager.GetBullet(BulletType.PullTab));

        stars[0].Shoot(Vector3.up, Vector3.right);
        // A shot bullet is still active after 60 frames and gone after 120. The next Star request
        // returns that same object, so it went back to the pool.
        Run(60);
        Assert.True(stars[0].gameObject.activeSelf);
        Run(60);
        Assert.False(stars[0].gameObject.activeSelf);
        Assert.Same(stars[0], manager.GetBullet(BulletType.Star));
    }

    [Fact]
    public void BulletsHurtAnEnemyUntilItDiesAndGoes()
    {
        Spawn(new Vector3(6, 0, 0), true, false);
        Damageable enemy = Find<Damageable>();
        BulletManager manager = Find<BulletManager>();
        Bullet first = manager.GetBullet(BulletType.Coin);
        // Fired from the enemy's own position, half a unit up, so it hits on the first frame.
        first.Shoot(enemy.transform.position + Vector3.up * 0.5f, Vector3.right);
        Run(1);
        // After one Coin the enemy has 45 energy and its Damage flag is set, and the bullet
        // deactivates on the hit.
        Assert.Equal(45, enemy.GetEnergy());
        Assert.True(enemy.GetComponent<Animator>().GetBool("Damage"));
        Assert.False(first.gameObject.activeSelf);
        // All 15 Coins are available again within 16 requests, so the bullet that hit went back to
        // the pool.
        Assert.Equal(15, Enumerable.Range(0, 16).Count(i => manager.GetBullet(BulletType.Coin) != null));

        manager.GetBullet(BulletType.Shovel).Shoot(enemy.transform.position + Vector3.up * 0.5f, Vector3.right);
        Run(1);
        Assert.True(enemy.IsDead);
        Vector3 deathPlace = enemy.transform.position;
        Bullet last = manager.GetBullet(BulletType.Shovel);
        // Once dead, the enemy no longer stops bullets. A Shovel fired from one unit behind it is
        // still active after 5 frames, and the energy stays at -10.
        last.Shoot(deathPlace + new Vector3(-1, 0.5f, 0), Vector3.right);
        Run(5);
        Assert.True(last.gameObject.activeSelf);
        Assert.Equal(-10, enemy.GetEnergy());
        // The body stays in place for 170 frames after death and is gone within 20 more.
        Run(165);
        Assert.Equal(deathPlace, enemy.transform.position);
        Assert.Single(Object.FindObjectsOfType<Damageable>());
        Run(20);
        Assert.Empty(Object.FindObjectsOfType<Damageable>());
    }

    [Fact]
    public void EnemiesChaseOnTheGroundQueueAndStandStillWhenDamaged()
    {
        // A large energy keeps the player alive through the attacks in this test.
        Host.Set(player, "energy", 1000f);
        Spawn(new Vector3(6, 0, 3), true, false);
        Spawn(new Vector3(6, 0, 3), true, false);
        FollowTarget[] enemies = Object.FindObjectsOfType<FollowTarget>();
        // Lifting the first enemy 2 units shows that it is put back on the ground.
        enemies[0].transform.position += Vector3.up * 2;
        Run(20);
        Vector3 toPlayer = (player.transform.position - enemies[0].transform.position).normalized;
        Near(toPlayer, enemies[0].transform.forward);
        Assert.Equal(0, enemies[0].transform.position.y);
        Assert.Equal(1, enemies[0].GetComponent<Animator>().GetFloat("speed"));
        // The second enemy waits near its spawn point with speed 0 while the first chases, so the
        // enemies queue.
        Near(new Vector3(6, 0, 3), enemies[1].transform.position, 0.1f);
        Assert.Equal(0, enemies[1].GetComponent<Animator>().GetFloat("speed"));

        Run(120);
        Animator animator = enemies[0].GetComponent<Animator>();
        // After 140 frames the chaser has stopped 1.4 to 1.5 units from the player, with speed 0
        // and the Attack flag set.
        Assert.InRange((player.transform.position - enemies[0].transform.position).magnitude, 1.4f, 1.5f);
        Assert.Equal(0, animator.GetFloat("speed"));
        Assert.True(animator.GetBool("Attack"));

        player.transform.position = new Vector3(-1, 0, -3);
        // In the Damaged state the enemy does not move, even though the player has moved away.
        animator.Play("Damaged");
        Vector3 stood = enemies[0].transform.position;
        Run(30);
        Assert.Equal(stood, enemies[0].transform.position);
    }

    [Fact]
    public void PunchesHitTheCarriedShelterFirstThenThePlayerUntilSelector()
    {
        Home home = PickUpShelter();
        // With 20 energy the shelter is destroyed within 60 frames of punches. The player then has
        // 40, as after a drop in Fire3TakesAndDropsAShelterInReach.
        Host.Set(home, "energy", 20f);
        Spawn(new Vector3(4, 0, 0), true, false);
        Run(60);
        Assert.Empty(Object.FindObjectsOfType<Home>());
        Assert.Equal("", gui.BulletsCounter.text);
        Assert.False(gui.GetComponentInChildren<Image>().gameObject.activeSelf);
        Assert.Equal(40, player.GetEnergy());
        // The GUI text shows the new energy one frame after the value changes.
        Run(1);
        Assert.Equal("40", gui.Energy.text);

        // Each move away lets the enemy follow and punch again: 60 frames cost 20 energy, and the
        // next 60 deactivate the player and return to the selector.
        player.transform.position = new Vector3(-4, 0, 0);
        Run(60);
        Assert.Equal("20", gui.Energy.text);
        player.transform.position = new Vector3(-8, 0, 0);
        Run(60);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal("Selector", Scene);
    }

    [Fact]
    public void SpawnerSendsEnemiesOnTimersAndSpacesShelters()
    {
        spawner.transform.position = new Vector3(40, 0, 0);
        spawner.enabled = true;
        // With the real timers the first shelter appears within 70 frames, holding 3 to 29
        // bullets, with a rotating effect at its spot.
        Run(70);
        Home home = Find<Home>();
        Assert.InRange(home.GetNumBullets(), 3, 29);
        Near(home.transform.position, Find<CFX_AutoRotate>().transform.position);
        // There is no enemy by frame 175 and one by frame 185, aimed at the player with priority
        // 0.
        Run(105);
        Assert.Empty(Object.FindObjectsOfType<FollowTarget>());
        Run(10);
        FollowTarget first = Find<FollowTarget>();
        Assert.Same(player, first.Player);
        Assert.Equal(0, first.Priority);
        Run(300);
        // After 300 more frames the highest priority among the enemies is 1.
        Assert.Equal(1, Object.FindObjectsOfType<FollowTarget>().Max(f => f.Priority));

        // The same forced shelter timer gives no new shelter with the spawner at x = 74 but one at
        // x = 76. So the minimum spacing from the previous shelter lies between those.
        spawner.transform.position = new Vector3(74, 0, 0);
        Host.Set(spawner, "homeSpawnCounter", 0f);
        Run(1);
        Assert.Single(Object.FindObjectsOfType<Home>());
        spawner.transform.position = new Vector3(76, 0, 0);
        Host.Set(spawner, "homeSpawnCounter", 0f);
        Run(1);
        Assert.Equal(2, Object.FindObjectsOfType<Home>().Length);
    }

    [Fact]
    public void SpawnEffectAppearsAboveTheEnemyTowardTheCamera()
    {
        Spawn(new Vector3(5, 0, 0), true, false);
        Find<AttackEvents>().SpawnEffect();
        Transform effect = Find<ParticleSystem>().transform;
        // An enemy at (5, 0, 0) gives the effect at (5, 1, -1), one unit up and one toward -z, at
        // half scale.
        Near(new Vector3(5, 1, -1), effect.position);
        Near(Vector3.one * 0.5f, effect.localScale);
    }

    [Fact]
    public void LoopedEffectStopsThenItsObjectGoes()
    {
        GameObject destroyed = Object.Instantiate(Scenes.HitEffect);
        CFX_Demo_Translate translate = destroyed.AddComponent<CFX_Demo_Translate>();
        GameObject deactivated = Object.Instantiate(Scenes.HitEffect);
        deactivated.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        // Both effects are alive through 148 frames and stopped by 151, and stopping also disables
        // the attached translate script.
        Run(148);
        Assert.True(destroyed.GetComponent<ParticleSystem>().IsAlive(true));
        Assert.True(translate.enabled);
        Run(3);
        Assert.False(destroyed.GetComponent<ParticleSystem>().IsAlive(true));
        Assert.False(translate.enabled);
        // Forty frames later no particle system is found. Only the object set to OnlyDeactivate
        // can be brought back, since the other was destroyed.
        Run(40);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        destroyed.SetActive(true);
        deactivated.SetActive(true);
        Assert.Same(deactivated, Find<ParticleSystem>().gameObject);
    }

    [Fact]
    public void MotionScriptsMoveAndTurnTheirObjects()
    {
        var center = new GameObject("Center");
        var orbit = new GameObject("Orbit");
        orbit.transform.position = new Vector3(10, 0, 0);
        orbit.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = center.transform;
        Transform aura = Object.Instantiate(Scenes.Aura).transform;
        Transform shelter = Object.Instantiate(Scenes.Shelters[0]).transform;
        Transform bullet = Object.Instantiate(Scenes.Bullets[0]).transform;
        Transform randomDir = new GameObject("RandomDir").AddComponent<CFX_Demo_RandomDir>().transform;
        Transform randomTranslate = new GameObject("RandomTranslate").AddComponent<CFX_Demo_RandomDirectionTranslate>().transform;
        Transform translate = new GameObject("Translate").AddComponent<CFX_Demo_Translate>().transform;
        // After 45 frames the orbit has turned 22.5 degrees around the center at radius 10, and
        // the aura 67.5 degrees from forward. The translate script has moved 22.5 units along z,
        // which is 0.5 per frame.
        Run(45);

        Near(new Vector3(10 * Cos(22.5f), 0, -10 * Sin(22.5f)), orbit.transform.position);
        Near(new Vector3(Sin(67.5f), 0, Cos(67.5f)), aura.forward);
        Near(Vector3.right, shelter.forward);
        Near(Vector3.forward, bullet.forward);
        Near(new Vector3(Sin(45f), -Cos(45f), 0), bullet.rotation * Vector3.up);
        Near(Vector3.up, randomDir.rotation * Vector3.up);
        Assert.True(randomTranslate.position.z > 0);
        Near(new Vector3(0, 0, randomTranslate.position.z), randomTranslate.position);
        Near(new Vector3(0, 0, 22.5f), translate.position);

        // The flag is static, so it is set back to true before the assertion. A failing check
        // cannot then leave it off for later tests.
        CFX_Demo_RotateCamera.rotating = false;
        Vector3 stopped = orbit.transform.position;
        Run(10);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(stopped, orbit.transform.position);
    }

    [Fact]
    public void CelShaderSetsTheOutlineGlobalsEachFrame()
    {
        CelShaderController shader = Find<CelShaderController>();
        // The fields are written directly, and one frame later the shader globals hold them. Color
        // (1, 0.5, 0, 1) reads back as a Vector4 with the same four components.
        Host.Set(shader, "OutlineColor", new Color(1, 0.5f, 0, 1));
        Host.Set(shader, "OutlineExtrusion", 0.2f);
        Run(1);
        Assert.Equal(new Vector4(1, 0.5f, 0, 1), Shader.GetGlobalVector("_OutlineColor"));
        Assert.Equal(0.2f, Shader.GetGlobalFloat("_OutlineExtrusion"));
    }

    private static float Sin(float degrees)
    {
        // Converts degrees to radians, so the expected positions above can be written in degrees.
        return System.MathF.Sin(degrees * System.MathF.PI / 180);
    }

    private static float Cos(float degrees)
    {
        return System.MathF.Cos(degrees * System.MathF.PI / 180);
    }
}
