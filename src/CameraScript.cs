/*
 * Keeps the camera centred on the player at z = -10. While left Control is held, it stops
 * following and, if within 5 units of the player, moves 5 units toward the mouse cursor.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public GameObject player;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKey(KeyCode.LeftControl))
        {
            if(Vector2.Distance(player.transform.position, transform.position) < 5)
            {
                transform.position += (Vector3)((Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - player.transform.position)).normalized * 5;
            }
            

            return;
        }
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
	}
}
