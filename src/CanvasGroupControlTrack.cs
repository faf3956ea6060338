/*
 * Timeline track that binds to a CanvasGroup and accepts only CanvasGroupControlClip clips.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

[TrackBindingType(typeof(CanvasGroup))]
[TrackClipType(typeof(CanvasGroupControlClip))]
[TrackColor(0f, 0.5f, 1f)]
public class CanvasGroupControlTrack : TrackAsset
{
}
