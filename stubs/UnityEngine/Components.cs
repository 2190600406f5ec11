// Stand-in for the Unity engine (UnityEngine): the built-in components that the game's scripts use.
// There is no renderer, physics engine or sound: colliders are boxes that the frame checks for
// overlap, clips are names, and what plays is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>Of two colliders that meet, one needs a Rigidbody for OnTriggerEnter to run.</summary>
    public class Rigidbody : Component
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object c in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)c).enabled && ((Camera)c).tag == "MainCamera") return (Camera)c;
                return null;
            }
        }
    }

    public class AnimationState
    {
        /// <summary>Every clip lasts one second: this grows by deltaTime while it plays.</summary>
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        [NonSerialized] AnimationState _playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!_states.TryGetValue(name, out state)) _states[name] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>Restarts that clip and stops the others.</summary>
        public bool Play(string animation)
        {
            _playing = this[animation];
            _playing.normalizedTime = 0;
            return true;
        }

        internal void Advance(float deltaTime)
        {
            if (_playing != null && enabled) _playing.normalizedTime += deltaTime;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] bool _playing;

        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            _playing = true;
            Debug.Log("[audio] play " + clip);
        }

        public void PlayOneShot(AudioClip clip) { Debug.Log("[audio] " + clip); }
    }
}
