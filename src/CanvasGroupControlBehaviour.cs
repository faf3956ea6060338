/*
 * Drives a bound CanvasGroup's alpha over a Timeline clip. On the first frame it activates the
 * group. It fades alpha in linearly over startFadeDuration, holds it at 1, and fades it out over
 * the last endFadeDuration seconds. When the clip pauses, it deactivates the group unless
 * PauseUtility.IsPause() returns true. The binding is only known once ProcessFrame has run, so
 * OnBehaviourPlay returns early before the first processed frame.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

[Serializable]
public class CanvasGroupControlBehaviour : PlayableBehaviour
{
    [SerializeField] private float startFadeDuration = 1;
    [SerializeField] private float endFadeDuration= 1;

    [SerializeField][Range(0,1)] private float alpha = 0;

    private bool postStart;

    private CanvasGroup group;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if(!group) { return; }
        group.gameObject.SetActive(true);
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // The binding arrives through playerData on every frame, and it is cached here so the play
        // and pause callbacks can reach it.
        group = playerData as CanvasGroup;

        if (!group) { return; }

        if (!postStart)
        {
            group.gameObject.SetActive(true);
            postStart = true;
        }

        float time = (float)playable.GetTime();
        float endTime = (float)playable.GetDuration() - endFadeDuration;

        // The fade in is checked first, so on a clip shorter than both fades combined the fade-in
        // value wins where they overlap.
        if (time <= startFadeDuration)
        {
            alpha = time / startFadeDuration;
        }
        else if (time >= endTime)
        {
            // A zero end fade hides the group at once and avoids dividing by zero.
            if (endFadeDuration == 0)
            {
                alpha = 0;
            }
            else
            {
                // Example: a 5 s clip with a 1 s end fade gives endTime 4, so at time 4.5 alpha is
                // 1 - 0.5/1 = 0.5.
                alpha = 1 - ((time - endTime) / endFadeDuration);
            }
        }
        else
        {
            alpha = 1;
        }

        group.alpha = alpha;
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (!group) { return; }
        if (!PauseUtility.IsPause())
        {
            group.gameObject.SetActive(false);
        }
    }
}
