// Stands in for UnityEngine.SceneManagement: scenes are the layouts registered with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Debug.LogError("LoadSceneAsync: no scene named '" + sceneName + "'.");
                return null;
            }
            var op = new AsyncOperation();
            Engine.QueueLoad(sceneName, op);
            return op;
        }
    }
}
