using System;

/// <summary>
/// The game's pause state. PauseAndResume toggles it, then raises onChange and onPause or onResume.
/// </summary>
public static class PauseUtility
{
    public static event Action<bool> onChange;
    public static event Action onPause;
    public static event Action onResume;

    private static bool pause;

    public static bool IsPause()
    {
        return pause;
    }

    /// <summary>
    /// The flag changes before any event fires, so a director paused by onPause sees IsPause().
    /// </summary>
    public static void PauseAndResume()
    {
        pause = !pause;

        onChange?.Invoke(pause);

        if (pause)
        {
            onPause?.Invoke();
        }
        else
        {
            onResume?.Invoke();
        }
    }
}
