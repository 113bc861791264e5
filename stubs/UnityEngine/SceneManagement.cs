// Stand-in for UnityEngine.SceneManagement: loading a scene destroys every object not kept by
// DontDestroyOnLoad and runs the host's builder for it (Player.Scenes). LoadSceneAsync's progress grows
// over frames to 0.9, then waits for allowSceneActivation; isDone after the switch.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneLoadOperation : AsyncOperation
    {
        internal string scene;

        /// <summary> One frame of loading; true when the scene should switch now. </summary>
        internal bool Advance()
        {
            if (progress >= 0.9f) return allowSceneActivation;
            progress = Math.Min(0.9f, progress + 0.3f);
            return false;
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new SceneLoadOperation { scene = sceneName };
            Player.loads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Player.ActiveScene };
    }
}
