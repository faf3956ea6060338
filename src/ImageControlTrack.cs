/*
 * Timeline track that binds to a UI Image and accepts only ImageControlClip clips.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

[TrackBindingType(typeof(Image))]
[TrackClipType(typeof(ImageControlClip))]
[TrackColor(0f, 1f, 1f)]
public class ImageControlTrack : TrackAsset
{
    
}
