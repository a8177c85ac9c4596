// Stand-in for the Unity engine (see README): the UI, mixer and text types that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;

        // Held within 0..1, as the engine does.
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new();

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
