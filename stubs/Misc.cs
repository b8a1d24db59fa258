// Stand-in for the rest of the Unity engine that the scripts call: time, the immediate-mode GUI
// (nothing is drawn; the host clicks buttons by label), PlayerPrefs, Animator parameters, sound,
// sprites, UI text and the namespaces the files only name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, where Unity reports the real screen size.
        /// </summary>
        public static int width
        {
            get { return 800; }
        }

        public static int height
        {
            get { return 600; }
        }
    }

    public static class GUI
    {
        internal static string click;
        internal static List<string> drawn = new List<string>();
        static List<string> drawing = new List<string>();

        internal static void Begin()
        {
            drawing = new List<string>();
        }

        internal static void End()
        {
            drawn = drawing;
            click = null;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // Returns the position it was given, where Unity returns the one the user scrolled to.
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        // True once for the label that the host clicked.
        public static bool Button(Rect position, string text)
        {
            drawing.Add(text);
            if (click != text)
            {
                return false;
            }
            click = null;
            return true;
        }
    }

    /// <summary>
    /// Ints only, held in memory, so nothing survives the process, unlike Unity, which saves them
    /// to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal string state;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && value is bool b && b;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // The trigger stays set, where Unity clears it once a transition uses it.
            parameters[name] = true;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Component
    {
        internal int plays;

        public void Play()
        {
            plays++;
        }
    }

    public class SpriteRenderer : Component
    {
        public string sortingLayerName = "Default";
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

// Named by the scripts in `using` only; the ad service, scene loading and cross-platform input
// are not called.
namespace UnityEngine.Advertisements
{
    internal static class Unused
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Unused
    {
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    internal static class Unused
    {
    }
}

namespace ExitGames.Client.Photon
{
    internal static class Unused
    {
    }
}
