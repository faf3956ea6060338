/*
 * Plays timelines built in code through quarter-second frames and checks what image, canvas-group
 * and choice clips do to their bound objects at set times. The choice tests get their scene from
 * ChoiceScene, which sets the other fields and returns the choice track that each test adds clips
 * to, so it must run before director.Play.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class TimelineTests : SceneTest
{
    /// <summary>
    /// Passed to the choice as noChoiceInt; it should read 1 after a choice clip ends without a
    /// real pick, and 0 in edit mode.
    /// </summary>
    private readonly IntData missed = new IntData();
    private GameObject panel;
    private Image timer;
    private TextMeshProUGUI option1;
    private CanvasGroup fade2;
    private TextMeshProUGUI intermission;
    private ChoiceText choice;
    private PlayableDirector director;

    [Fact]
    public void ImageClipShowsItsSpriteAndFadesOnlyTheAlpha()
    {
        Image image = Add<Image>();
        image.color = new Color(1, 0, 0, 0);
        image.gameObject.SetActive(false);
        Image instant = Add<Image>();
        Sprite sprite = new Sprite();
        director = Director();
        // Only alpha moves while red stays: this 0–4 s clip reaches 0.5 alpha at 0.5 s, full at 2
        // s, and 0.5 again at 3.5 s, so each fade takes 1 s.
        Clip<ImageControlClip>(Track<ImageControlTrack>(director, image), 0, 4, Engine.Set(new ImageControlBehaviour(), "sprite", sprite));
        // A zero start fade makes this 1–3 s clip opaque at exactly 1 s.
        Clip<ImageControlClip>(Track<ImageControlTrack>(director, instant), 1, 2, Engine.Set(new ImageControlBehaviour(), "startFadeDuration", 0f));
        director.Play();

        Run(0.5f);
        Assert.True(image.gameObject.activeSelf);
        Assert.Same(sprite, image.sprite);
        Assert.Equal(new Color(1, 0, 0, 0.5f), image.color);
        Run(0.5f);
        Assert.Equal(1, instant.color.a);
        Run(1);
        Assert.Equal(1, image.color.a);
        Run(1.5f);
        Assert.Equal(0.5f, image.color.a);
        Run(0.5f);
        Assert.False(image.gameObject.activeSelf);
    }

    [Fact]
    public void CanvasGroupClipFadesInHoldsAndFadesOut()
    {
        CanvasGroup group = Add<CanvasGroup>();
        director = Director();
        // The same 1 s fades on a 5 s clip give full alpha at 4 s and an inactive object at 5 s.
        Clip<CanvasGroupControlClip>(Track<CanvasGroupControlTrack>(director, group), 0, 5);
        director.Play();

        Run(0.5f);
        Assert.Equal(0.5f, group.alpha);
        Run(3.5f);
        Assert.Equal(1, group.alpha);
        Run(0.5f);
        Assert.Equal(0.5f, group.alpha);
        Run(0.5f);
        Assert.False(group.gameObject.activeSelf);
    }

    [Fact]
    public void FirstPickAndMissedChoiceBuildTheIntermissionThatUnlocksTheAchievement()
    {
        TrackAsset track = ChoiceScene("CHAPTER_PICKED");
        Clip<ChoiceControlClip>(track, 0, 4, Engine.Set(new ChoiceControlBehaviour(), "choice1", "Stay", "result1", "You stayed.", "endParagraph", true));
        Clip<ChoiceControlClip>(track, 6, 4);
        director.Play();

        Run(0.25f);
        Assert.True(panel.activeSelf);
        Assert.Equal("Stay", option1.text);
        Assert.Equal(0.5f, choice.canvasGroup.alpha);
        Run(0.75f);
        // At 1 s of a 4 s clip the timer fill is 1/4.
        Assert.Equal(0.25f, timer.fillAmount);

        choice.Select1();
        // Only the first pick counts: the second option's group stays at 0 alpha, and the panel is
        // hidden by 2 s, before the clip's end.
        choice.Select2();
        Run(1);
        Assert.Equal(0, fade2.alpha);
        Assert.False(panel.activeSelf);

        // Now at 9.75 s, inside the second clip, which runs from 6 s to 10 s.
        Run(7.75f);
        Assert.True(panel.activeSelf);
        // A frame sampled at the clip's end runs out the timer before the clip's pause does.
        choice.UpdateChoice(4);
        Assert.Equal(0.5f, choice.canvasGroup.alpha);
        Run(1.5f);
        Assert.False(panel.activeSelf);
        Assert.Equal(1, missed.value);
        // The first clip's result1, that clip having endParagraph set, then three newlines.
        Assert.Equal("You stayed.\n\n\n", intermission.text);
        Assert.True(Unlocked("CHAPTER_PICKED"));
    }

    [Fact]
    public void WithNoRealPickTheIntermissionShowsItsDefaultText()
    {
        Clip<ChoiceControlClip>(ChoiceScene("CHAPTER_MISSED"), 0, 4);
        director.Play();

        // Passes the clip's end at 4 s and the intermission's start at 11 s.
        Run(11.25f);
        Assert.Equal(1, missed.value);
        Assert.Equal("Nothing was chosen.", intermission.text);
    }

    [Fact]
    public void InEditModeTheClipEndOnlyHidesThePanel()
    {
        Clip<ChoiceControlClip>(ChoiceScene("CHAPTER_EDIT"), 0, 1);
        Application.isPlaying = false;
        director.Play();

        Run(1);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, missed.value);
    }

    [Fact]
    public void AchievementWithUnlockOnStartUnlocksInStart()
    {
        Load<SteamAchievement>("ID", "ON_START", "unlockOnStart", true);
        Load<SteamAchievement>("ID", "NOT_ON_START");
        Engine.Step(0.25f);

        Assert.True(Unlocked("ON_START"));
        Assert.False(Unlocked("NOT_ON_START"));
    }

    private static bool Unlocked(string id)
    {
        // The return value is ignored; only the out flag counts.
        SteamUserStats.GetAchievement(id, out bool unlocked);
        return unlocked;
    }

    /// <summary>
    /// A ChoiceText on its own track, and a canvas-group clip that shows the intermission from 11 s to 13 s.
    /// </summary>
    private TrackAsset ChoiceScene(string achievement)
    {
        GameObject shown = new GameObject("Intermission");
        // While inactive, its achievement and intermission components stay idle until the
        // canvas-group clip turns it on at 11 s, so tests run past that time before checking them.
        shown.SetActive(false);
        intermission = Add<TextMeshProUGUI>();
        SteamAchievement steamAchievement = Engine.Set(shown.AddComponent<SteamAchievement>(), "ID", achievement);
        IntermissionText text = Engine.Set(shown.AddComponent<IntermissionText>(), "text", intermission, "defaultText", "Nothing was chosen.", "steamAchievement", steamAchievement);
        panel = new GameObject("Panel");
        timer = Add<Image>();
        option1 = Add<TextMeshProUGUI>();
        fade2 = Add<CanvasGroup>();
        // Loaded so all fields are set before activation; the 0.5 s fades explain the 0.5 alpha
        // read 0.25 s into a clip.
        choice = Load<ChoiceText>("panel", panel, "timeImage", timer, "canvasGroup", Add<CanvasGroup>(), "choiceText1", option1, "choiceText2", Add<TextMeshProUGUI>(),
            "intermission", text, "noChoiceInt", missed, "imageChoice1", Add<CanvasGroup>(), "imageChoice2", fade2, "imageTimer", Add<CanvasGroup>(),
            "startFadeDuration", 0.5f, "endFadeDuration", 0.5f);
        director = Director();
        Clip<CanvasGroupControlClip>(Track<CanvasGroupControlTrack>(director, shown.AddComponent<CanvasGroup>()), 11, 2);
        return Track<ChoiceControlTrack>(director, choice);
    }
}
