using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void launchGame()
    {
        // Scene index 1 is the level; the player's death reload uses the same index.
        SceneManager.LoadScene(1);
    }
}
