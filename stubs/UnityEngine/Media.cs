// Stand-in for Unity's audio, animation and rendering components: AudioSource plays its clip for the
// clip's length in unscaled time; Animator plays the clips its controller lists, normalizedTime
// growing by deltaTime·speed/length; Camera, Renderer and Material hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        bool playing, paused;
        readonly List<(AudioClip clip, float left)> oneShots = new List<(AudioClip, float)>();

        public bool isPlaying => playing || oneShots.Count > 0;

        /// <summary> Plays the clip from the start, or resumes it after Pause. </summary>
        public void Play()
        {
            if (!paused) time = 0;
            paused = false;
            playing = clip != null;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) oneShots.Add((oneShot, oneShot.length));
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShots.Clear();
        }

        internal void Advance(float dt)
        {
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] = (oneShots[i].clip, oneShots[i].left - dt)).left <= 0) oneShots.RemoveAt(i);
            if (!playing) return;
            time += dt;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0) time %= clip.length;
                else playing = false;
            }
        }

        /// <summary> Names of the clips sounding now, for the host's display. </summary>
        public IEnumerable<string> Sounding => (playing ? new[] { clip.name } : new string[0]).Concat(oneShots.Select(o => o.clip.name));
    }

    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Compares the bare state name only, whereas Unity also accepts the layer-qualified path
        /// such as Base Layer.Idle.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        public float speed = 1;
        public float playbackTime;
        public bool inPlayback { get; private set; }
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state { get; private set; }
        public float normalizedTime { get; private set; }

        AnimationClip Clip => runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == state);

        public void Play(string stateName) => Play(stateName, -1, 0);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = float.IsInfinity(normalizedTime) ? 0 : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            Clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = Clip } };

        /// <summary>
        /// Parameters are only stored and never move the animator to another state, and a trigger
        /// stays true, whereas Unity's state machine reacts to them and resets a consumed trigger.
        /// </summary>
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void StartPlayback() => inPlayback = true;
        public void StopPlayback() => inPlayback = false;

        internal void Advance(float dt)
        {
            if (state == null || !enabled) return;
            float len = Clip?.length ?? 1;
            if (len > 0) normalizedTime += dt * speed / len;
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public string name = "Material";
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Every caller shares this one Material, whereas Unity's material getter gives the
        /// renderer its own copy on first access.
        /// </summary>
        public Material material = new Material();
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault() ?? material; }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        /// <summary> The camera tagged MainCamera on an active object. </summary>
        public static Camera main => Player.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary> The view centre only: the camera position plus z along its forward. </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position + transform.forward * p.z;
    }
}
