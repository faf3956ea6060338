/*
 * Switches between fullscreen and windowed mode and writes the current mode to a label. The mode
 * is held in a static field that all instances share. ChangeFullscreen rereads Screen.fullScreen
 * first, so the toggle starts from the real screen state.
 */
using UnityEngine;
using TMPro;

public class ResolutionUtility : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;

    static bool fullscreen;

    static string s;

    void Start()
    {
        fullscreen = Screen.fullScreen;

        ChangeText();
    }

    public void ChangeFullscreen()
    {
        fullscreen = Screen.fullScreen;

        Fullscreen(!fullscreen);

        Debug.Log(fullscreen);
    }

    public void Fullscreen(bool b)
    {
        fullscreen = b;

        ChangeText();

        Screen.fullScreen = fullscreen;
    }

    public void ChangeText()
    {
        if (fullscreen)
        {
            s = "Fullscreen";
        }
        else
        {
            s = "Windowed";
        }

        // The label is optional; without it only the screen mode changes.
        if (text)
        {
            text.text = s;
        }
    }
}
