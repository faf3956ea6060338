/*
 * Timeline clip asset that creates a CanvasGroupControlBehaviour playable from its serialized
 * template of fade settings; ClipCaps.None turns off blending and other clip features.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class CanvasGroupControlClip : PlayableAsset, ITimelineClipAsset
{
    [SerializeField] CanvasGroupControlBehaviour template = new CanvasGroupControlBehaviour();

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<CanvasGroupControlBehaviour>.Create(graph, template);
    }
}
