// Stand-in for the engine's rendering, texture, camera-feed, audio and animation components (Renderer,
// SpriteRenderer, Material, Texture2D, WebCamTexture, AudioSource, AudioMixer, Animator, ParticleSystem...):
// a plain stand-in that keeps the state the game sets and reads. Nothing is drawn or heard; images are
// encoded/decoded through StbImageWriteSharp / StbImageSharp.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // ---------------------------------------------------------------- rendering

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Texture mainTexture;
        public Vector2 mainTextureOffset = new Vector2(0f, 0f);
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        public Material() { name = "Material"; }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        /// <summary>The "_Color" property; white until set.</summary>
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
        /// <summary>
        /// Only properties that were given a value through SetColor or SetFloat count here, unlike
        /// the engine, which answers from the properties the shader declares, whether they were set
        /// or not.
        /// </summary>
        public bool HasProperty(string propertyName) => colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName);
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var f) ? f : 0f;
    }

    public class Renderer : Component
    {
        private Material shared = new Material { name = "Default-Material" };
        private bool instanced;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => shared;
            set { shared = value; instanced = false; }
        }

        /// <summary>Like the engine: the first read makes this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }

        /// <summary>
        /// The engine's isVisible means some camera renders the object. Here it only means enabled
        /// and active in the hierarchy, and no camera is involved.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored and no pivot is kept, unlike the engine's Sprite, which
        /// stores it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "Sprite" };
        }
    }

    // ---------------------------------------------------------------- textures

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Pixels are kept bottom row first, like the engine's.</summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private int w, h;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D size must be positive");
            w = width; h = height;
            pixels = new Color32[w * h];
            name = string.Empty;
        }

        public override int width { get => w; set => throw new InvalidOperationException("Texture2D width cannot be set; use LoadImage"); }
        public override int height { get => h; set => throw new InvalidOperationException("Texture2D height cannot be set; use LoadImage"); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < w * h)
                throw new ArgumentException("Texture2D.SetPixels32: array size must be at least width*height (" + (w * h) + ")");
            Array.Copy(colors, pixels, w * h);
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public Color32 GetPixel32(int x, int y)
        {
            x = x < 0 ? 0 : x >= w ? w - 1 : x;
            y = y < 0 ? 0 : y >= h ? h - 1 : y;
            return pixels[y * w + x];
        }

        /// <summary>Nothing to upload here: the pixels are already the texture's.</summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        public byte[] EncodeToJPG() => EncodeToJPG(75);

        public byte[] EncodeToJPG(int quality)
        {
            if (quality < 1) quality = 1;
            if (quality > 100) quality = 100;
            var rgba = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w;   // image files store the top row first
                for (int x = 0; x < w; x++)
                {
                    var c = pixels[src + x];
                    int o = (y * w + x) * 4;
                    rgba[o] = c.r; rgba[o + 1] = c.g; rgba[o + 2] = c.b; rgba[o + 3] = c.a;
                }
            }
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
            return ms.ToArray();
        }

        /// <summary>Decodes a PNG/JPG and resizes the texture to the image. False (texture unchanged) when the data is not an image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null || img.Width <= 0 || img.Height <= 0) return false;
            w = img.Width; h = img.Height;
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int dst = (h - 1 - y) * w;
                for (int x = 0; x < w; x++)
                {
                    int o = (y * w + x) * 4;
                    pixels[dst + x] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]);
                }
            }
            return true;
        }
    }

    // ---------------------------------------------------------------- camera feed

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing) { this.name = name; this.isFrontFacing = isFrontFacing; }
        public string name { get; }
        public bool isFrontFacing { get; }
    }

    /// <summary>A plain camera: one front-facing device producing a generated 640x480 frame that changes every frame.</summary>
    public class WebCamTexture : Texture
    {
        public const int FrameWidth = 640, FrameHeight = 480;

        /// <summary>
        /// This is always one fixed device, whatever the machine has, and a new array is built on
        /// each read. The engine lists the machine's real cameras.
        /// </summary>
        public static WebCamDevice[] devices => new[] { new WebCamDevice("Front Camera", true) };

        public WebCamTexture() : this(devices[0].name) { }
        public WebCamTexture(string deviceName) { this.deviceName = deviceName; name = deviceName; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName)
        {
            this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight;
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;
        /// <summary>
        /// The size is always 640x480 and assignments are dropped, so requestedWidth and
        /// requestedHeight change nothing. In the engine the size follows the frames the device
        /// actually delivers.
        /// </summary>
        public override int width { get => FrameWidth; set { } }
        public override int height { get => FrameHeight; set { } }
        /// <summary>
        /// This is true on every frame while playing. In the engine it is true only on frames where
        /// the camera delivered a new image.
        /// </summary>
        public bool didUpdateThisFrame => isPlaying;

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;

        /// <summary>Fills the frame (bottom row first): a colour gradient moving with Time.frameCount.</summary>
        public Color32[] GetPixels32(Color32[] colors = null)
        {
            int n = FrameWidth * FrameHeight;
            if (colors == null) colors = new Color32[n];
            if (colors.Length < n) throw new ArgumentException("WebCamTexture.GetPixels32: array size must be at least width*height (" + n + ")");
            int f = Time.frameCount;
            for (int y = 0; y < FrameHeight; y++)
                for (int x = 0; x < FrameWidth; x++)
                    colors[y * FrameWidth + x] = new Color32((byte)((x + f) & 255), (byte)((y + 2 * f) & 255), (byte)(((x ^ y) + f) & 255), 255);
            return colors;
        }

        public Color32[] GetPixels32() => GetPixels32(null);
    }

    // ---------------------------------------------------------------- audio

    public class AudioClip : Object
    {
        /// <summary>Length in seconds; blank clips have none, a host may set it.</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Playback state is not serialized: a clone starts silent (and plays on enable when playOnAwake).
        [NonSerialized] private float startTime;      // Time.time at which the clip (re)starts from its beginning
        [NonSerialized] private float pausedAt = -1f; // seconds into the clip when paused, -1 when not paused
        [NonSerialized] private bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>Seconds into the clip (scaled by pitch).</summary>
        public float time
        {
            get
            {
                if (pausedAt >= 0f) return pausedAt;
                if (!playing) return 0f;
                float t = (Time.time - startTime) * Math.Abs(pitch);
                if (t < 0f) return 0f;
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : t;
            }
        }

        /// <summary>A non-looping clip stops once its length has passed in Time.time (divided by pitch).</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                if (pitch == 0f) return true;
                return (Time.time - startTime) * Math.Abs(pitch) < clip.length;
            }
        }

        public void Play() { playing = true; pausedAt = -1f; startTime = Time.time; }

        public void PlayDelayed(float delay) { playing = true; pausedAt = -1f; startTime = Time.time + (delay > 0f ? delay : 0f); }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = time;
            playing = false;
        }

        public void UnPause()
        {
            if (pausedAt < 0f) return;
            playing = true;
            startTime = Time.time - pausedAt / (pitch == 0f ? 1f : Math.Abs(pitch));
            pausedAt = -1f;
        }

        public void Stop() { playing = false; pausedAt = -1f; }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        /// <summary>
        /// Nothing plays and volumeScale is ignored; the clip is only recorded. The engine plays
        /// the clip alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { LastOneShot = oneShot; }

        /// <summary>The clip last given to PlayOneShot (for a host to read).</summary>
        [field: NonSerialized] public AudioClip LastOneShot { get; private set; }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    // ---------------------------------------------------------------- animation

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(string stateName, float normalizedTime = 0f, float length = 0f)
        {
            Name = stateName; shortNameHash = Animator.StringToHash(stateName); fullPathHash = shortNameHash;
            this.normalizedTime = normalizedTime; this.length = length;
        }
        internal string Name;
        public int shortNameHash { get; }
        public int fullPathHash { get; }
        public float normalizedTime { get; }
        public float length { get; }
        public bool IsName(string name) => Name == name || StringToHashEquals(name);
        private bool StringToHashEquals(string name) => name != null && Animator.StringToHash(name) == shortNameHash;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Keeps its parameters and the state last played; there are no clips (blank art).</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;
        /// <summary>State entered when the animator is enabled (optional, set by a host's scene).</summary>
        public string defaultState;
        /// <summary>State machine behaviours of the controller; Play calls their OnStateEnter/OnStateExit.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        [field: NonSerialized] public string CurrentStateName { get; private set; }
        [field: NonSerialized] public bool IsStopped { get; private set; }

        /// <summary>
        /// This hash differs from the engine's, so hash values taken from the engine will not
        /// match. Equal strings still hash equally here, and null hashes like an empty string.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? string.Empty) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        /// <summary>Trigger transitions of the controller (trigger -> state, optional, set by a host's scene): such a trigger enters its state at once.</summary>
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        /// <summary>Animation events (state -> method sent to this object on entering the state, optional, set by a host's scene).</summary>
        public Dictionary<string, string> events = new Dictionary<string, string>();

        /// <summary>A trigger without a transition stays set until ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            if (!transitions.TryGetValue(name, out var state)) triggers.Add(name);
            else if (state != CurrentStateName) Play(state);
        }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool IsTriggerSet(string name) => triggers.Contains(name);

        public IReadOnlyDictionary<string, bool> Bools => bools;
        public IReadOnlyDictionary<string, float> Floats => floats;
        public IReadOnlyDictionary<string, int> Integers => ints;
        public IReadOnlyCollection<string> Triggers => triggers;

        public void Play(string stateName) => Play(stateName, -1, 0f);

        /// <summary>
        /// The layer argument is ignored, and behaviours always get layer 0. They are called at
        /// once, inside this call, and normalizedTime reaches only OnStateEnter. The engine applies
        /// Play during its next animator update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            var old = CurrentStateName;
            if (old != null)
                foreach (var b in behaviours.ToArray()) b?.OnStateExit(this, new AnimatorStateInfo(old), 0);
            CurrentStateName = stateName;
            IsStopped = false;
            foreach (var b in behaviours.ToArray()) b?.OnStateEnter(this, new AnimatorStateInfo(stateName, normalizedTime), 0);
            if (events.TryGetValue(stateName, out var method)) Engine.Send(gameObject, method);
        }

        public void Stop() => IsStopped = true;

        /// <summary>
        /// layerIndex is ignored, and normalizedTime and length are always 0, unlike the engine,
        /// which reports the state's real progress and clip length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(CurrentStateName ?? string.Empty);

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in behaviours) if (b is T t) return t;
            return null;
        }

        void OnEnable() { if (!string.IsNullOrEmpty(defaultState)) Play(defaultState); }
    }

    // ---------------------------------------------------------------- particles

    /// <summary>Counts emitted particles; after Play it plays for `duration` seconds of Time.time unless `loop`.
    /// (A Component gets no enable message here, so nothing plays on its own.)</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        public bool loop = true;
        public float duration = 5f;

        /// <summary>Total particles given to Emit (for a host to read).</summary>
        [field: NonSerialized] public int EmittedCount { get; private set; }

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);
        public bool isStopped => !isPlaying;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true; startTime = Time.time;
            if (withChildren) foreach (var c in Children()) { c.playing = true; c.startTime = Time.time; }
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var c in Children()) c.playing = false;
        }

        /// <summary>
        /// Only the counter grows. No particle exists, and emitting does not make isPlaying true.
        /// </summary>
        public void Emit(int count) { if (count > 0) EmittedCount += count; }

        private IEnumerable<ParticleSystem> Children()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) yield return ps;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// This is settable here, while in the engine audioMixer is read-only and always refers to
        /// the owning mixer. Here a snapshot without one makes TransitionTo do nothing.
        /// </summary>
        public AudioMixer audioMixer { get; set; }

        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach);
        }
    }

    /// <summary>Keeps the snapshot last transitioned to (the one with the highest weight) and logs each change.</summary>
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot CurrentSnapshot { get; private set; }
        public float LastTransitionTime { get; private set; }

        /// <summary>
        /// There is no blending: the snapshot with the highest weight takes over at once, and the
        /// earliest one wins a tie. timeToReach is only stored. The engine mixes the snapshots by
        /// weight over that time.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || weights == null) return;
            int n = Math.Min(snapshots.Length, weights.Length), best = -1;
            for (int i = 0; i < n; i++)
                if (best < 0 || weights[i] > weights[best]) best = i;
            if (best < 0) return;
            // A person hears the mix change: the host prints the snapshot taken.
            if (snapshots[best] != CurrentSnapshot) Debug.Log("Audio: snapshot " + snapshots[best].name);
            CurrentSnapshot = snapshots[best];
            LastTransitionTime = timeToReach;
        }
    }
}
