// The host's part, as Unity would do it: builds one scene on the stand-in, sets the components' serialized
// fields, plays it frame by frame with the player's input, and prints what a player would see.
using System;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

// Objects made with shown left true collect here and are all activated together before play.
// Components added to an inactive object wait for activation to run Awake and OnEnable, so every
// serialized field is already set by then.
List<GameObject> scene = new List<GameObject>();

GameObject Make(string name, bool shown = true)
{
    GameObject gameObject = new GameObject(name);
    // The object is deactivated before any component is added. Objects made with shown set to
    // false stay inactive until some script activates them, as the panel, pause menu and
    // intermission are printed later.
    gameObject.SetActive(false);
    if (shown)
    {
        scene.Add(gameObject);
    }
    return gameObject;
}

// Takes field names and values in pairs, as Engine.Set does. Each name must match a field of T
// exactly: Engine.Set looks it up by reflection, and an unknown name gives a null FieldInfo, so
// SetValue throws.
T Load<T>(string name, params object[] fields) where T : MonoBehaviour, new()
{
    return Engine.Set(Make(name).AddComponent<T>(), fields);
}

// The chapter's UI.
Image background = Make("Background").AddComponent<Image>();
CanvasGroup title = Make("Title").AddComponent<CanvasGroup>();
GameObject intermissionObject = Make("Intermission", false);
TextMeshProUGUI intermissionLabel = intermissionObject.AddComponent<TextMeshProUGUI>();
// This ID is the name that GetAchievement asks about near the end of the run.
SteamAchievement achievement = Engine.Set(intermissionObject.AddComponent<SteamAchievement>(), "ID", "CHAPTER_1_DONE");
IntermissionText intermission = Engine.Set(intermissionObject.AddComponent<IntermissionText>(),
    "text", intermissionLabel, "defaultText", "You let every moment pass.", "steamAchievement", achievement);
GameObject panel = Make("ChoicePanel", false);
Image timer = panel.AddComponent<Image>();
CanvasGroup option1 = Make("Option1").AddComponent<CanvasGroup>();
CanvasGroup option2 = Make("Option2").AddComponent<CanvasGroup>();
TextMeshProUGUI text1 = option1.gameObject.AddComponent<TextMeshProUGUI>();
TextMeshProUGUI text2 = option2.gameObject.AddComponent<TextMeshProUGUI>();
// The same IntData is handed to ChoiceText below and printed once a choice times out.
IntData missed = new IntData();
ChoiceText choice = Load<ChoiceText>("Choice", "panel", panel, "timeImage", timer, "canvasGroup", panel.AddComponent<CanvasGroup>(),
    "choiceText1", text1, "choiceText2", text2, "intermission", intermission, "noChoiceInt", missed,
    "imageChoice1", option1, "imageChoice2", option2, "imageTimer", Make("Timer").AddComponent<CanvasGroup>(),
    "startFadeDuration", 0.5f, "endFadeDuration", 0.5f);

// The menus.
GameObject pauseMenu = Make("PauseMenu", false);
Load<PauseMenu>("Pause", "key", KeyCode.Escape, "pauseMenu", pauseMenu);
GameObject screenFade = Make("ScreenFade");
Image black = Engine.Set(screenFade.AddComponent<Image>(), "color", new Color(0, 0, 0, 1));
AudioSource music = Engine.Set(screenFade.AddComponent<AudioSource>(), "volume", 0.8f);
Engine.Set(screenFade.AddComponent<ObjectFade>(), "image", black, "audioSource", music, "onStart", true, "duration", 2f);
TextMeshProUGUI modeLabel = Make("WindowMode").AddComponent<TextMeshProUGUI>();
ResolutionUtility windowMode = Engine.Set(modeLabel.gameObject.AddComponent<ResolutionUtility>(), "text", modeLabel);
Link link = Load<Link>("Credits", "URL", "https://example.org/credits");
// Three buttons here and three sprites below, one sprite per track.
Button[] tracks = { Make("Track1").AddComponent<Button>(), Make("Track2").AddComponent<Button>(), Make("Track3").AddComponent<Button>() };
Transform wheel = Make("Wheel").transform;
TracklistUI tracklist = Load<TracklistUI>("Tracklist", "bg", Make("TrackBackground").AddComponent<Image>(), "t", wheel, "tracks", tracks,
    "tracksBG", new[] { new Sprite(), new Sprite(), new Sprite() }, "rotationDuration", 0.5f);

// The timeline; art is a blank placeholder.
GameObject directorObject = Make("Director");
PlayableDirector director = directorObject.AddComponent<PlayableDirector>();
directorObject.AddComponent<TimelineController>();
// The asset must be set before Clip runs, because Clip creates its tracks on this asset.
director.playableAsset = new TimelineAsset();

// Each clip gets a track of its own, bound to the given object. The director passes that binding
// as playerData to ProcessFrame.
TimelineClip Clip<TTrack, TClip>(UnityEngine.Object binding, double start, double duration) where TTrack : TrackAsset, new() where TClip : PlayableAsset, new()
{
    TrackAsset track = director.playableAsset.CreateTrack<TTrack>();
    director.SetGenericBinding(track, binding);
    TimelineClip clip = track.CreateClip<TClip>();
    clip.start = start;
    clip.duration = duration;
    return clip;
}

