// Stand-in for the Unity engine's animation, audio, camera and rendering components. Nothing is
// drawn or heard: each keeps what was asked of it (parameters, clips played, positions) for the
// host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute { }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The triggers set and not yet consumed by an animation.</summary>
        [NonSerialized] public readonly HashSet<string> triggers = new HashSet<string>();

        object Get(string name) => parameters.TryGetValue(name, out var v) ? v : null;

        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get(name) is float f ? f : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get(name) is bool b && b || triggers.Contains(name);
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class Animation : Behaviour
    {
        /// <summary>How many times Play was called.</summary>
        [NonSerialized] public int plays;

        public bool Play()
        {
            plays++;
            return true;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>The names of the clips played, in order.</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        public void Play() => played.Add(clip ? clip.name : name);

        public void Stop() { }

        public void PlayOneShot(AudioClip c) => played.Add(c ? c.name : "(none)");
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.scene.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [NonSerialized] public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }
}
