// Stand-in for Unity's engine services and built-in components: time, log, input, screen, camera, rendering, audio, animation, webcam, IMGUI and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context argument is ignored here; Unity uses it to point at that object in the
        /// editor's console.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        private static void Write(string prefix, object message)
        {
            string line = prefix + message;
            Host.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum KeyCode
    {
        None,
        A,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Touch(TouchPhase phase, Vector2 position)
        {
            this.phase = phase;
            this.position = position;
        }

        public TouchPhase phase { get; private set; }
        public Vector2 position { get; private set; }
    }

    /// <summary>
    /// The device's input. The host's calls set what the next frame sees.
    /// </summary>
    public static class Input
    {
        private static Touch[] m_Touches = new Touch[0], m_NextTouches = new Touch[0];
        private static KeyCode m_Key, m_NextKey;
        private static bool m_Button, m_ButtonDown, m_NextDown, m_NextUp;
        private static Vector3 m_NextMouse;
        private static GameObject m_MouseTarget;

        public static int touchCount { get { return m_Touches.Length; } }
        public static Touch[] touches { get { return m_Touches; } }
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return key == m_Key; }
        /// <summary>
        /// Only button 0 is tracked in this stub, so other buttons always read false; Unity reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && m_Button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && m_ButtonDown; }

        public static void SetTouches(params Touch[] touches) { m_NextTouches = touches; }
        public static void PressKey(KeyCode key) { m_NextKey = key; }

        /// <summary>
        /// The mouse moves to position; a press or release on target sends it OnMouseDown or OnMouseUp.
        /// </summary>
        public static void SetMouse(Vector3 position, bool down, bool up, GameObject target)
        {
            m_NextMouse = position;
            m_NextDown = down;
            m_NextUp = up;
            m_MouseTarget = target;
        }

        internal static void BeginFrame()
        {
            m_Touches = m_NextTouches;
            m_Key = m_NextKey;
            mousePosition = m_NextMouse;
            m_ButtonDown = m_NextDown;
            m_Button = (m_Button || m_NextDown) && !m_NextUp;
            GUILayout.m_Clicked = GUILayout.m_NextClicked;
            // The message goes only to the object the host named; Unity finds the object under the
            // mouse by raycasting against colliders.
            if (m_MouseTarget && (m_NextDown || m_NextUp))
            {
                m_MouseTarget.SendMessage(m_NextDown ? "OnMouseDown" : "OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
            m_NextTouches = new Touch[0];
            m_NextKey = KeyCode.None;
            m_NextDown = m_NextUp = false;
            m_MouseTarget = null;
            GUILayout.m_NextClicked = null;
        }

        internal static void Clear()
        {
            m_NextMouse = Vector3.zero;
            m_NextDown = m_NextUp = m_Button = false;
            m_MouseTarget = null;
            m_NextTouches = new Touch[0];
            m_NextKey = KeyCode.None;
            BeginFrame();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable here, with fixed defaults; in Unity they are read-only and
        /// come from the real screen.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// The platform the player runs on: an Android phone unless the host says otherwise.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>
        /// The app's own folder on the device; the host may point it elsewhere.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ar-app");

        public static void OpenURL(string url)
        {
            // This stub only logs the address; Unity hands it to the device to open.
            Debug.Log("OpenURL: " + url);
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> m_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

        /// <summary>
        /// Unity's built-in layers keep their numbers; a project layer gets the next free one.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added as a new layer here; Unity returns -1 for a layer that is
            // not defined.
            if (!m_Layers.Contains(layerName))
            {
                m_Layers.Add(layerName);
            }
            return m_Layers.IndexOf(layerName);
        }
    }

    /// <summary>
    /// Immediate-mode GUI: records what is drawn; a button is pressed in the frame after the host clicks its text.
    /// </summary>
    public static class GUILayout
    {
        public static readonly List<string> Drawn = new List<string>();
        internal static string m_Clicked, m_NextClicked;

        public static void Click(string text) { m_NextClicked = text; }
        public static void Label(string text) { Drawn.Add("Label: " + text); }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        public static bool Button(string text)
        {
            Drawn.Add("Button: " + text);
            return text == m_Clicked;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        /// <summary>
        /// This stub returns the first Camera found; Unity's main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        /// <summary>
        /// Both getters here return the shared materials; in Unity, materials and material make
        /// copies owned by this renderer.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value; } }
        public Material sharedMaterial { get { return m_Materials.FirstOrDefault(); } set { m_Materials = new[] { value }; } }
        public Material material { get { return sharedMaterial; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; private set; }
        public bool isFrontFacing { get; private set; }
    }

    /// <summary>
    /// A device camera: until it plays it reports a 16x16 placeholder size, then the requested one.
    /// </summary>
    public sealed class WebCamTexture : Texture
    {
        private readonly int m_RequestedWidth, m_RequestedHeight;

        /// <summary>
        /// The device's cameras, as the host has them.
        /// </summary>
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            name = deviceName;
            m_RequestedWidth = requestedWidth;
            m_RequestedHeight = requestedHeight;
        }

        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get { return 0; } }
        /// <summary>
        /// Once playing, the stub reports exactly the requested size; a real device may give a
        /// different resolution, and requestedFPS is ignored.
        /// </summary>
        public override int width { get { return isPlaying ? m_RequestedWidth : 16; } }
        public override int height { get { return isPlaying ? m_RequestedHeight : 16; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays while enabled; time moves on with the frames. A source set to play on awake starts whenever it becomes enabled.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private float m_Start, m_Offset;

        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public float time
        {
            get { return m_Offset + (isPlaying ? Time.time - m_Start : 0); }
            set { m_Offset = value; m_Start = Time.time; }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            time = isPlaying ? 0 : m_Offset;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag here; Unity would start the default clip.
        /// </summary>
        public void Play() { isPlaying = enabled; }
        public void Stop() { isPlaying = false; }
        public void Rewind() { }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds, m_Until;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The Java bridge. There is no Java here: each call is logged with its class, method and arguments.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        protected string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Debug.Log(string.Format("{0} new {1}({2})", GetType().Name, className, string.Join(", ", args)));
        }

        private AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(string.Format("AndroidJavaObject {0}.{1}({2})", m_ClassName, methodName, string.Join(", ", args)));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Debug.Log(string.Format("AndroidJavaObject {0}.GetStatic({1})", m_ClassName, fieldName));
            return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
        }

        public void Dispose()
        {
            Debug.Log(string.Format("AndroidJavaObject {0}.Dispose()", m_ClassName));
        }

        public override string ToString()
        {
            return m_ClassName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, new object[0])
        {
        }
    }
}
