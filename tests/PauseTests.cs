/*
 * Checks that Escape pauses a playing timeline and shows the menu while the running image clip
 * stays visible, and that a second Escape hides the menu and resumes play, so the 0–4 s clip then
 * ends.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class PauseTests : SceneTest
{
    [Fact]
    public void KeyPausesMenuAndTimelineAndKeepsThePlayingClipShown()
    {
        Image image = Add<Image>();
        PlayableDirector director = Director();
        Clip<ImageControlClip>(Track<ImageControlTrack>(director, image), 0, 4);
        GameObject menu = new GameObject("Menu");
        menu.SetActive(false);
        Load<PauseMenu>("key", KeyCode.Escape, "pauseMenu", menu);
        director.Play();
        Run(1);

        Engine.Press(KeyCode.Escape);
        // Two paused seconds leave the director at 1 s, the time it had reached at the first
        // press.
        Run(2);
        Assert.True(PauseUtility.IsPause());
        Assert.True(menu.activeSelf);
        Assert.Equal(1, director.time);
        Assert.True(image.gameObject.activeSelf);

        Engine.Press(KeyCode.Escape);
        Run(1);
        Assert.False(PauseUtility.IsPause());
        Assert.False(menu.activeSelf);
        Assert.Equal(2, director.time);
        Run(2);
        Assert.False(image.gameObject.activeSelf);
    }
}
