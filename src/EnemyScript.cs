/*
 * Drives an enemy that walks its checkpoints in order until the player comes within 6 units. From
 * then on it faces and walks toward the player and fires its weapon at intervals. Each object
 * tagged "bullet" that touches it takes one hp and plays its sound. Once hp reaches 0, Update does
 * nothing and the next FixedUpdate spawns deadState in its place and destroys the enemy.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

    public enum EnemyState
    {
        PATROLLING,
        PLAYER_SPOTTED
    }


    public int hp = 1;
    public GameObject weapon;
    public bool isPatrolling;
    public GameObject[] checkpointsPatrol;
    public float patrolSpeed;
    public GameObject deadState;
    public EnemyState state;

    private GameObject player;
    private bool playerSpotted;
    private int oldTime;

    private Rigidbody2D _rb2d;
    /// <summary>
    /// Index of the checkpoint being walked to.
    /// </summary>
    private int lastCheckpoint;
    
	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
        _rb2d = GetComponent<Rigidbody2D>();
	}

    // Update is called once per frame
    void Update () {

        if(hp <= 0)
        {
            return;
        }

        if (Vector2.Distance(transform.position, player.transform.position) <= 6)
        {
            // Nothing here resets playerSpotted, so once the player is spotted the enemy chases
            // for the rest of its life.
            playerSpotted = true;
        }

        if (playerSpotted)
        {
            LookAtPlayer();
        }

        if (isPatrolling && !playerSpotted)
        {
            moveToCheckpoint();
            
        }

    }

    void FixedUpdate()
    {
        if (hp <= 0)
        {
            Instantiate(deadState, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }


    //Functions
    void moveToCheckpoint()
    {

        if(moveToTarget(checkpointsPatrol[lastCheckpoint].transform.position))
        {
            lastCheckpoint++;
        }

        // Example: with 3 checkpoints, arriving at index 2 makes lastCheckpoint 3, and because 3 +
        // 1 > 3 it wraps to 0.
        if (lastCheckpoint + 1 > checkpointsPatrol.Length)
        {
            lastCheckpoint = 0;
        }
    }

    bool moveToTarget(Vector3 target)
    {
        Vector3 moveDirection = (target - transform.position).normalized;
        _rb2d.MovePosition(transform.position + moveDirection * patrolSpeed * Time.deltaTime);

        // Within 0.5 units counts as arrival, and the turn toward the target is then skipped.
        if (Vector2.Distance(transform.position, target) <= 0.5f)
        {
            return true;
        }

        Vector2 direction = target - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        return false;
    }

    void LookAtPlayer()
    {
        Vector2 direction = (Vector2)player.transform.position - (Vector2)transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        moveToTarget(player.transform.position);

        // Fires at most once per whole second of game time, because oldTime holds the last second
        // that fired. A second qualifies when it divides by a fresh random value from 1 to 3; for
        // example, at second 6 every draw fires.
        if ((int)Time.time % Random.Range(1, 4) == 0 && (int)Time.time != oldTime)
        {
            oldTime = (int)Time.time;
            weapon.GetComponent<WeaponScript>().shoot("enemy_bullet");
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "bullet" && hp > 0)
        {
            hp--;
            GetComponent<AudioSource>().Play();
        }
    }
    


}
