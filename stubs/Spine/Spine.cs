// Stand-in for the Spine runtime and its engine integration (namespaces Spine and Spine.Unity): a plain
// stand-in with named tracks, loop, TrackTime advancing with time x TimeScale, queued animations and the
// Complete event when a non-looping track passes AnimationEnd. There is no skeleton data (blank art):
// clip lengths come from AnimationState.AnimationLengths (1 second when not listed); the skeleton keeps the
// attachments set on its slots.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; }
        public override string ToString() => Name;
    }

    public class TrackEntry
    {
        internal float delayLeft;      // seconds before a queued entry starts (after it became current)
        internal bool completeFired;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        /// <summary>For a queued entry: seconds after the previous entry started at which this one starts.</summary>
        public float Delay { get; set; }
        public TrackEntry Next { get; internal set; }
        public bool IsComplete => TrackTime >= AnimationEnd - AnimationStart;

        public event AnimationState.TrackEntryDelegate Complete;
        internal void RaiseComplete() => Complete?.Invoke(this);

        public override string ToString() => Animation != null ? Animation.Name : "<none>";
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        /// <summary>Clip length in seconds per animation name (the host cannot know them); 1 second when not listed.</summary>
        public static readonly Dictionary<string, float> AnimationLengths = new Dictionary<string, float>();
        public static float DefaultAnimationLength = 1f;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;
        public float TimeScale { get; set; } = 1f;
        public IReadOnlyList<TrackEntry> Tracks => tracks;

        public static float LengthOf(string animationName) =>
            animationName != null && AnimationLengths.TryGetValue(animationName, out var l) ? l : DefaultAnimationLength;

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            float len = LengthOf(animationName);
            return new TrackEntry { Animation = new Animation(animationName, len), TrackIndex = trackIndex, Loop = loop, AnimationEnd = len };
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Replaces the track's animation (and drops anything queued on it).</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            var entry = NewEntry(trackIndex, animationName, loop);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues an animation after the last one on the track. A delay of 0 or less is counted from the
        /// end of the previous animation; a positive delay from its start.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                var first = SetAnimation(trackIndex, animationName, loop);
                first.delayLeft = delay > 0f ? delay : 0f;
                first.Delay = first.delayLeft;
                return first;
            }
            while (last.Next != null) last = last.Next;
            var entry = NewEntry(trackIndex, animationName, loop);
            if (delay <= 0f)
            {
                float duration = last.AnimationEnd - last.AnimationStart;
                if (duration > 0f)
                    delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                else
                    delay = last.TrackTime;
            }
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex) { if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null; }
        public void ClearTracks() => tracks.Clear();

        /// <summary>Advances every track by delta x TimeScale x the entry's TimeScale, raises Complete, starts queued entries.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                float d = delta;
                if (entry.delayLeft > 0f)
                {
                    entry.delayLeft -= d;
                    if (entry.delayLeft > 0f) continue;
                    d = -entry.delayLeft;
                    entry.delayLeft = 0f;
                }
                entry.TrackTime += d * entry.TimeScale;

                if (!entry.Loop && !entry.completeFired && entry.TrackTime >= entry.AnimationEnd - entry.AnimationStart)
                {
                    entry.completeFired = true;
                    entry.RaiseComplete();
                    Complete?.Invoke(entry);
                }

                // A listener may have replaced the track; only move on when this entry is still current.
                if (tracks.Count > i && tracks[i] == entry && entry.Next != null && entry.TrackTime >= entry.Next.Delay)
                {
                    var next = entry.Next;
                    next.TrackTime = entry.TrackTime - next.Delay;
                    tracks[i] = next;
                }
            }
        }
    }

    public class Skeleton
    {
        private readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        /// <summary>Attachment name per slot; null means the slot shows nothing.</summary>
        public IReadOnlyDictionary<string, string> Attachments => attachments;

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (slotName == null) throw new ArgumentNullException(nameof(slotName));
            attachments[slotName] = attachmentName;
        }

        public string GetAttachment(string slotName) => slotName != null && attachments.TryGetValue(slotName, out var a) ? a : null;

        /// <summary>Back to the setup pose: no slot overrides.</summary>
        public void SetToSetupPose() => attachments.Clear();
        public void SetSlotsToSetupPose() => attachments.Clear();
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] private Skeleton m_skeleton;
        [NonSerialized] private object madeFor;   // the instance the skeleton/state were made for; differs on a field-copied clone

        public Skeleton skeleton { get { Own(); return m_skeleton; } }
        public Skeleton Skeleton => skeleton;

        /// <summary>Like the engine's Initialize: each instance (also a clone) gets its own skeleton and state, once
        /// (the fields are not serialized, so a clone starts fresh).</summary>
        protected void Own()
        {
            if (ReferenceEquals(madeFor, this)) return;
            madeFor = this;
            m_skeleton = new Skeleton();
            Initialize();
        }

        protected virtual void Initialize() { }
    }

    /// <summary>Advances its AnimationState by Time.deltaTime x timeScale every frame.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] private string _animationName;
        [NonSerialized] private AnimationState m_state;

        public bool loop = true;
        public float timeScale = 1f;

        public AnimationState state { get { Own(); return m_state; } }
        public AnimationState AnimationState => state;

        /// <summary>The animation on track 0; setting a different one starts it there (looping when `loop`).</summary>
        public string AnimationName
        {
            get
            {
                var current = state.GetCurrent(0);
                return current != null ? current.Animation.Name : null;
            }
            set
            {
                var current = state.GetCurrent(0);
                if (current != null && current.Animation.Name == value) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        protected override void Initialize()
        {
            m_state = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) m_state.SetAnimation(0, _animationName, loop);
        }

        void Awake() => Own();

        void Update() => state.Update(Time.deltaTime * timeScale);
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;

        [NonSerialized] private Skeleton m_skeleton;
        [NonSerialized] private AnimationState m_state;
        [NonSerialized] private object madeFor;   // the instance the skeleton/state were made for; differs on a field-copied clone

        public Skeleton Skeleton { get { Own(); return m_skeleton; } }
        public AnimationState AnimationState { get { Own(); return m_state; } }

        private void Own()
        {
            if (ReferenceEquals(madeFor, this)) return;
            madeFor = this;
            m_skeleton = new Skeleton();
            m_state = new AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation)) m_state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Awake() => Own();

        void Update() => AnimationState.Update(Time.deltaTime * timeScale);
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineAttributeBase : Attribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
        public string fallbackToTextField = null;
    }

    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, string fallbackToTextField = null)
        {
            this.startsWith = startsWith; this.dataField = dataField; this.includeNone = includeNone; this.fallbackToTextField = fallbackToTextField;
        }
    }

    public class SpineSlot : SpineAttributeBase
    {
        public bool containsBoundingBoxes;
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true, string fallbackToTextField = null)
        {
            this.startsWith = startsWith; this.dataField = dataField; this.containsBoundingBoxes = containsBoundingBoxes;
            this.includeNone = includeNone; this.fallbackToTextField = fallbackToTextField;
        }
    }

    public class SpineAttachment : SpineAttributeBase
    {
        public bool returnAttachmentPath, currentSkinOnly, placeholdersOnly;
        public string skinField = "", slotField = "";

        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false,
            string slotField = "", string dataField = "", string fallbackToTextField = null, bool includeNone = true)
        {
            this.currentSkinOnly = currentSkinOnly; this.returnAttachmentPath = returnAttachmentPath; this.placeholdersOnly = placeholdersOnly;
            this.slotField = slotField; this.dataField = dataField; this.fallbackToTextField = fallbackToTextField; this.includeNone = includeNone;
        }
    }
}
