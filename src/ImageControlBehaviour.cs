/*
 * Fades a bound UI Image over a Timeline clip by changing only its colour alpha. On the first
 * frame it assigns the clip's sprite and activates the image. It fades alpha in over
 * startFadeDuration, holds it at 1, and fades it out over the final endFadeDuration seconds. When
 * the clip pauses, it deactivates the image unless PauseUtility.IsPause() returns true.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

[Serializable]
public class ImageControlBehaviour : PlayableBehaviour
{
    [SerializeField] private float startFadeDuration = 1;
    [SerializeField] private float endFadeDuration = 1;
    [SerializeField] private Sprite sprite;

    [SerializeField] [Range(0, 1)] private float alpha = 0;

    private bool postStart;

    private Image image;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (!image) { return; }
        image.gameObject.SetActive(true);
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // The binding arrives through playerData, so OnBehaviourPlay returns early until the first
        // frame has cached it.
        image = playerData as Image;

        if (!image) { return; }

        if (!postStart)
        {
            image.sprite = sprite;
            image.gameObject.SetActive(true);
            postStart = true;
        }

        float time = (float)playable.GetTime();
        float endTime = (float)playable.GetDuration() - endFadeDuration;

        if (time <= startFadeDuration)
        {
            // A zero start fade shows the image at full alpha from the first frame instead of
            // dividing by zero.
            if(startFadeDuration == 0)
            {
                alpha = 1;
            }
            else
            {
                alpha = time / startFadeDuration;
            }
        }
        else if (time >= endTime)
        {
            // A zero end fade hides the image at once and avoids dividing by zero.
            if (endFadeDuration == 0)
            {
                alpha = 0;
            }
            else
            {
                alpha = 1 - ((time - endTime) / endFadeDuration);
            }
        }
        else
        {
            alpha = 1;
        }

        // The RGB tint is kept. Example for a 4 s clip with 1 s fades: time 0.25 gives alpha 0.25,
        // time 2 gives 1, and time 3.5 gives 1 - 0.5/1 = 0.5.
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (!image) { return; }
        if (!PauseUtility.IsPause())
        {
            image.gameObject.SetActive(false);
        }
    }
}
