using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new empty scene, in play mode and unpaused, and builds it as a scene joins its parts.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.NewScene();
        Application.isPlaying = true;
        if (PauseUtility.IsPause())
        {
            PauseUtility.PauseAndResume();
        }
    }

    protected static T Add<T>() where T : Component, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// Built inactive, its fields set, then activated, as a scene loads.
    /// </summary>
    protected static T Load<T>(params object[] fields) where T : MonoBehaviour, new()
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        T component = Engine.Set(gameObject.AddComponent<T>(), fields);
        gameObject.SetActive(true);
        return component;
    }

    protected static PlayableDirector Director()
    {
        PlayableDirector director = Add<PlayableDirector>();
        director.playableAsset = new TimelineAsset();
        director.gameObject.AddComponent<TimelineController>();
        return director;
    }

    protected static TrackAsset Track<T>(PlayableDirector director, Object binding) where T : TrackAsset, new()
    {
        T track = director.playableAsset.CreateTrack<T>();
        director.SetGenericBinding(track, binding);
        return track;
    }

    protected static void Clip<T>(TrackAsset track, double start, double duration, PlayableBehaviour template = null) where T : PlayableAsset, new()
    {
        TimelineClip clip = track.CreateClip<T>();
        clip.start = start;
        clip.duration = duration;
        if (template != null)
        {
            Engine.Set(clip.asset, "template", template);
        }
    }

    /// <summary>
    /// Frames of a quarter second.
    /// </summary>
    protected static void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.25f)
        {
            Engine.Step(0.25f);
        }
    }
}
