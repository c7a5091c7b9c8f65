// Stand-ins for the Unity packages the scripts use (not their makers' code): uGUI's Image, the scene
// manager, URP's Light2D, Cinemachine's virtual camera and TextMeshPro's dropdown, text and input
// validator. They hold values; nothing is rendered.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single, Additive
    }

    /// <summary>
    /// Scenes are not stored: a load clears the scene, and whoever listens to sceneLoaded builds
    /// the new one.
    /// </summary>
    public static class SceneManager
    {
        static Scene active;
        static int? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// At the end of the frame every root object not kept with DontDestroyOnLoad is removed.
        /// </summary>
        public static void LoadScene(int _sceneBuildIndex)
        {
            pending = _sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void FinishLoad()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.keptOnLoad)
                {
                    Engine.Remove(go);
                }
            }
            active = new Scene { buildIndex = pending.Value };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene();
            pending = null;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float intensity = 1;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;

        /// <summary>
        /// The camera's pipeline stages are kept as components of the camera's own object.
        /// </summary>
        public T GetCinemachineComponent<T>()
        {
            return GetComponent<T>();
        }
    }

    public class CinemachineFramingTransposer : MonoBehaviour
    {
        public float m_ScreenY = 0.5f;
    }
}

namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        /// <summary>
        /// Returns the character taken, or (char)0 to refuse it.
        /// </summary>
        public abstract char Validate(ref string _text, ref int _pos, char _ch);
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
