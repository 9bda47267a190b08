/*
 * End-to-end xUnit tests that steer the game through Host.Run lines. Level restarts through
 * Host.Start, runs the play line and one empty line, then the given lines, and returns the Player
 * object's transform. Checks read transforms and components directly or match the text that
 * Host.Describe prints. The tests share the engine's static objects, input and clock, so parallel
 * runs are switched off.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static GameObject[] Tagged(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    /// <summary>
    /// The "  name [" prefix keeps Gun from matching EnemyGun; First throws when the object is
    /// inactive or gone.
    /// </summary>
    static string Line(string name) => Host.Describe().Split('\n').First(l => l.StartsWith($"  {name} ["));
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f);

    static Transform Level(params string[] lines)
    {
        Host.Start();
        new[] { "play", "" }.Concat(lines).ToList().ForEach(Host.Run);
        return Find("Player");
    }

    [Fact]
    public void PlayLoadsTheLevel()
    {
        Assert.NotNull(Level());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(Find("GameManager").GetComponent<GameManager>().cursor, Cursor.current);
    }

    [Fact]
    public void WasdWalks()
    {
        // At moveSpeed 5 and 0.02 seconds a frame the player is expected to move 0.1 a frame: ten
        // frames of W end at y = 1, and the ten of D then A cancel in x.
        Level("10 D W");
        Assert.EndsWith("walking True", Line("Player"));
        Host.Run("10 A");
        Host.Run("");
        Assert.EndsWith("walking False", Line("Player"));
        Near(new Vector3(0, 1, 0), Find("Player").position);
    }

    [Fact]
    public void ThePlayerFacesTheMouse() => Near(new Vector3(0.6f, 0.8f, 0), -Level("@580,540").up);

    [Fact]
    public void TheCameraPeeksWithLeftControlThenFollows()
    {
        // Pixel (800, 300) is 400 / 60 ≈ 6.67 units right of the camera; with LeftControl held the
        // camera is expected 5 right of the player, then over it again on the next line.
        Transform player = Level("10 S", "", "@800,300 LeftControl"), camera = Find("Main Camera");
        Near(player.position + new Vector3(5, 0, -10), camera.position);
        Host.Run("");
        Near(player.position + new Vector3(0, 0, -10), camera.position);
    }

    [Fact]
    public void EPicksUpAWeapon()
    {
        // Twenty D frames reach the gun at (2, 0); pixel (400, 0) is straight below, so the held
        // gun is expected 0.6 along -up, the mount's offset.
        Transform player = Level("E"), gun = Find("Gun");
        Assert.Contains("holding nothing", Line("Player"));
        Host.Run("20 D");
        Host.Run("E");
        Assert.EndsWith("sprite Gun held on Default", Line("Gun"));
        Assert.False(gun.GetComponent<BoxCollider2D>().enabled || !gun.GetComponent<Rigidbody2D>().isKinematic);
        Host.Run("10 W @400,0");
        Near(player.position - player.up * 0.6f, gun.position);
    }

    [Fact]
    public void Mouse1ThrowsTheWeapon()
    {
        Transform player = Level("Mouse1", "20 A", "E", "40 D", "E", "@800,300 Mouse1"), gun = Find("Gun");
        Rigidbody2D body = gun.GetComponent<Rigidbody2D>();
        Assert.EndsWith("sprite Gun on items", Line("Gun"));
        Assert.True(gun.parent == null && Find("Knife").parent == null && gun.GetComponent<BoxCollider2D>().enabled && !body.isKinematic);
        Host.Run("5");
        Assert.True(gun.position.x > player.position.x + 2);
        Assert.InRange(body.velocity.x, 1, 50);
    }

    [Fact]
    public void Mouse0FiresTheGunAtItsCadencyOrSwingsTheKnife()
    {
        Transform player = Level("10 Mouse0", "20 D", "E @400,500");
        Assert.Empty(Tagged("bullet"));
        Host.Run("25 Mouse0");
        // Twenty-five frames are 0.5 seconds; with cadency 0.2 the gun is expected to leave three
        // bullets.
        Assert.Equal(3, Tagged("bullet").Length);
        Assert.All(Tagged("bullet"), b => Near(-player.up, b.GetComponent<Rigidbody2D>().velocity.normalized));
        Level("20 A", "E", "Mouse0");
        Near(Find("Knife").position - Find("Knife").up * 0.5f, Find("Slash").position);
        Host.Run("3");
        Assert.NotNull(Find("Slash"));
        Host.Run("4");
        Assert.Null(Find("Slash"));
    }

    [Fact]
    public void BulletsStopAtWallsDoorsAndGameLimits()
    {
        Level("20 D", "E");
        // From the player at (2, 0), these aim left at the wall at x = -5, up-left at the door at
        // (0, 3), and straight down, where only the game limits at y = -20 stop the bullet.
        foreach (string aim in new[] { "@0,300", "@280,480", "@400,0" })
        {
            Host.Run(aim + " Mouse0");
            Host.Run("25");
            Assert.Equal(aim == "@400,0" ? 1 : 0, Tagged("bullet").Length);
        }
        Host.Run("35");
        Assert.Empty(Tagged("bullet"));
    }

    [Fact]
    public void ETogglesTheDoor()
    {
        // Twenty-five W frames bring the player near the door; the empty line releases E, so the
        // next E is a new press.
        Level("E", "25 W", "E");
        Assert.Equal(-1, Find("Door").position.x, 3);
        Host.Run("");
        Host.Run("E");
        Assert.Equal(0, Find("Door").position.x, 3);
    }

    [Fact]
    public void AnEnemyPatrolsItsCheckpointsInOrder()
    {
        Level();
        foreach (int i in new[] { 1, 2, 3, 1 })
        {
            int frames = 0;
            while (Vector2.Distance(Find("Checkpoint" + i).position, Find("Enemy").position) > 0.5f && frames++ < 80)
            {
                Host.Run("");
            }
            Assert.True(frames < 80);
        }
    }

    [Fact]
    public void AnEnemySpotsChasesAndShoots()
    {
        Transform player = Level(), enemy = Find("Enemy");
        // Invincible, so enemy fire cannot reload the level; 110 D frames walk the player toward
        // the enemy at x = 12.
        player.GetComponent<PlayerScript>().invincible = true;
        Host.Run("110 D");
        Near(((Vector2)(player.position - enemy.position)).normalized, -enemy.up);
        Host.Run("150");
        Assert.NotEmpty(Tagged("enemy_bullet"));
        Assert.True(Vector2.Distance(enemy.position, player.position) < 0.5f);
    }

    [Fact]
    public void PlayerBulletsKillTheEnemyWhoLeavesBlood()
    {
        Level();
        GameObject enemy = GameObject.Find("Enemy"), bullet = Find("Gun").GetComponent<WeaponScript>().bullet;
        foreach (string tag in new[] { "enemy_bullet", "bullet", "bullet" })
        {
            Object.Instantiate(bullet, enemy.transform.position, Quaternion.identity).tag = tag;
            Host.Run("");
            Assert.Equal(tag == "bullet", enemy.GetComponent<AudioSource>().isPlaying);
        }
        Host.Run("2");
        Assert.Null(Find("Enemy"));
        Vector3 centre = Find("DeadEnemy").position + new Vector3(0.5f, -0.5f, 0);
        Assert.InRange(Engine.objects.Count(o => o.GetComponent<SpriteRenderer>()?.sortingLayerName == "items" && (o.transform.position - centre).magnitude < 0.91f), 15, 24);
    }

    [Fact]
    public void EnemyBulletsReloadTheLevelUnlessInvincible()
    {
        Transform player = Level();
        Host.Run("300 D");
        Assert.NotSame(player, Find("Player"));
        player = Find("Player");
        player.GetComponent<PlayerScript>().invincible = true;
        Object.Instantiate(Find("Gun").GetComponent<WeaponScript>().bullet, player.position, Quaternion.identity).tag = "enemy_bullet";
        Host.Run("");
        Assert.Same(player, Find("Player"));
    }
}
