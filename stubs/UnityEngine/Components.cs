// Stand-in for Unity's Animator, Renderer, SpriteRenderer, TrailRenderer and AudioSource components.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        [SerializeField] List<(string state, float length, string method, object arg)> ends = new List<(string, float, string, object)>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        int plays;
        bool pending;
        public string CurrentState { get; private set; }

        public void SetStateEnd(string state, float length, string method, object arg)
        {
            ends.RemoveAll(e => e.state == state);
            ends.Add((state, length, method, arg));
        }
        /// <summary>
        /// Any name is stored; Unity warns when the controller has no parameter of that name.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        // Like Unity, playing the state already running does not restart it.
        public void Play(string stateName)
        {
            if (stateName != CurrentState || !pending) Play(stateName, 0, 0);
        }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            int play = ++plays;
            int i = ends.FindIndex(e => e.state == stateName);
            pending = i >= 0;
            if (!pending) return;
            var (_, length, method, arg) = ends[i];
            float t = length * normalizedTime;
            Engine.AddWait(() =>
            {
                if (play != plays || destroyed) return true;
                if (!isActiveAndEnabled || (t += Time.deltaTime * speed) < length) return false;
                pending = false;
                SendMessage(method, arg);
                return true;
            });
        }
    }

    public class Renderer : Component
    {
        static readonly List<string> layers = new List<string> { "Default" };
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// The ID here is the name's position in a shared list that grows on demand; Unity's
        /// sorting layer IDs are fixed unique IDs, not order positions.
        /// </summary>
        public int sortingLayerID
        {
            get
            {
                if (!layers.Contains(sortingLayerName)) layers.Add(sortingLayerName);
                return layers.IndexOf(sortingLayerName);
            }
            set
            {
                while (layers.Count <= value) layers.Add("Layer" + layers.Count);
                sortingLayerName = layers[value];
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here; Unity removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying => playing && isActiveAndEnabled;
        // No speaker here: the music starting or stopping is logged.
        public void Play() => Set(isActiveAndEnabled);
        public void Stop() => Set(false);
        void Set(bool on)
        {
            if (on != isPlaying) Debug.Log($"AudioSource {name}: " + (on ? "play" : "stop"));
            playing = on;
        }
    }
}
