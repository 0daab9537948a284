// The level that a scene would hold: its objects, their components and every value the inspector
// would set, built in code as the scene "Level" so that a reload builds it again.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the level in code: Load registers Build under the name "Level" and loads it, and because
/// loading clears every object before calling Build, each load makes fresh objects and resets the
/// static fields the host reads. Build makes the manager and its screens first, then the ground,
/// player, bullet prefab, door, guard, boss and hiding zone, wiring fields directly or by name
/// through Set. Waypoint reads guard and Spawner reads gm and bullet, so those are assigned before
/// either runs.
/// </summary>
public static class Level
{
    /// <summary>
    /// The ground is the only object put on this layer, so the player's ground mask 1 &lt;&lt; 8 =
    /// 256 picks it alone.
    /// </summary>
    public const int GroundLayer = 8;
    public static GameManager gm;
    public static HealthCounter health;
    public static Image[] hearts;
    public static GameObject player, cam, bullet, guard, sight, door, boss, bossSight;

    public static void Load()
    {
        // LoadScene looks the name up in this table, so the builder is registered first;
        // registering again just replaces it.
        SceneManager.scenes["Level"] = Build;
        SceneManager.LoadScene("Level");
    }

    static void Build()
    {
        gm = new GameObject("game manager").AddComponent<GameManager>();
        gm.startMenu = new GameObject("start menu");
        gm.controlsMenu = new GameObject("controls menu");
        gm.gameOverScreen = new GameObject("game over screen");
        gm.missionCompleteScreen = new GameObject("mission complete screen");
        gm.healthSystem = new GameObject("hearts");
        health = gm.healthSystem.AddComponent<HealthCounter>();
        health.playerHealth = 3;
        // Three children of the hearts object at local x 1, 2 and 3; ToArray runs the Select at
        // once, so the Images exist before Set hands them to the counter.
        hearts = new[] { 1, 2, 3 }.Select(i => Make("heart " + i, gm.healthSystem.transform, i, 0, 0).AddComponent<Image>()).ToArray();
        // Set finds the field by name at run time; a name the type lacks makes GetField return
        // null and the call throw.
        Set(health, "hearts", hearts);
        gm.gameMenu = Sound("menu music");
        gm.gameMusic = Sound("game music");
        gm.attackSFX = Sound("attack sound");
        gm.doorSFX = Sound("door sound");
        gm.alertSFX = Sound("alert sound");
        gm.bulletFireSFX = Sound("bullet fire sound");

        // The ground's box spans y -1 to 0, x -40 to 40 and z -30 to 50, so the player's feet at y
        // 0 rest on its top and the other objects here stand within its x and z range.
        var ground = Make("ground", null, 0, -1, 10);
        ground.layer = GroundLayer;
        Box<BoxCollider>(ground, 80, 1, 80, false);
        cam = Make("camera", null, 0, 10, -30);

        player = Make("Player", null, 0, 0, -5);
        player.tag = "Player";
        var move = player.AddComponent<ThirdPersonController>();
        move.controller = Box<CharacterController>(player, 1, 2, 1, false);
        move.playerAnim = player.AddComponent<Animator>();
        move.cam = cam.transform;
        move.groundCheck = Make("ground check", player.transform, 0, 0, 0).transform;
        move.groundMask = 1 << GroundLayer;

        // The prefab waits under a hidden holder, out of the frame loop; its copies are active.
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        bullet = Make("bullet", prefabs.transform, 0, 0, 0);
        bullet.AddComponent<BulletLifetime>();
        var damage = bullet.AddComponent<DamageController>();
        damage.bulletDamage = 1;
        bullet.AddComponent<MeshRenderer>();
        Box<BoxCollider>(bullet, 0.3f, 0.3f, 0.3f, true);
        Set(gm, "heartControl", health);
        Set(gm, "damage", damage);

        door = Make("exit door", null, 0, 0, 35);
        Box<BoxCollider>(door, 2, 3, 1, true);
        var opening = door.AddComponent<GoalDoorInteraction>();
        Set(opening, "doorAnim", door.AddComponent<Animator>());
        opening.gm = gm;

        guard = Make("guard", null, 0, 0, 10);
        guard.tag = "Enemy";
        guard.AddComponent<NavMeshAgent>();
        guard.AddComponent<Animator>();
        Box<BoxCollider>(guard, 1, 2, 1, false);
        // A second, trigger box 0.4 deep, centred 1.25 units behind the guard's origin at
        // mid-height, turning with the guard.
        Box<BoxCollider>(guard, 0.6f, 2, 0.4f, true).center = new Vector3(0, 1, -1.25f);
        var patrol = guard.AddComponent<EnemyMovement>();
        patrol.gm = gm;
        patrol.targetObject = player.transform;
        patrol.numberOfEnemies = 1;
        patrol.waypoints = new[] { Waypoint(-6, 10), Waypoint(6, 10), Waypoint(0, 18) };
        var defeat = guard.AddComponent<EnemyDefeat>();
        Set(defeat, "playerAnim", move.playerAnim);
        defeat.doorGoal = door;
        defeat.gm = gm;
        // Centred 4 ahead with depth 6, the sight box covers 1 to 7 units in front of the guard.
        sight = Make("sight box", guard.transform, 0, 0, 4);
        Box<BoxCollider>(sight, 2, 2, 6, true);
        sight.AddComponent<MeshRenderer>();
        var look = sight.AddComponent<EnemyLineOfSight>();
        look.gm = gm;
        look.enemyAttack = Make("attack zone", guard.transform, 0, 0, 0);
        Box<BoxCollider>(look.enemyAttack, 16, 2, 16, true);
        look.enemyAttack.AddComponent<EnemyAttack>().bulletSpawn = Spawner<EnemyShooting>("guard spawner", look.enemyAttack, 0);

        // Yaw -90 turns the boss's forward from +z to -x, toward x 0.
        boss = Make("boss", null, 15, 0, 30, 0, -90);
        boss.AddComponent<Animator>();
        boss.AddComponent<BossMovement>().targetObject = player.transform;
        // With the boss's turn, this box covers x 6 to 14 and z 28.5 to 31.5 in world space.
        bossSight = Make("boss sight box", boss.transform, 0, 0, 5);
        Box<BoxCollider>(bossSight, 3, 2, 8, true);
        bossSight.AddComponent<MeshRenderer>();
        var bossLook = bossSight.AddComponent<BossLineOfSight>();
        bossLook.bulletSpawn1 = Spawner<BossShooting>("boss spawner 1", boss, -0.5f);
        bossLook.bulletSpawn2 = Spawner<BossShooting2>("boss spawner 2", boss, 0.5f);

        var hiding = Make("hiding zone", null, -15, 0, 0);
        Box<BoxCollider>(hiding, 4, 2, 4, true);
        hiding.AddComponent<PlayerHiding>();
    }

