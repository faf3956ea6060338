/*
 * Collects text fragments appended by the choice panel. Each time the object is enabled, it shows
 * either their concatenation or defaultText, and it asks the linked SteamAchievement to unlock.
 * The collected texts are shown only after at least one entry was added as a real choice, so
 * timeouts alone leave the default.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class IntermissionText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] [Space] private string defaultText;

    [SerializeField] private SteamAchievement steamAchievement;

    private List<string> choiceTexts = new List<string>();

    private bool choosed;

    private string result;

    private void OnEnable()
    {
        
        text.text = null;
        UpdateText();

        steamAchievement.UnlockSteamAchievement();
    }

    public void AddChoice(string choice, bool _choosed = false)
    {
        choiceTexts.Add(choice);

        // Latches true on the first real pick and is never cleared here.
        if (!choosed && _choosed)
        {
            choosed = true;
        }
    }

    public void UpdateText()
    {
        result = null;

        if (!choosed)
        {
            result = defaultText;
        }
        else
        {
            for (int i = 0; i < choiceTexts.Count; i++)
            {
                if (choiceTexts[i] != null)
                {
                    result += choiceTexts[i];
                }
            }
        }

        text.text = result;
    }
}
