// Stand-in for Unity's scene loading, not Unity. The other scenes are not part of this project: loading
// one prints its name, and a Single load empties the current scene at the frame's end.
namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public static class SceneManager
{
    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
        Debug.Log("Loading scene " + sceneName);
        Engine.unloading |= mode == LoadSceneMode.Single;
    }
}