    /// <summary>
    /// The parent is set before the pose, so the numbers are local to it; with no parent they are
    /// world values.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z, float pitch = 0, float yaw = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        made.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
        return made;
    }

    // A box standing on the object's feet.
    static T Box<T>(GameObject owner, float width, float height, float depth, bool trigger) where T : Collider, new()
    {
        var box = owner.AddComponent<T>();
        box.size = new Vector3(width, height, depth);
        box.center = new Vector3(0, height / 2, 0);
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    static GameObject Waypoint(float x, float z)
    {
        var point = Make("waypoint", null, x, 0, z);
        point.tag = "Waypoint";
        Box<BoxCollider>(point, 1, 2, 1, true);
        // A solid post at its centre, which a guard can bump into.
        var post = Make("post", point.transform, 0, 0, 0);
        post.tag = "Waypoint";
        Box<BoxCollider>(post, 0.2f, 2, 0.2f, false);
        point.AddComponent<WaypointScript>().enemy = guard;
        return point;
    }

    // A spawner in front of its owner at chest height, turned so that a bullet's local -Y points ahead.
    static GameObject Spawner<T>(string name, GameObject owner, float x) where T : MonoBehaviour, new()
    {
        // Placed 1 up, 1 ahead and x to the side of the owner; the -90 pitch takes local (0, -1,
        // 0) to (0, 0, 1).
        var spawner = Make(name, owner.transform, x, 1, 1, -90);
        var shooting = spawner.AddComponent<T>();
        // Each shooting type needs fields named gm, bulletSpawn and bullet; bulletSpawn gets the
        // spawner's own transform.
        foreach (var (field, value) in new (string, object)[] { ("gm", gm), ("bulletSpawn", spawner.transform), ("bullet", bullet) })
            Set(shooting, field, value);
        return spawner;
    }

    // Sets a field as the inspector does, private or not.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
