/*
 * Toggles pause through PauseUtility when the configured key is pressed, and shows or hides the
 * pause menu from PauseUtility's change event, subscribing only while enabled.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private KeyCode key;

    [SerializeField] private GameObject pauseMenu;

    private void OnEnable()
    {
        PauseUtility.onChange += OpenPauseMenu;
    }

    private void OnDisable()
    {
        PauseUtility.onChange -= OpenPauseMenu;
    }

    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            PauseUtility.PauseAndResume();
        }
    }

    void OpenPauseMenu(bool b)
    {
        pauseMenu?.SetActive(b);
    }
}
