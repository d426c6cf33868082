// Stand-in for Unity's scene manager: scenes are built by the functions the host registers with
// Player.RegisterScene, and load and unload at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return Player.loaded.Count; }
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Player.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Single);
        }

        public static void UnloadSceneAsync(int sceneBuildIndex)
        {
            Player.UnloadScene(sceneBuildIndex);
        }
    }
}
