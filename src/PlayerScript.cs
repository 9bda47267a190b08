/*
 * Controls the player. Update reads the movement axes, mouse and keys, and FixedUpdate moves the
 * rigidbody and turns it toward the cursor. At most one weapon is carried: E picks up a weapon
 * under the player and toggles a touched door, right click throws the weapon and held left click
 * fires it. Touching an "enemy_bullet" while not invincible reloads scene 1.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

	public float moveSpeed;
	public int startHp;
	public bool invincible;
    
	private GameObject _weapon;
	private int _hp;
    
    private Rigidbody2D _rb2D;
    private Animator _animator;
    /// <summary>
    /// Set by OnCollisionStay2D and cleared at the start of each FixedUpdate, so it is non-null
    /// only while contact with a door tile is being reported.
    /// </summary>
    private DoorScript _door;

    private Vector2 moveVec;
    private Quaternion rotateVec;



	void Awake(){

		_rb2D = GetComponent<Rigidbody2D>();
        _animator = GetComponentInChildren<Animator>();

	}

	void Start () {

        print(transform.GetChild(3));
		_hp = startHp;
	
	}

	void Update () {
        ClickHooks();
        getDirectionPlayer();

        if(Input.GetKeyDown(KeyCode.E))
        {
            TryPickWeapon();
            if (_door)
            {
                _door.OpenCloseDoor();
            }
        }

        if (_hp <= 0)
        {
            Destroy(gameObject);
        }

    }

    void TryPickWeapon()
    {
        // A zero-direction RaycastAll returns the colliders at the player's position, and the
        // first one tagged "weapon" is equipped.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.zero);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.gameObject.tag == "weapon")
            {
                equipWeapon(hit.collider.gameObject);
                return;
            }
        }
    }

	void FixedUpdate () {

        _door = null;
        // Clearing velocity each step keeps collisions from leaving the body drifting or spinning,
        // so motion comes only from MovePosition.
        _rb2D.velocity = Vector3.zero;
        _rb2D.angularVelocity = 0.0f;

        _rb2D.MovePosition(_rb2D.position + moveVec * moveSpeed * Time.deltaTime);

        Vector2 direction = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position;
        // Adding 90 degrees points the sprite's -y side at the cursor. For example, a cursor
        // straight to the right gives an angle of 90.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    void ClickHooks()
    {
		if (Input.GetMouseButtonDown(1)) {
			dropWeapon ();
		}

        if(Input.GetMouseButton(0) && _weapon)
        {
            shootWeapon();
        }
    }

    void getDirectionPlayer()
    {
        moveVec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        if (moveVec == Vector2.zero)
        {
            _animator.SetBool("walking", false);
        } else
        {
            _animator.SetBool("walking", true);
        }
    }

    void shootWeapon()
    {
        _weapon.GetComponent<WeaponScript>().shoot();
    }

	void dropWeapon(){
        if (!_weapon)
        {
            return;
        }
		// Restores the ground sprite and layer, unparents the weapon, and turns its collider and
		// dynamic physics back on so it can fly and be picked up again.
		_weapon.GetComponent<SpriteRenderer>().sprite = _weapon.GetComponent<WeaponScript>().droppedSprite;
        _weapon.GetComponent<SpriteRenderer>().sortingLayerName = "items";
		_weapon.transform.parent = null;
		_weapon.GetComponent<BoxCollider2D> ().enabled = true;
        _weapon.GetComponent<Rigidbody2D> ().isKinematic = false;

		Vector2 direction = ((Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition) - (Vector2)transform.position).normalized;

		Rigidbody2D rigidbody = _weapon.GetComponent<Rigidbody2D> ();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = 0.0f;

		rigidbody.AddTorque (Random.Range (-2f, 2f), ForceMode2D.Impulse);
		// The throw is an impulse of 50.5 toward the cursor, plus a random spin between -2 and 2.
		rigidbody.AddForce (direction * 50.5f, ForceMode2D.Impulse);

		_weapon = null;
	}

	void equipWeapon(GameObject weapon){
		// Any weapon already held is thrown first.
		dropWeapon();
		_weapon = weapon;
        _weapon.GetComponent<SpriteRenderer>().sprite = _weapon.GetComponent<WeaponScript>().toBodySprite;
        _weapon.transform.position = transform.GetChild(3).position;
        _weapon.transform.rotation = transform.GetChild(3).rotation;

		_weapon.transform.parent = transform;
        _weapon.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        // With its collider off and its body kinematic, the weapon rides along with the player
        // instead of being simulated.
        _weapon.GetComponent<BoxCollider2D> ().enabled = false;
		_weapon.GetComponent<Rigidbody2D> ().isKinematic = true;
  
	}

    void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "door_tile")
        {
            _door = col.collider.gameObject.GetComponent<DoorScript>();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "enemy_bullet" && !invincible)
        {
            // A hit reloads scene 1, the same scene the main menu loads.
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }
    }
}
