/*
 * Pauses and resumes the PlayableDirector on the same object in step with PauseUtility's pause and
 * resume events. It subscribes only while enabled, so a disabled object does not react. The
 * director is fetched in Awake, which runs before OnEnable.
 */
using UnityEngine;
using UnityEngine.Playables;

[RequireComponent(typeof(PlayableDirector))]
public class TimelineController : MonoBehaviour
{
    PlayableDirector director;
    private void Awake()
    {
        director = GetComponent<PlayableDirector>();
    }

    private void OnEnable()
    {
        PauseUtility.onPause += OnPause;
        PauseUtility.onResume += OnResume;
    }

    private void OnDisable()
    {
        PauseUtility.onPause -= OnPause;
        PauseUtility.onResume -= OnResume;
    }

    void OnPause()
    {
        director.Pause();
    }

    void OnResume()
    {
        director.Play();
    }
}
