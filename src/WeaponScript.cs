/*
 * Spawns projectiles for a weapon. shoot() is limited by cadency: a ranged weapon pushes a bullet
 * along -up, and a melee weapon spawns a short-lived hitbox ahead. shoot(string) has no cooldown
 * and no melee branch, and it tags its bullet "enemy_bullet".
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {

    public GameObject bullet;
    public float bulletSpeed;
    public float cadency;
    public bool meleeWeapon;
    public Sprite toBodySprite;
    public Sprite droppedSprite;

    
    private AudioSource _audio;
    private float lastTimeShot;

	// Use this for initialization
	void Start () {
        _audio = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void shoot()
    {
        // Example: with cadency 0.2, a call at 1.1 after a shot at 1.0 returns without firing.
        if(Time.time - lastTimeShot < cadency)
        {
            return;
        }
        
        if (!meleeWeapon)
        {
            GameObject bulletInstance = Instantiate(bullet, transform.position, Quaternion.identity);
            bulletInstance.GetComponent<Rigidbody2D>().AddForce(-transform.up * bulletSpeed);

        } else
        {
            print(transform.position);
            print(transform.position + new Vector3(0, 5, 0));
            // The hitbox is placed 0.5 units along -up and turned -90 degrees, and meleeShoot
            // makes its BulletScript destroy it after timeLive.
            GameObject bulletInstance = Instantiate(bullet, transform.position + transform.up * -0.5f,
                transform.rotation * Quaternion.Euler (0f,0f,-90f));
            bulletInstance.GetComponent<BulletScript>().meleeShoot = true;
        }
        _audio.Play();

        lastTimeShot = Time.time;
    }

    public void shoot(string newTag)
    {
        if (!meleeWeapon)
        {
            GameObject bulletInstance = Instantiate(bullet, transform.position, Quaternion.identity);
            bulletInstance.GetComponent<Rigidbody2D>().AddForce(-transform.up * bulletSpeed);

            bulletInstance.tag = "enemy_bullet";
        }
        _audio.Play();
    }
}
