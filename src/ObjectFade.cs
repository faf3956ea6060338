/*
 * Fades an Image and an optional AudioSource in opposite directions. FadeIn raises the image alpha
 * to 1 while lowering the volume to 0. FadeOut lowers the alpha to 0 while raising the volume back
 * to the level saved at Start, and with onStart set a fade out runs from Start. A repeat call of
 * the same kind restarts that fade, and the fade fires OnEndFadeIn or OnEndFadeOut when it
 * finishes. Fade ins and fade outs are tracked separately, so starting one does not stop the
 * other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ObjectFade : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private AudioSource audioSource;

    [SerializeField] private bool onStart;
    [SerializeField] private float duration;
    [SerializeField] public UnityEvent OnEndFadeIn;
    [SerializeField] public UnityEvent OnEndFadeOut;

    private IEnumerator fadeInCo;
    private IEnumerator fadeOutCo;

    // The audio's own volume, taken at start, which a fade out brings back after a fade in has
    // silenced it.
    private float audioVolume;

    void Start()
    {
        if (audioSource) { audioVolume = audioSource.volume; }

        if (onStart)
        {
            FadeOut();
        }
    }

    /// <summary>
    /// Both calls without a duration activate the image before fading with the serialized duration.
    /// </summary>
    public void FadeIn()
    {
        image.gameObject.SetActive(true);

        FadeIn(duration);
    } 

    public void FadeOut()
    {

        image.gameObject.SetActive(true);

        FadeOut(duration);
    }

    /// <summary>
    /// Stops a running fade in before starting a new one, so only one fade in writes at a time.
    /// </summary>
    public void FadeIn(float d)
    {
        if (fadeInCo == null)
        {
            fadeInCo = FadeInCo(d);
        }
        else
        {
            StopCoroutine(fadeInCo);
            fadeInCo = FadeInCo(d);
        }
        StartCoroutine(fadeInCo);
    }

    public void FadeOut(float d)
    {
        if(fadeOutCo == null)
        {
            fadeOutCo = FadeOutCo(d);
        }
        else
        {
            StopCoroutine(fadeOutCo);
            fadeOutCo = FadeOutCo(d);
        }
        StartCoroutine(fadeOutCo);
    }

    IEnumerator FadeInCo(float d)
    {
        float time = d;
        // The starting volume is captured at the start of each fade in, so starting a new fade in
        // halfway through scales from the current volume.
        float volume = 1;

        if (audioSource)
        {
            volume = audioSource.volume;
        }

        while (true)
        {
            time -= Time.deltaTime;

            // Example: with d = 2 and a start volume of 0.8, after 0.5 s alpha is 0.25 and volume
            // 0.6.
            ChangeAlpha(1 - time / d);
            ChangeVolume(volume * (time / d));

            // The last frame can overshoot below zero, so the final values are set exactly.
            if (time <= 0)
            {
                ChangeAlpha(1);
                ChangeVolume(0);
                OnEndFadeIn?.Invoke();
                break;

            }

            yield return null;
        }
        yield return null;
    } 
    IEnumerator FadeOutCo(float d)
    {
        float time = d;
        // Without an AudioSource the volume stays 0, and ChangeVolume ignores it anyway.
        float volume = 0;

        if (audioSource)
        {
            volume = audioVolume;
        }

        while (true)
        {
            time -= Time.deltaTime;

            ChangeAlpha((time / d));
            // Example: with d = 2 and a saved volume of 0.8, after 0.5 s alpha is 0.75 and volume
            // 0.2.
            ChangeVolume(volume * (1 - time / d));


            if (time <= 0)
            {
                ChangeAlpha(0);
                // Fading out restores the audio's own volume.
                ChangeVolume(volume);
                OnEndFadeOut?.Invoke();
                break;
            }

            yield return null;
        }
        yield return null;
    } 

    /// <summary>
    /// Both setters return early when their component is missing.
    /// </summary>
    void ChangeAlpha(float a)
    {
        if (!image) { return; }

        ImageUtility.SetAlpha(image, a);
        
    }

    void ChangeVolume(float v)
    {
        if (!audioSource) { return; }

        audioSource.volume = v;
    }
}
