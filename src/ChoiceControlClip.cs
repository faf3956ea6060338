/*
 * Timeline clip asset that creates a ChoiceControlBehaviour playable from its serialized template
 * of choice texts, results and paragraph flag; ClipCaps.None turns off blending and other clip
 * features.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class ChoiceControlClip : PlayableAsset, ITimelineClipAsset
{
    [SerializeField] ChoiceControlBehaviour template = new ChoiceControlBehaviour();

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<ChoiceControlBehaviour>.Create(graph, template);
    }
}
