/*
 * Checks menu scripts by stepping the scene in quarter-second frames and reading the components
 * they drive. The scripts covered are a screen fade with its audio and events, a fullscreen toggle
 * with its label, a link opener, and a scrolling track wheel.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void ScreenFadeMovesAlphaAndVolumeThenRaisesItsEvent()
    {
        Image image = Add<Image>();
        image.gameObject.SetActive(false);
        AudioSource music = Add<AudioSource>();
        music.volume = 0.8f;
        int fadedIn = 0;
        int fadedOut = 0;
        UnityEvent onEndFadeIn = new UnityEvent();
        onEndFadeIn.AddListener(() => fadedIn++);
        UnityEvent onEndFadeOut = new UnityEvent();
        onEndFadeOut.AddListener(() => fadedOut++);
        ObjectFade fade = Load<ObjectFade>("image", image, "audioSource", music, "onStart", true, "duration", 1f, "OnEndFadeIn", onEndFadeIn, "OnEndFadeOut", onEndFadeOut);

        // With a duration of 1 s and a 0.25 s frame, the alpha falls to 0.75. The volume rises to
        // 0.8 × 0.25 = 0.2, back toward the 0.8 it was set to.
        Engine.Step(0.25f);
        Assert.True(image.gameObject.activeSelf);
        Assert.Equal(0.75f, image.color.a);
        Assert.Equal(0.2f, music.volume, 0.0001f);
        Run(0.75f);
        Assert.Equal(0, image.color.a);
        Assert.Equal(0.8f, music.volume);
        Assert.Equal(1, fadedOut);

        fade.FadeIn();
        Run(0.5f);
        // FadeIn is called again mid-fade, yet the check below expects only one OnEndFadeIn.
        fade.FadeIn();
        Run(1);
        Assert.Equal(1, image.color.a);
        Assert.Equal(0, music.volume);
        Assert.Equal(1, fadedIn);
        fade.FadeOut();
        Run(1);
        Assert.Equal(0.8f, music.volume);

        Image silent = Add<Image>();
        // With no AudioSource set, the fade still runs to full alpha.
        Load<ObjectFade>("image", silent, "duration", 0.5f).FadeIn();
        Run(0.5f);
        Assert.Equal(1, silent.color.a);
    }

    [Fact]
    public void FullscreenToggleSwitchesTheModeAndItsLabel()
    {
        // Screen.fullScreen is static and outlives a test, so it is set first.
        Screen.fullScreen = false;
        TextMeshProUGUI label = Add<TextMeshProUGUI>();
        ResolutionUtility toggle = Load<ResolutionUtility>("text", label);
        Engine.Step(0.25f);
        Assert.Equal("Windowed", label.text);

        toggle.ChangeFullscreen();
        Assert.True(Screen.fullScreen);
        Assert.Equal("Fullscreen", label.text);

        // A toggle with no label set still flips the mode.
        Load<ResolutionUtility>().ChangeFullscreen();
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void LinkOpensItsOwnUrlOrTheGivenOne()
    {
        Load<Link>("URL", "https://example.org/game").GoTo();
        Assert.Equal("https://example.org/game", Application.openedURL);

        Link.GoTo("https://example.org/soundtrack");
        Assert.Equal("https://example.org/soundtrack", Application.openedURL);
    }

    [Fact]
    public void TrackMenuWrapsRotatesAndScrollsOnlyUnderThePointer()
    {
        Button[] buttons = { Add<Button>(), Add<Button>(), Add<Button>(), Add<Button>() };
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        Image bg = Add<Image>();
        Transform wheel = new GameObject("Wheel").transform;
        TracklistUI menu = Load<TracklistUI>("bg", bg, "t", wheel, "tracks", buttons, "tracksBG", sprites, "rotationDuration", 0.5f);
        Assert.Equal(new[] { true, false, false, false }, buttons.Select(button => button.interactable));
        Assert.Same(sprites[0], bg.sprite);

        // No pointer has entered yet, so the scroll leaves the sprite unchanged.
        Engine.Scroll(-1);
        Engine.Step(0.25f);
        Assert.Same(sprites[0], bg.sprite);

        menu.OnPointerEnter(new PointerEventData());
        Engine.Scroll(-1);
        Run(0.75f);
        Assert.Same(sprites[1], bg.sprite);
        Assert.Equal(new[] { false, true, false, false }, buttons.Select(button => button.interactable));
        // The wheel sits at -32 degrees per track index: index 1 gives -32 and index 3 gives -96.
        Assert.Equal(-32, wheel.eulerAngles.z);

        // Scrolling up returns to index 0, then Prev wraps to the last index, 3.
        Engine.Scroll(1);
        Engine.Step(0.25f);
        menu.Prev();
        Run(0.75f);
        Assert.Same(sprites[3], bg.sprite);
        Assert.Equal(new[] { false, false, false, true }, buttons.Select(button => button.interactable));
        Assert.Equal(-96, wheel.eulerAngles.z);

        // Next from the last track wraps to index 0, and the sprite changes without a Step.
        menu.Next();
        Assert.Same(sprites[0], bg.sprite);
    }
}
