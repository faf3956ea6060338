// Stand-in for Unity's Playables and Timeline (UnityEngine.Playables, UnityEngine.Timeline): a director that
// plays a timeline's clips through their behaviours, a step each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    /// <summary>
    /// This FrameData holds nothing, and the director always passes default. Unity's FrameData
    /// carries per-frame values such as deltaTime and weight.
    /// </summary>
    public struct FrameData
    {
    }

    public struct PlayableGraph
    {
    }

    /// <summary>
    /// The callbacks a clip's behaviour gets from the director.
    /// </summary>
    public class PlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        public virtual void OnBehaviourPause(Playable playable, FrameData info)
        {
        }

        internal PlayableBehaviour Copy()
        {
            return (PlayableBehaviour)MemberwiseClone();
        }
    }

    /// <summary>
    /// One clip's behaviour with its local time and duration.
    /// </summary>
    public class Playable
    {
        internal PlayableBehaviour behaviour;
        internal double time;
        internal double duration;
        internal bool playing;

        public double GetTime()
        {
            return time;
        }

        public double GetDuration()
        {
            return duration;
        }
    }

    /// <summary>
    /// Each playable gets its own copy of the template.
    /// </summary>
    public static class ScriptPlayable<T> where T : PlayableBehaviour
    {
        public static Playable Create(PlayableGraph graph, T template)
        {
            return new Playable { behaviour = template.Copy() };
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>
    /// Plays a TimelineAsset. A playing director advances its time each frame; a clip whose range holds that
    /// time gets OnBehaviourPlay when it starts, then ProcessFrame with its track's binding, and
    /// OnBehaviourPause when its range ends or the director is paused.
    /// </summary>
    public class PlayableDirector : MonoBehaviour
    {
        /// <summary>
        /// Typed as TimelineAsset here; Unity's playableAsset is a PlayableAsset.
        /// </summary>
        public TimelineAsset playableAsset;
        public double time;

        private readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        private List<(TrackAsset track, TimelineClip clip, Playable playable)> playables;
        private bool playing;

        public void SetGenericBinding(Object key, Object value)
        {
            bindings[key] = value;
        }

        public void Play()
        {
            playables ??= playableAsset.tracks.SelectMany(track => track.clips.Select(clip => (track, clip, Create(clip)))).ToList();
            playing = true;
            Evaluate(false);
        }

        public void Pause()
        {
            playing = false;
            foreach ((TrackAsset track, TimelineClip clip, Playable playable) in playables.Where(entry => entry.playable.playing))
            {
                playable.playing = false;
                playable.behaviour.OnBehaviourPause(playable, default);
            }
        }

        internal void Advance(float dt)
        {
            if (!playing) { return; }

            time += dt;
            Evaluate(true);
        }

        private Playable Create(TimelineClip clip)
        {
            Playable playable = clip.asset.CreatePlayable(default, gameObject);
            playable.duration = clip.duration;
            return playable;
        }

        private void Evaluate(bool process)
        {
            foreach ((TrackAsset track, TimelineClip clip, Playable playable) in playables)
            {
                bool inRange = time >= clip.start && time < clip.start + clip.duration;
                playable.time = time - clip.start;
                if (inRange && !playable.playing)
                {
                    playable.playing = true;
                    playable.behaviour.OnBehaviourPlay(playable, default);
                }
                else if (!inRange && playable.playing)
                {
                    playable.playing = false;
                    playable.behaviour.OnBehaviourPause(playable, default);
                }
                if (inRange && process)
                {
                    bindings.TryGetValue(track, out Object binding);
                    playable.behaviour.ProcessFrame(playable, default, binding);
                }
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    /// <summary>
    /// Unity's ClipCaps has flags such as Blending and Looping; this one has only None.
    /// </summary>
    public enum ClipCaps
    {
        None
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TrackBindingTypeAttribute : Attribute
    {
        /// <summary>
        /// The type argument is dropped here, whereas Unity's attribute keeps it in a field.
        /// </summary>
        public TrackBindingTypeAttribute(Type type)
        {
        }
    }

    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type type)
        {
        }
    }

    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    public class TimelineAsset : ScriptableObject
    {
        internal readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public T CreateTrack<T>() where T : TrackAsset, new()
        {
            T track = new T();
            tracks.Add(track);
            return track;
        }
    }

    public class TrackAsset : ScriptableObject
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();

        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            TimelineClip clip = new TimelineClip { asset = new T() };
            clips.Add(clip);
            return clip;
        }
    }

    public class TimelineClip
    {
        public double start;
        public double duration;
        public PlayableAsset asset;
    }
}
