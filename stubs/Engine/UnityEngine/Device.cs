// Stand-in for Unity's rendering, animation, audio, physics, camera and Android bridge: they keep what is set on
// them and draw, play and call nothing, as a blank device would. AndroidJavaClass/Object calls only log the call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string prop, Color c) { colors[prop] = c; }
        public Color GetColor(string prop) { return colors.TryGetValue(prop, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled = true;
        public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return mats ?? (mats = new[] { new Material(Shader.Find("Diffuse")) }); } set { mats = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// SetTrigger and Play do nothing in this stub, while Unity sets the trigger parameter or
        /// switches the animator to the named state.
        /// </summary>
        public void SetTrigger(string name) { }
        public void Play(string stateName) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Both Play overloads report true even with no clip, and nothing starts, so isPlaying
        /// stays false. Unity returns false when nothing can be played and reports isPlaying while
        /// a clip runs.
        /// </summary>
        public bool Play() { return true; }
        public bool Play(string name) { return true; }
        public bool isPlaying { get { return false; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause because no time passes here. In Unity a clip
        /// that does not loop stops playing when it ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public bool orthographic;
        public int depth;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
                return null;
            }
        }

        // Screen pixels to world: the screen's centre is the camera's position, a pixel a unit over the screen height.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Rotation, orthographicSize, fieldOfView and the orthographic flag are ignored and z
            // passes through unchanged. Unity projects through the camera and reads z as the
            // distance from it.
            return transform.position + new Vector3((p.x - Screen.width / 2f) * 2f / Screen.height, (p.y - Screen.height / 2f) * 2f / Screen.height, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * Screen.height / 2f + Screen.width / 2f, d.y * Screen.height / 2f + Screen.height / 2f, d.z);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState { public Color textColor = Color.black; }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    // The Android bridge: there is no device here, so each call is only logged.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