// The clip's asset gets a template behaviour. Play gives each playable its own copy of the
// template, so these values must be set before Play.
Engine.Set(Clip<ImageControlTrack, ImageControlClip>(background, 0, 16).asset, "template", Engine.Set(new ImageControlBehaviour(), "sprite", new Sprite()));
Clip<CanvasGroupControlTrack, CanvasGroupControlClip>(title, 0, 3);
// The two choice clips run from 3 to 7 seconds and from 8 to 12 seconds, with a one-second gap
// between them.
Engine.Set(Clip<ChoiceControlTrack, ChoiceControlClip>(choice, 3, 4).asset, "template",
    Engine.Set(new ChoiceControlBehaviour(), "choice1", "Open the door", "choice2", "Walk away", "result1", "You opened the door.", "result2", "You walked away."));
Engine.Set(Clip<ChoiceControlTrack, ChoiceControlClip>(choice, 8, 4).asset, "template",
    Engine.Set(new ChoiceControlBehaviour(), "choice1", "Call out", "choice2", "Stay silent", "result1", "You called out.", "result2", "You stayed silent.", "endParagraph", true));
// This CanvasGroup sits on the inactive intermission object, and the clip covers 13 to 16 seconds.
Clip<CanvasGroupControlTrack, CanvasGroupControlClip>(intermissionObject.AddComponent<CanvasGroup>(), 13, 3);

// Play it, a quarter second a frame.
foreach (GameObject gameObject in scene)
{
    // Activation runs Awake and OnEnable for the behaviours on each shown object. Start and Update
    // wait for the first Step.
    gameObject.SetActive(true);
}
Screen.fullScreen = true;
// Play builds the playables once and evaluates time 0. Clips starting at 0 get OnBehaviourPlay
// here, but ProcessFrame only from the first Step.
director.Play();

void Run(float seconds)
{
    // Run(1.5f) takes six frames: 0.25 is exact in binary, so time hits 1.5 exactly and stops the
    // loop.
    for (float time = 0; time < seconds; time += 0.25f)
    {
        Engine.Step(0.25f);
    }
}

void Say(string what)
{
    // Prints the director's time five wide with two decimals, as in "[ 0.50 s]".
    Console.WriteLine($"[{director.time,5:0.00} s] {what}");
}

Run(0.5f);
Say($"screen fade alpha {black.color.a:0.00}, music volume {music.volume:0.00}, background alpha {background.color.a:0.00}, title alpha {title.alpha:0.00}, window: {modeLabel.text}");
windowMode.ChangeFullscreen();
Say($"window mode toggled: {modeLabel.text}");
link.GoTo();
// The pointer enters before the scroll is given. Both the scroll and the key presses are cleared
// at the end of the next Step, so they count for one frame only.
tracklist.OnPointerEnter(new PointerEventData());
Engine.Scroll(-1);
Run(1.5f);
// At most one button is meant to be interactable; FindIndex plus one turns its index into a track
// number starting at 1.
Say($"screen fade alpha {black.color.a:0.00}, music volume {music.volume:0.00}, title alpha {title.alpha:0.00}; track {Array.FindIndex(tracks, track => track.interactable) + 1}, wheel at {wheel.eulerAngles.z} degrees");
Run(1.5f);
// If nothing paused the director, its time is now 3.5, inside the first choice clip.
Say($"choice shown: \"{text1.text}\" or \"{text2.text}\", alpha {choice.canvasGroup.alpha:0.00}, timer fill {timer.fillAmount:0.00}");
// Escape counts for the first frame of the next Run only.
Engine.Press(KeyCode.Escape);
Run(1);
Say($"Escape: paused {PauseUtility.IsPause()}, menu shown {pauseMenu.activeSelf}, choice still shown {panel.activeSelf}");
Engine.Press(KeyCode.Escape);
Run(0.5f);
Say($"Escape: paused {PauseUtility.IsPause()}, menu shown {pauseMenu.activeSelf}, timer fill {timer.fillAmount:0.00}");
// Picks the first option directly, without going through input.
choice.Select1();
Say($"picked \"{text1.text}\"");
Run(1);
Say($"options faded to {option1.alpha:0.00} and {option2.alpha:0.00}, panel shown {panel.activeSelf}");
Run(4.5f);
Say($"choice shown: \"{text1.text}\" or \"{text2.text}\", timer fill {timer.fillAmount:0.00}");
Run(2.5f);
Say($"time ran out: missed choices {missed.value}, panel fading out at alpha {choice.canvasGroup.alpha:0.00}");
Run(1.5f);
// Reads the achievement set that SteamUserStats.SetAchievement fills.
SteamUserStats.GetAchievement("CHAPTER_1_DONE", out bool unlocked);
Say($"intermission shown {intermissionObject.activeSelf}, alpha {intermissionObject.GetComponent<CanvasGroup>().alpha:0.00}, achievement unlocked {unlocked}:\n{intermissionLabel.text}");
Run(3);
Say($"chapter over: intermission shown {intermissionObject.activeSelf}, background shown {background.gameObject.activeSelf}");
