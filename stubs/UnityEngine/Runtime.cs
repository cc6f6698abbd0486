// Stand-in for the game engine's runtime services and asset components (Time, Input, Gyroscope,
// KeyCode, Application, PlayerPrefs, Debug, WaitForSeconds, Coroutine, AsyncOperation, the
// inspector attributes, Animator, Animation, AudioSource, AudioClip, Material, Texture, Skybox,
// ParticleSystem, CanvasGroup, Rigidbody). Only the members the scripts and the host call; the
// host sets the input and reads what played.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Computed from the frame count rather than measured time, as in Unity.
        /// </summary>
        public static float time { get { return frameCount * Host.FrameTime; } }
        /// <summary>
        /// Returns Host.FrameTime on every frame, whereas Unity gives the measured interval since
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public enum KeyCode
    {
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        K = 107,
        O = 111
    }

    public class Gyroscope
    {
        public bool enabled;
        /// <summary>The phone's attitude; the host sets it as the player turns the phone.</summary>
        public Quaternion attitude = Quaternion.identity;
    }

    /// <summary>Keys and mouse button 0 ("Fire1") as the host holds them, read per frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> before = new HashSet<KeyCode>();
        private static bool mouse;
        private static bool mouseNow;
        private static bool mouseBefore;

        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void SetMouse(bool down)
        {
            mouse = down;
        }

        internal static void Reset()
        {
            held.Clear();
            now.Clear();
            before.Clear();
            mouse = mouseNow = mouseBefore = false;
            gyro = new Gyroscope();
        }

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            mouseBefore = mouseNow;
            mouseNow = mouse;
        }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseNow; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseNow && !mouseBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseNow && mouseBefore; }

        public static bool GetButtonDown(string buttonName)
        {
            // Any name but "Fire1" gives false here, where Unity throws for a button that is not
            // set up. Fire1 also follows only the mouse, not the key Unity also binds to it.
            return buttonName == "Fire1" && GetMouseButtonDown(0);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    /// <summary>Saved settings, kept for the life of the process.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory, unlike Unity, which writes the values to disk.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>
    /// Keeps the parameters the scripts set. The host attaches a clip's animation event to a
    /// parameter: setting that trigger, or turning that bool on, calls the event's method on this
    /// object after the clip's length.
    /// </summary>
    public class Animator : MonoBehaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        private readonly Dictionary<string, KeyValuePair<string, float>> events = new Dictionary<string, KeyValuePair<string, float>>();
        private readonly List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();

        public void AddEvent(string parameter, string method, float clipLength)
        {
            events[parameter] = new KeyValuePair<string, float>(method, clipLength);
        }

        public void SetBool(string name, bool value)
        {
            bool old;
            bools.TryGetValue(name, out old);
            bools[name] = value;
            if (value && !old)
            {
                Play(name);
            }
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Play(name);
        }

        private void Play(string parameter)
        {
            KeyValuePair<string, float> e;
            if (events.TryGetValue(parameter, out e))
            {
                pending.Add(new KeyValuePair<string, float>(e.Key, Time.time + e.Value));
            }
        }

        private void Update()
        {
            foreach (KeyValuePair<string, float> e in pending.ToArray())
            {
                if (e.Value <= Time.time + 1e-4f)
                {
                    pending.Remove(e);
                    gameObject.SendMessage(e.Key);
                }
            }
        }
    }

    public class Animation : Behaviour
    {
        public string playing;

        public bool Play(string animation)
        {
            // Only records the name and returns true, whereas Unity returns false when there is no
            // clip of that name.
            playing = animation;
            return true;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays nothing; it records what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emits nothing, unlike Unity's particle system.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionY = 4
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }
}
