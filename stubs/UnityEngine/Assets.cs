// Stand-in for the game engine's assets and the components that show or play them
// (UnityEngine 3.x): textures, materials, shaders, fonts, sound, animation clips, renderers,
// particle emitters, lens flares, rigidbodies, GUI textures and texts. Nothing is rendered
// or heard: they keep the state the scripts set and read, and animation clips end on time with
// their event, which is how the range's targets drop and rise (a clip with keys also moves them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }
    public enum PlayMode { StopSameLayer = 0 }

    public enum TextureFormat { PVRTC_RGB4 = 32 }

    public class Texture : Object
    {
        public int width = 64, height = 64;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        Color[] Pixels { get { return pixels ?? (pixels = Enumerable.Repeat(Color.white, width * height).ToArray()); } }
        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return Pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c;
        }
        internal override Object CloneAsset()
        {
            Texture2D t = (Texture2D)base.CloneAsset();
            t.pixels = pixels == null ? null : (Color[])pixels.Clone();
            return t;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; foreach (var kv in source.textures) textures[kv.Key] = kv.Value; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string prop, Texture t) { textures[prop] = t; }
        public Texture GetTexture(string prop) { return textures.TryGetValue(prop, out Texture t) ? t : null; }
        // nothing is drawn and nothing reads a texture's placement back, so it is not kept
        public void SetTextureOffset(string prop, Vector2 v) { }
        public void SetTextureScale(string prop, Vector2 v) { }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Font : Object
    {
        public int size = 16;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        float playUntil = -1f;
        bool paused;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get { return !paused && playUntil >= 0 && (loop || Time.realtimeSinceStartup < playUntil); } }
        public void Play()
        {
            paused = false;
            playUntil = Time.realtimeSinceStartup + (clip ? clip.length : 0f);
        }
        public void Stop() { playUntil = -1f; paused = false; }
        public void Pause() { if (isPlaying) paused = true; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        /// <summary>The message sent to the object when the clip reaches its end (an animation event).</summary>
        public string endEvent;
        /// <summary>Local positions and Euler angles the clip moves its object through, evenly spaced
        /// over its length (null: the clip moves nothing).</summary>
        public Vector3[] positionKeys, eulerKeys;

        internal void Sample(Transform t, float time)
        {
            float f = length > 0f ? Mathf.Clamp01(time / length) : 1f;
            if (positionKeys != null && positionKeys.Length > 0) t.localPosition = Key(positionKeys, f);
            if (eulerKeys != null && eulerKeys.Length > 0) t.localEulerAngles = Key(eulerKeys, f);
        }
        static Vector3 Key(Vector3[] keys, float f)
        {
            float k = f * (keys.Length - 1);
            int i = Math.Min((int)k, keys.Length - 1);
            return i + 1 < keys.Length ? Vector3.Lerp(keys[i], keys[i + 1], k - i) : keys[i];
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time;
        public bool enabled;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        public void AddClip(AnimationClip c, string name)
        {
            states.RemoveAll(s => s.name == name);
            states.Add(new AnimationState { name = name, clip = c, wrapMode = c.wrapMode });
            if (clip == null) clip = c;
        }
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }

        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in states) o.enabled = false;
            s.enabled = true;
            s.time = 0f;
            Engine.animations.Add(this);
            return true;
        }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }

        // advances the playing clip; at its end it sends the clip's event and stops, or loops
        internal void Tick(float dt)
        {
            foreach (AnimationState s in states.Where(x => x.enabled).ToList())
            {
                s.time += dt * s.speed;
                if (s.time < s.clip.length) { s.clip.Sample(transform, s.time); continue; }
                if (s.wrapMode == WrapMode.Loop) { s.time -= s.clip.length; s.clip.Sample(transform, s.time); continue; }
                s.clip.Sample(transform, s.clip.length);
                s.enabled = false;
                if (!string.IsNullOrEmpty(s.clip.endEvent)) gameObject.SendMessage(s.clip.endEvent, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled = true;
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Material material
        {
            get
            {
                if (mats.Length == 0) mats = new[] { new Material() };
                return mats[0];
            }
            set { if (mats.Length == 0) mats = new[] { value }; else mats[0] = value; }
        }
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
        // the engine's physics step, as far as the stand-in goes: each body moves by its velocity
        // (no gravity, drag or contacts)
        internal static void Simulate(float dt)
        {
            foreach (GameObject g in Engine.objects.Where(o => o.activeInHierarchy).ToList())
            {
                Rigidbody b = g.rigidbody;
                if (b && !b.isKinematic) g.transform.position += b.velocity * dt;
            }
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;
        // the screen rect as the engine draws it: the object's scale is a size in viewport units
        // centred on its viewport position, and the pixel inset is added to that
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect((p.x - s.x / 2) * Screen.width + pixelInset.x, (p.y - s.y / 2) * Screen.height + pixelInset.y,
                s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
    }
}
