// Stand-in for the Unity engine (plain own code, not Unity's): sprites, the animator's parameters and clip events, audio and the camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// Keeps bools and triggers. The host gives it clip events: an event fires once, a given time after its
    /// bool turns true or its trigger is set, in scaled time, and not if the bool turns false first.
    /// </summary>
    public class Animator : Behaviour
    {
        sealed class ClipEvent
        {
            internal string parameter, method, after, before;
            internal float time;
        }

        List<ClipEvent> _clips = new List<ClipEvent>();
        Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        HashSet<string> _triggers = new HashSet<string>();
        List<(ClipEvent clip, double at)> _pending = new List<(ClipEvent, double)>();

        /// <summary>The host's clip event; after/before: only once that trigger is set, or only until then.</summary>
        internal void AddEvent(string parameter, string method, float time = 0.5f, string after = null, string before = null) =>
            _clips.Add(new ClipEvent { parameter = parameter, method = method, time = time, after = after, before = before });

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            _bools[name] = value;
            if (value && !was) Play(name);
            if (!value) _pending.RemoveAll(p => p.clip.parameter == name);
        }

        /// <summary>Set again while its clip runs, a trigger does not restart it.</summary>
        public void SetTrigger(string name)
        {
            bool running = _pending.Exists(p => p.clip.parameter == name);
            _triggers.Add(name);
            if (!running) Play(name);
        }

        void Play(string parameter)
        {
            foreach (var clip in _clips)
                if (clip.parameter == parameter && (clip.after == null || _triggers.Contains(clip.after))
                    && (clip.before == null || !_triggers.Contains(clip.before)))
                    _pending.Add((clip, Engine.time + clip.time));
        }

        internal void Tick()
        {
            if (!isActiveAndEnabled) return;
            foreach (var p in _pending.ToArray())
                if (Engine.time >= p.at && _pending.Remove(p)) Engine.Message(gameObject, p.clip.method);
        }

        internal void Rewind()
        {
            _bools.Clear();
            _triggers.Clear();
            _pending.Clear();
        }

        /// <summary>The bools that are true and the triggers that were set, for the host's show.</summary>
        internal string State => string.Join(" ", _bools.Where(b => b.Value).Select(b => b.Key).Concat(_triggers));

        protected internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy._bools = new Dictionary<string, bool>();
            copy._triggers = new HashSet<string>();
            copy._pending = new List<(ClipEvent, double)>();
            return copy;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Every one-shot sound with its volume, for the host to read back.</summary>
        internal static readonly List<(AudioClip clip, float volume)> Played = new List<(AudioClip, float)>();

        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => Played.Add((clip, volume));
    }

    /// <summary>An orthographic camera on a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 1920, ScreenHeight = 1080;
        public float orthographicSize = 9;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = ScreenHeight / (2 * orthographicSize);
            return transform.position + new Vector3((position.x - ScreenWidth / 2) / pixelsPerUnit, (position.y - ScreenHeight / 2) / pixelsPerUnit);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
