/*
 * Destroys a projectile when it touches an object tagged "walls" or "door_tile", when it leaves
 * the object named "GameLimits", or, for melee shots, after timeLive seconds.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
    public bool meleeShoot;
    public float timeLive;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (meleeShoot)
        {
            Destroy(gameObject, timeLive);
        }
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "walls" || coll.gameObject.tag == "door_tile")
        {
            Destroy(gameObject);
        }
        
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if(coll.gameObject.name == "GameLimits")
        {
            Destroy(gameObject);
        }
    }
}
