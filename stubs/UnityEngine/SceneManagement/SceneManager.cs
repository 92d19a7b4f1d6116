// Stand-in for UnityEngine.SceneManagement: scenes are art and none is built here; loading one replaces
// the loaded scene by an empty one of that name (a Single load destroys the objects not kept by
// DontDestroyOnLoad) at the next frame, and the operation is then done.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode)
        {
            loadSceneMode = mode;
        }
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public class SceneManager
    {
        private static Scene _active = new Scene("");

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoopRunner.AddDelayed(Time.time, () =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    GameObject.UnloadScene();
                    Time.LevelLoaded();
                    _active = new Scene(sceneName);
                }
                op.Complete();
            });
            return op;
        }
    }
}
