using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public bool died;
    public Texture2D cursor;

	// Use this for initialization
	void Start () {
        // Hotspot at (0,0) means the cursor clicks at the texture's top-left corner.
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
