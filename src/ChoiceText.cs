/*
 * Shows a timed two-option panel and records the outcome into an IntermissionText. StartChoice
 * arms it; UpdateChoice, fed the clip time, fades the panel in, fills the timer image and calls
 * OnEndTimer once the duration is reached. The first pick through Select1 or Select2 appends its
 * result and a line break, then fades the option images and timer. A timeout instead counts a
 * missed choice, appends an empty entry and a break, and fades the whole panel. The onChoose and
 * interactable flags keep each ending from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[System.Serializable]
public class ChoiceText : MonoBehaviour
{
    [SerializeField] private GameObject panel;

    [SerializeField] private Image timeImage;

    /// <summary>
    /// After a pick, the picked option waits offsetFadeSelected seconds and then fades over
    /// durationFadeSelected, while the other option and the timer image fade over
    /// durationFadeNotSelected from the moment of the pick.
    /// </summary>
    [SerializeField] private float durationFadeSelected = 0.5f;
    [SerializeField] private float durationFadeNotSelected = 0.5f;
    [SerializeField] private float offsetFadeSelected = 0.5f;

    [SerializeField] public CanvasGroup canvasGroup;

    [SerializeField] private TextMeshProUGUI choiceText1;
    [SerializeField] private TextMeshProUGUI choiceText2;
    [SerializeField] private IntermissionText intermission;

    /// <summary>
    /// Raised by one each time the timer runs out without a pick.
    /// </summary>
    [SerializeField] private IntData noChoiceInt;

    [SerializeField] private CanvasGroup imageChoice1;
    [SerializeField] private CanvasGroup imageChoice2;
    [SerializeField] private CanvasGroup imageTimer;

    /// <summary>
    /// Texts appended to the intermission for each option; StartChoice overwrites them on every new
    /// choice.
    /// </summary>
    [SerializeField] [Space] private string result1;
    [SerializeField] [Space] private string result2;

    /// <summary>
    /// Length of the panel's fade in at the start of a choice; FadeCorutine also divides by it when
    /// fading the panel out.
    /// </summary>
    public float startFadeDuration;
    /// <summary>
    /// During the final endFadeDuration seconds of a choice UpdateChoice leaves alpha at its
    /// previous value.
    /// </summary>
    public float endFadeDuration;

    private float alpha = 1;
    
    /// <summary>
    /// Result of the current pick; StartChoice clears it to null and GetResult returns it.
    /// </summary>
    private string result;

    private float duration;

    /// <summary>
    /// True from StartChoice until Off; it gates UpdateChoice and OnEndTimer so the end of a choice
    /// runs once.
    /// </summary>
    private bool onChoose;

    private bool endParagraph;
    /// <summary>
    /// Cleared after the first pick, so further clicks on either option are ignored until the next
    /// StartChoice.
    /// </summary>
    private bool interactable;
    
    
    /// <summary>
    /// Set by a pick; OnEndTimer reads it to decide whether to record a missed choice.
    /// </summary>
    [HideInInspector] public bool chosen;

    /// <summary>
    /// Handles to running coroutines, kept so a restart can stop the old run first.
    /// </summary>
    private IEnumerator fadeCorutine;
    private IEnumerator selectedFadeCorutine;

    /// <summary>
    /// Counts down from timeEndFade and sets the panel alpha to time / startFadeDuration on each
    /// frame, then deactivates the panel; after ResetTimers the two are equal, so the fade starts
    /// at 1 and reaches 0 after startFadeDuration seconds.
    /// </summary>
    IEnumerator FadeCorutine()
    {
        float time = timeEndFade;
        while(true)
        {
            time -= UnityEngine.Time.deltaTime;

            canvasGroup.alpha = time / startFadeDuration;

            if (time <= 0)
            {
                break;
            }
            yield return null;
        }
        panel.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Steps three countdowns by the same deltaTime on each frame and ends with Off(false) after
    /// durationFadeSelected + offsetFadeSelected seconds. Example with all three settings at 0.5:
    /// the other option and the timer image reach 0 at 0.5 s, the picked option fades from 0.5 s to
    /// 1 s, and then the panel is hidden.
    /// </summary>
    IEnumerator SelectedFadeCorutine(bool selected1)
    {
        float timer = durationFadeSelected + offsetFadeSelected;
        float offsetTimer = offsetFadeSelected;
        float timerNotSelected = durationFadeNotSelected;
        float timerSelected = durationFadeSelected;
        while (true)
        {
            timer -= UnityEngine.Time.deltaTime;
            offsetTimer -= UnityEngine.Time.deltaTime;
            // The picked option stays fully visible until the offset has passed.
            if (offsetTimer <= 0)
            {
                timerSelected -= UnityEngine.Time.deltaTime;

                if (timerSelected > 0)
                {
                    if (selected1)
                    {
                        imageChoice1.alpha = timerSelected / durationFadeSelected;
                    }
                    else
                    {
                        imageChoice2.alpha = timerSelected / durationFadeSelected;
                    }
                }
                else
                {
                    if (selected1)
                    {
                        imageChoice1.alpha = 0;
                    }
                    else
                    {
                        imageChoice2.alpha = 0;
                    }
                }
            }

            timerNotSelected -= UnityEngine.Time.deltaTime;

            if (timerNotSelected > 0)
            {
                if (selected1)
                {
                    imageChoice2.alpha = timerNotSelected / durationFadeNotSelected;
                }
                else
                {
                    imageChoice1.alpha = timerNotSelected / durationFadeNotSelected;
                }

                imageTimer.alpha = timerNotSelected / durationFadeNotSelected;
            }
            else
            {
                if (selected1)
                {
                    imageChoice2.alpha = 0;
                }
                else 
                {
                    imageChoice1.alpha = 0;
                }
            }

            // onChoose stayed true during this fade, so UpdateChoice kept running until Off(false)
            // hides the panel here without the panel fade.
            if (timer <= 0)
            {
                Off(false);
                break;
            }
            yield return null;
        }
        yield return null;
    }

    private void Awake()
    {

    }

    /// <summary>
    /// Raises the panel alpha from 0 to 1 over startFadeDuration.
    /// </summary>
    IEnumerator StartFadeCorutine()
    {
        float time = startFadeDuration;
        while (true)
        {
            time -= UnityEngine.Time.deltaTime;

            canvasGroup.alpha = 1 - (time / startFadeDuration);

            if (time <= 0)
            {
                break;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Lowers the panel alpha from 1 to 0 over startFadeDuration.
    /// </summary>
    IEnumerator EndFadeCorutine()
    {
        float time = startFadeDuration;
        while (true)
        {
            time -= UnityEngine.Time.deltaTime;
            
            canvasGroup.alpha = (time / startFadeDuration);

            if (time <= 0)
            {
                break;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Counts down duration, draining the timer image's fill from 1 to 0, and hides the panel when
    /// the count reaches zero.
    /// </summary>
    IEnumerator TimerCorutine()
    {
        float time = duration;
        bool endFadeB = false;

        while (true)
        {
            time -= UnityEngine.Time.deltaTime;

            timeImage.fillAmount = time/duration;

            if (time <= startFadeDuration&&!endFadeB)
            {
                endFadeB = true;
            }

            if(time <= 0)
            {
                panel.SetActive(false);
                break;
            }
            yield return null;
        }
        yield return null;
    }

    float timeDuration;
    
    /// <summary>
    /// Seeds the countdown in FadeCorutine.
    /// </summary>
    float timeEndFade;
    float timeStartFade;

    /// <summary>
    /// Called by the behaviour right after its first StartChoice, copying duration and
    /// startFadeDuration into the countdown fields.
    /// </summary>
    public void ResetTimers()
    {
        timeDuration = duration;
        timeEndFade = startFadeDuration;
        timeStartFade = startFadeDuration;
    }

    /// <summary>
    /// Sets the panel alpha and the timer fill from the clip time. Example with duration 10 and
    /// startFadeDuration 1: at 0.5 s alpha is 0.5 and the fill is 0.05; at 10 s the fill is 1 and
    /// OnEndTimer runs.
    /// </summary>
    public void UpdateChoice(float timer)
    {
        if (!onChoose) { return; }

        float endTime = duration - endFadeDuration;
        if (timer <= startFadeDuration)
        {
            alpha = (timer / startFadeDuration);
        }
        else if (timer < endTime)
        {
            alpha = 1;
        }


        timeImage.fillAmount = timer / duration;

        canvasGroup.alpha = alpha;

        // If the clip stops before this point, ChoiceControlBehaviour's pause callback calls
        // OnEndTimer instead.
        if (timer >= duration)
        {
            OnEndTimer();
        }
    }

    /// <summary>
    /// Each call resets the same state: interactable, result, chosen, the three image alphas and
    /// onChoose. The repeated calls from OnBehaviourPlay and the first ProcessFrame therefore leave
    /// one choice armed.
    /// </summary>
    public void StartChoice(float _duration, string _choice1, string _choice2, string _result1, string _result2, float timer, bool _endParagraph)
    {
        interactable = true;
        duration = _duration;

        choiceText1.text = _choice1;
        choiceText2.text = _choice2;

        result1 = _result1;
        result2 = _result2;

        result = null;

        chosen = false;

        imageChoice1.alpha = 1; 
        imageChoice2.alpha = 1; 
        imageTimer.alpha = 1;

        onChoose = true;

        endParagraph = _endParagraph;

        panel.SetActive(true);
    }

    /// <summary>
    /// Returns null before a pick and after a timeout.
    /// </summary>
    public string GetResult()
    {
        return result;
    }

    /// <summary>
    /// Sets result before Selected, which appends that result to the intermission.
    /// </summary>
    public void Select1()
    {
        result = result1;
        Selected(true);
    }

    public void Select2()
    {
        result = result2;
        Selected(false);
    }

    /// <summary>
    /// Restarts the panel fade out, stopping any earlier run first so two runs never write alpha at
    /// once.
    /// </summary>
    void Fade()
    {
        if (fadeCorutine == null)
        {
            fadeCorutine = FadeCorutine();
        }
        else
        {
            StopCoroutine(fadeCorutine);
            fadeCorutine = FadeCorutine();
        }
        StartCoroutine(fadeCorutine);
    }
    /// <summary>
    /// Restarts the option fade in the same way, stopping any earlier run first.
    /// </summary>
    void SelectedFade(bool selected1)
    {
        if (selectedFadeCorutine == null)
        {
            selectedFadeCorutine = SelectedFadeCorutine(selected1);
        }
        else
        {
            StopCoroutine(selectedFadeCorutine);
            selectedFadeCorutine = SelectedFadeCorutine(selected1);
        }
        StartCoroutine(selectedFadeCorutine);
    }



    /// <summary>
    /// Only the first pick while interactable counts. It marks chosen, appends the result as a real
    /// choice, appends the paragraph break and starts the option fade.
    /// </summary>
    void Selected(bool selected1)
    {
        if (interactable)
        {
            chosen = true;
            // The true flag tells IntermissionText that a real choice was made, which makes it
            // show the collected texts instead of its default.
            intermission.AddChoice(result, true);
            EndParagraph();

            SelectedFade(selected1);

            interactable = false;
        } 
    }

    /// <summary>
    /// Called either when the clip time reaches its end or when the clip is paused. Only the first
    /// call counts: Off clears onChoose, so a second call does nothing.
    /// </summary>
    public void OnEndTimer()
    {
        if (!onChoose) { return; }

        Off(true);

        if (!chosen)
        {
            DontChoose();
        }
    }

    /// <summary>
    /// A missed choice adds an empty entry, so the intermission gains only the line break.
    /// </summary>
    void DontChoose()
    {
        noChoiceInt.value++;
        intermission.AddChoice("");
        EndParagraph();
    }

    /// <summary>
    /// Ends the choice once by clearing onChoose. In play mode it then fades the panel or hides it
    /// at once; outside play mode the panel is always hidden directly.
    /// </summary>
    public void Off(bool fade)
    {
        if (onChoose)
        {
            onChoose = false;

            if (Application.isPlaying)
            {
                if (fade)
                {
                    Fade();
                }
                else
                {
                    panel.gameObject.SetActive(false);
                }
            }
            else
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Appends one line break, or two when the clip marks the choice as ending a paragraph, which
    /// leaves a blank line.
    /// </summary>
    public void EndParagraph()
    {
        intermission.AddChoice("\n");
        if (endParagraph)
        {
            intermission.AddChoice("\n");
        }
    }
}
