// The start: builds the menu (scene 0) and the level (scene 1) and runs frames from typed lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {

    public static void Main()
    {
        // Prints the menu's state before any input, then runs and prints each line; the loop ends
        // when ReadLine returns null at end of input.
        Start();
        Console.Write(Describe());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.Write(Describe());
        }
    }

    public static void Start()
    {
        // Index 0 builds the menu and index 1 the level; LoadScene only marks an index pending, so
        // LoadPendingScene is called here to build the menu before the first Describe.
        SceneManager.sceneBuilders = new Action[] { () => new GameObject("MainMenu").AddComponent<MainMenu>(), BuildLevel };
        SceneManager.LoadScene(0);
        Engine.LoadPendingScene();
    }

    // "[N] TOKENS": keys held for N frames, "@X,Y" moves the mouse, "play" clicks the menu's button.
    public static void Run(string line)
    {
        int frames = 1;
        // Held keys are replaced, not merged: a key missing from this line is released. With
        // several numbers the last one wins, and 0 runs no frames.
        Input.held = new();
        foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Numbers are tested first, so a numeric token never reaches Enum.TryParse, which
            // would accept it as a KeyCode value.
            if (int.TryParse(token, out int count))
            {
                frames = count;
            }
            else if (token[0] == '@')
            {
                int[] xy = token.Substring(1).Split(',').Select(int.Parse).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
            }
            else if (token == "play")
            {
                // The click happens at once, before this line's frames; with no active MainMenu it
                // does nothing.
                GameObject.Find("MainMenu")?.GetComponent<MainMenu>().launchGame();
            }
            else if (Enum.TryParse(token, out KeyCode key))
            {
                Input.held.Add(key);
            }
        }
        // Input.last still holds the previous line's keys, so a key held on two lines in a row is
        // down only once; an empty line between them releases it.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static string Describe() => FormattableString.Invariant(
        $"t={Time.time:F2} scene {SceneManager.GetActiveScene().buildIndex} cursor {(Cursor.current ? Cursor.current.name : "none")}\n")
        + string.Concat(Engine.objects.Where(o => o.activeInHierarchy).Select(Describe));

    static string Describe(GameObject o)
    {
        // Only the turn about z is read: 2·atan2(z, w) lies in [-360, 360], and adding 720 then
        // taking % 360 brings it into [0, 360). A quarter turn clockwise, z = -sin 45°, w = cos
        // 45°, gives -90 + 720 = 630, printed as 270.
        Quaternion q = o.transform.rotation;
        SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
        EnemyScript enemy = o.GetComponent<EnemyScript>();
        // The held weapon is looked up only for the player, and walking comes from the first
        // Animator under it, the one on Legs.
        WeaponScript held = o.GetComponent<PlayerScript>() ? o.transform.GetComponentInChildren<WeaponScript>() : null;
        return FormattableString.Invariant($"  {o.name} [{o.tag}] at {o.transform.position} angle {(2 * Mathf.Atan2(q.z, q.w) * Mathf.Rad2Deg + 720) % 360:F0}")
            + (sprite ? $" sprite {sprite.sprite.name} on {sprite.sortingLayerName}" : "")
            + (o.GetComponent<PlayerScript>() ? $" holding {(held ? held.gameObject.name : "nothing")} walking {o.transform.GetComponentInChildren<Animator>().GetBool("walking")}" : "")
            + (enemy ? $" hp {enemy.hp}" : "") + "\n";
    }

    static void BuildLevel()
    {
        // Children are placed before parenting, and setting parent moves nothing, so WeaponMount
        // stays 0.6 below the player at (0, -0.6).
        GameObject player = Make("Player", 0, 0, "Player", 1, 1);
        player.AddComponent<Rigidbody2D>();
        PlayerScript playerScript = player.AddComponent<PlayerScript>();
        playerScript.moveSpeed = 5;
        playerScript.startHp = 1;
        Make("Legs", 0, 0).AddComponent<Animator>().transform.parent = player.transform;
        Make("Body", 0, 0).transform.parent = player.transform;
        Make("Head", 0, 0).transform.parent = player.transform;
        Make("WeaponMount", 0, -0.6f).transform.parent = player.transform;
        GameObject camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>().player = player;
        Make("GameManager", 0, 0).AddComponent<GameManager>().cursor = new Texture2D { name = "crosshair" };

        // Bullet and Slash are trigger prefabs, switched off below so that only their Instantiate
        // copies, which start active, get frames and physics.
        GameObject bullet = Make("Bullet", 0, 0, "bullet", 0.2f, 0.2f, true), slash = Make("Slash", 0, 0, "bullet", 1, 0.5f, true);
        bullet.AddComponent<BulletScript>();
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bullet" };
        slash.AddComponent<BulletScript>().timeLive = 0.1f;
        Weapon("Gun", 2, 0, bullet, 1000, 0.2f);
        Weapon("Knife", -2, 0, slash, 0, 0.5f).meleeWeapon = true;

        GameObject enemy = Make("Enemy", 12, 0, "enemy", 1, 1), body = Make("DeadEnemy", 0, 0);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<AudioSource>();
        EnemyScript enemyScript = enemy.AddComponent<EnemyScript>();
        enemyScript.hp = 2;
        enemyScript.patrolSpeed = 4;
        enemyScript.isPatrolling = true;
        // The route goes from the enemy's start (12, 0) up to (12, 4), right to (16, 4) and down
        // to (16, 0).
        enemyScript.checkpointsPatrol = new[] { Make("Checkpoint1", 12, 4), Make("Checkpoint2", 16, 4), Make("Checkpoint3", 16, 0) };
        // With no width, EnemyGun gets no collider; as the enemy's child it sits 0.6 below it and
        // moves with it.
        WeaponScript enemyGun = Make("EnemyGun", 12, -0.6f, "weapon").AddComponent<WeaponScript>();
        enemyGun.gameObject.AddComponent<AudioSource>();
        enemyGun.gameObject.AddComponent<SpriteRenderer>().sprite = enemyGun.toBodySprite = new Sprite { name = "EnemyGun held" };
        enemyGun.bullet = bullet;
        enemyGun.bulletSpeed = 500;
        enemyGun.transform.parent = enemy.transform;
        enemyScript.weapon = enemyGun.gameObject;
        body.AddComponent<BloodGenerator>().bloodTextures = new[] { new Sprite { name = "blood1" }, new Sprite { name = "blood2" } };
        enemyScript.deadState = body;
        bullet.SetActive(false);
        slash.SetActive(false);
        body.SetActive(false);

        Make("Door", 0, 3, "door_tile", 2, 0.5f).AddComponent<DoorScript>();
        Make("Wall", -5, 0, "walls", 1, 10);
        Make("GameLimits", 0, 0, "Untagged", 40, 40, true);
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", float width = 0, float height = 0, bool isTrigger = false)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        if (width > 0)
        {
            BoxCollider2D box = o.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = isTrigger;
        }
        return o;
    }

    static WeaponScript Weapon(string name, float x, float y, GameObject bullet, float bulletSpeed, float cadency)
    {
        GameObject o = Make(name, x, y, "weapon", 0.5f, 0.5f);
        // Drag 5 slows a thrown weapon; the physics divides its velocity by 1 + 0.02 × 5 = 1.1
        // each frame.
        o.AddComponent<Rigidbody2D>().drag = 5;
        o.AddComponent<AudioSource>();
        SpriteRenderer sprite = o.AddComponent<SpriteRenderer>();
        sprite.sortingLayerName = "items";
        WeaponScript weapon = o.AddComponent<WeaponScript>();
        weapon.bullet = bullet;
        weapon.bulletSpeed = bulletSpeed;
        weapon.cadency = cadency;
        weapon.toBodySprite = new Sprite { name = name + " held" };
        sprite.sprite = weapon.droppedSprite = new Sprite { name = name };
        return weapon;
    }
}
