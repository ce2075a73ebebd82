// Stand-in for Unity's UnityEngine.SceneManagement: LoadSceneAsync loads a scene the host registered with Engine; the
// progress rises to 0.9 over 0.3 s, then the scene is loaded at the end of a frame and the operation is done.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal const double LoadSeconds = 0.3;
        internal int m_scene;
        internal double m_start;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        /// <summary>Called at the end of each frame; true when the scene is due to load now.</summary>
        internal bool Advance()
        {
            // The scene loads a frame after progress reached 0.9, so that 0.9 can be seen.
            if (progress < 0.9f)
            {
                progress = (float)Math.Min(0.9, 0.9 * (Engine.s_unscaledTime - m_start) / LoadSeconds);
                return false;
            }
            progress = 1f;
            isDone = true;
            Engine.s_loading = null;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.s_loading = new AsyncOperation { m_scene = sceneBuildIndex, m_start = Engine.s_unscaledTime };
    }
}
