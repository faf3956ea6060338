/*
 * Runs a two-option choice on a bound ChoiceText for the length of a clip. On the first frame it
 * starts the choice with the clip's duration, texts, results and paragraph flag. After that it
 * passes the clip time to UpdateChoice on every frame. When the clip pauses outside a PauseUtility
 * pause, it ends the choice: through OnEndTimer in play mode, or through Off(true) in the editor.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class ChoiceControlBehaviour : PlayableBehaviour
{
    [SerializeField] private string choice1 = "One";
    [SerializeField] private string choice2 = "Two";

    [SerializeField] private string result1 = "result1";
    [SerializeField] private string result2 = "result2";
    [SerializeField] private bool endParagraph;

    /// <summary>
    /// Set after the first processed frame, so the choice is armed and its timers reset once per
    /// playable instance.
    /// </summary>
    private bool postStart;

    private ChoiceText choice;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (!choice) { return; }

        choice.StartChoice((float)playable.GetDuration(), choice1, choice2, result1, result2, (float)playable.GetTime(), endParagraph);
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        choice = playerData as ChoiceText;

        if (!choice) { return; }

        if (!postStart)
        {
            choice.StartChoice((float)playable.GetDuration(), choice1, choice2, result1, result2, (float)playable.GetTime(), endParagraph);
            choice.ResetTimers();
            postStart = true;
        }

        choice.UpdateChoice((float)playable.GetTime());

    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (!choice) { return; }

        // In play mode OnEndTimer also records a missed choice when nothing was picked; in the
        // editor the panel is only hidden.
        if (!PauseUtility.IsPause() && Application.isPlaying)
        {
            choice.OnEndTimer();
        }
        else if (!PauseUtility.IsPause())
        {
            choice.Off(true);
        }
    }
}
