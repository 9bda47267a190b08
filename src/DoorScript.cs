/*
 * Moves the door one unit along x on each OpenCloseDoor call, right when open and left when
 * closed, then flips open, so successive calls alternate between two positions.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {
    public bool open;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OpenCloseDoor()
    {
        Vector2 moveTo;

        if (open)
        {
            moveTo = new Vector2(transform.position.x+1, transform.position.y);
        } else {
            moveTo = new Vector2(transform.position.x-1, transform.position.y);
        }
        

        transform.position = moveTo;
        open = !open;

    }

}
