/*
 * Timeline clip asset that creates an ImageControlBehaviour playable from its serialized template
 * of sprite and fade lengths; ClipCaps.None turns off blending and other clip features.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class ImageControlClip : PlayableAsset, ITimelineClipAsset
{
    [SerializeField] ImageControlBehaviour template = new ImageControlBehaviour();

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<ImageControlBehaviour>.Create(graph, template);
    }
}
