// Stand-ins, not the real code, for Unity's UI Text, its SceneManager, the Standard Assets'
// CrossPlatformInputManager and the Unity Ads service: the members the scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // The host registers the code that builds each scene.
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        // Takes place at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButton(string name) => held.Contains(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButtonDown(string name) => held.Add(name);
        public static void SetButtonUp(string name) => held.Remove(name);
    }
}

namespace UnityEngine.Advertisements
{
    // No advert network here: showing one only counts it.
    public static class Advertisement
    {
        public static int shownCount;

        public static void Show() => shownCount++;
    }
}
