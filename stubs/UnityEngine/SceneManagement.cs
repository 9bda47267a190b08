// Stand-in for the Unity engine: scene loading, from builders that the host hands in.
namespace UnityEngine.SceneManagement;

public struct Scene {
    public int buildIndex;
}

public static class SceneManager {
    public static System.Action[] sceneBuilders;
    internal static Scene active;
    internal static int? pending;

    public static Scene GetActiveScene() => active;

    // Loads at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
}
