// Stand-in for the game engine (not the real engine): the device (screen, input, platform, saved
// prefs, the Android activity) and the plain components (audio, animator, textures, camera, canvas).
// What the device would do, the host sets: the screen size, the touches, the platform.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
    }

    /// <summary>Saved ints, in memory for as long as the process runs.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The host sets the touches, the mouse and the keys pressed this frame.</summary>
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static bool mouse_held;
        static bool mouse_held_before;
        static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }
        /// <summary>Throws past touchCount, as on a device.</summary>
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return button == 0 && mouse_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse_held && !mouse_held_before; }
        public static bool GetKeyDown(KeyCode key) { return keys_down.Contains(key); }

        public static void SetTouches(params Touch[] now) { touches = now; }
        public static void SetMouse(bool held, Vector3 position)
        {
            mouse_held = held;
            mousePosition = position;
        }
        /// <summary>Down for the next frame only.</summary>
        public static void PressKey(KeyCode key) { keys_down.Add(key); }

        internal static void EndFrame()
        {
            keys_down.Clear();
            mouse_held_before = mouse_held;
        }
        internal static void Reset()
        {
            touches = new Touch[0];
            SetMouse(false, Vector3.zero);
            EndFrame();
        }
    }

    /// <summary>A blank clip: a name and nothing to hear.</summary>
    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Keeps every clip it was told to play, as a listener at the speaker would hear them.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public List<AudioClip> played_clips { get; private set; } = new List<AudioClip>();
        public void Play()
        {
            isPlaying = true;
            played_clips.Add(clip);
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { played_clips.Add(clip); }
    }

    /// <summary>Remembers its bools and the state it was told to play.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    /// <summary>Real pixels, row by row from the bottom.</summary>
    public sealed class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }
        /// <summary>The whole texture; any other length throws.</summary>
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("SetPixels needs " + pixels.Length + " colours, got " + colors.Length);
            }
            pixels = (Color[])colors.Clone();
        }
        public void Apply() { }
    }

    /// <summary>A blank sprite over a texture.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first active camera; null when the scene has none.</summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public sealed class Canvas : Behaviour { }

    /// <summary>
    /// The Android bridge: UnityPlayer.currentActivity is a stand-in activity that keeps each call
    /// (method name and arguments) for the host to read; Call&lt;T&gt; answers default.
    /// </summary>
    public class AndroidJavaObject
    {
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { calls.Add(new KeyValuePair<string, object[]>(methodName, args)); }
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string class_name;
        public AndroidJavaClass(string className) { class_name = className; }
        public T GetStatic<T>(string fieldName)
        {
            if (class_name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)activity;
            }
            throw new InvalidOperationException("no static " + fieldName + " on " + class_name);
        }
        internal static void Reset() { activity.calls.Clear(); }
    }
}
