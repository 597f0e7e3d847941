// Stand-in for the rest of UnityEngine the scripts touch: Animator, audio, particles, NavMeshAgent, Application, Screen, Input, Debug, Resources, inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] public string lastTrigger;
        [NonSerialized] public HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            // A trigger stays set until ResetTrigger, since nothing consumes it here; Unity clears
            // a trigger when a transition uses it.
            triggers.Add(name);
            lastTrigger = name;
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] public AudioClip lastClip;
        /// <summary>
        /// Plays no sound and ignores volumeScale. It only records the clip, where Unity plays it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastClip = clip; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Once played, isPlaying stays true here, while Unity's turns false when the system
        /// finishes.
        /// </summary>
        public void Play() { playing = true; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string openedURL;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.melmenix.dodgeball";
        public static void OpenURL(string url) { openedURL = url; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();

        // The host's key press: GetKeyDown answers true during the next frame only.
        public static void PressKey(KeyCode key) { pending.Add(key); }
        public static bool GetKeyDown(KeyCode key) => current.Contains(key);

        internal static void NextFrame()
        {
            current = pending;
            pending = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message is null ? "Null" : message.ToString());

        // A development build: the host's --development; a release build unless set.
        public static bool isDebugBuild { get; set; }
    }

    public static class Resources
    {
        // A blank asset named by its path.
        public static T Load<T>(string path) where T : Object
        {
            // Every path gives a new blank asset here, where Unity gives null for a path that
            // holds no asset.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = path;
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
