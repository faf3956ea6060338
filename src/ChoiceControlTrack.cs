/*
 * Timeline track that binds to a ChoiceText and accepts only ChoiceControlClip clips.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

[TrackBindingType(typeof(ChoiceText))]
[TrackClipType(typeof(ChoiceControlClip))]
[TrackColor(0f,1f,0.5f)]
public class ChoiceControlTrack : TrackAsset
{
}
