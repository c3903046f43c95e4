// Stand-in for the Spine runtime 2.x (spine-csharp and spine-unity): SkeletonAnimation advances its AnimationState
// each frame and fires Complete at each end of an animation. The skeleton data is missing art: a placeholder
// SkeletonDataAsset lists animation names, each one second long; an animation it does not list is added on first use.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;

public class SkeletonDataAsset : UnityEngine.ScriptableObject
{
    public List<string> animationNames = new List<string>();
    public SkeletonDataAsset() { }
    public SkeletonDataAsset(string name, params string[] animations) { this.name = name; animationNames.AddRange(animations); }
    public SkeletonData GetSkeletonData()
    {
        var data = new SkeletonData();
        foreach (var n in animationNames) data.Animations.Add(new Spine.Animation(n, 1f));
        return data;
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public float timeScale = 1f;
    [NonSerialized] Spine.AnimationState animationState;
    [NonSerialized] Skeleton skeletonField;

    public Spine.AnimationState state { get { if (animationState == null) Reset(); return animationState; } }
    public Skeleton skeleton { get { if (skeletonField == null) Reset(); return skeletonField; } }
    public Skeleton Skeleton => skeleton;

    public void Reset()
    {
        var data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData() : new SkeletonData();
        skeletonField = new Skeleton(data);
        animationState = new Spine.AnimationState(data);
    }

    void Update() => state.Update(Time.deltaTime * timeScale);
}

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count => Items.Length;
        /// <summary>
        /// Grows the array by one on each add, so Items.Length always equals Count. Spine's
        /// ExposedList keeps spare capacity, so there Items can be longer than Count.
        /// </summary>
        public void Add(T item) { Array.Resize(ref Items, Items.Length + 1); Items[Items.Length - 1] = item; }
        public T Find(Predicate<T> match) => Array.Find(Items, match);
    }

    public class Animation
    {
        public string name;
        public float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
        public string Name => name;
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        public Animation FindAnimation(string name) => Animations.Find(a => a.name == name);
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skeleton(SkeletonData data) { Data = data; }
        /// <summary>
        /// Both pose methods are empty here, whereas Spine resets bones and slots to the setup pose
        /// (bones only for SetBonesToSetupPose).
        /// </summary>
        public void SetToSetupPose() { }
        public void SetBonesToSetupPose() { }
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal bool loop, finished;
        internal float time;
        internal int loops;
        public Animation Animation => animation;
        public event AnimationState.CompleteDelegate Complete;
        internal void OnComplete(AnimationState state, int track, int count) => Complete?.Invoke(state, track, count);
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;
        public float TimeScale = 1f;
        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var anim = data.FindAnimation(animationName);
            // Spine throws an ArgumentException for an unknown animation name instead of adding
            // it.
            if (anim == null) { anim = new Animation(animationName, 1f); data.Animations.Add(anim); }
            var entry = new TrackEntry { animation = anim, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
        public void ClearTracks() => tracks.Clear();

        public void Update(float delta)
        {
            delta *= TimeScale;
            foreach (var kv in tracks.ToList())
            {
                var entry = kv.Value;
                if (entry.finished) continue;
                entry.time += delta;
                while (!entry.finished && tracks.TryGetValue(kv.Key, out var current) && current == entry
                       && entry.time >= entry.animation.duration * (entry.loops + 1))
                {
                    entry.loops++;
                    if (!entry.loop) entry.finished = true;
                    entry.OnComplete(this, kv.Key, entry.loops);
                    Complete?.Invoke(this, kv.Key, entry.loops);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Only imported by the scripts.</summary>
    public interface ISkeletonComponent { }
}
