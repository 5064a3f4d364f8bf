// Stand-in for UnityEngine's cameras, animation, audio, rendering assets, particles, WWW and
// Social. Nothing is drawn or heard: each keeps what is set on it and what it was asked to play,
// and the camera builds its rays from its pose as a perspective camera does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ViewportPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((p.x - 0.5f) * 2 * tan * aspect, (p.y - 0.5f) * 2 * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Remembers the state played and the parameters set.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string currentState { get; private set; }
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal override void OnCloned() => parameters = new Dictionary<string, object>(parameters);
        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer) => currentState = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState };
    }

    public class AudioClip : Object { }

    /// <summary>Remembers the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public List<AudioClip> played { get; private set; } = new List<AudioClip>();
        internal override void OnCloned() => played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once the
        /// clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => played.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => played.Add(c);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(string name) { this.name = name; }
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : color;
        public void SetColor(string property, Color c) => colors[property] = c;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This is a plain field here, unlike Unity, whose material getter makes and assigns a copy
        /// of the shared material the first time it is read.
        /// </summary>
        public Material material;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public int clears;
        public void Clear() => clears++;
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        Color startColor = Color.white;
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value.color;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
        }
    }

    /// <summary>No network here: a request finishes at once with nothing downloaded.</summary>
    public class WWW
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        public bool isDone => true;
        /// <summary>
        /// The texture is left unchanged here, unlike Unity, which loads the downloaded image into
        /// it and resizes it to fit.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) { }
    }
}
