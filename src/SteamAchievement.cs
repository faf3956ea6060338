/*
 * Unlocks one Steam achievement by ID, either on Start when unlockOnStart is set or when asked. It
 * first asks Steam whether the achievement is already unlocked, and sets it and stores the stats
 * only when it is not.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievement : MonoBehaviour
{
    [SerializeField] string ID;
    [SerializeField] bool unlockOnStart;

    void Start()
    {
        if (unlockOnStart)
        {
            UnlockSteamAchievement();
        }
    }

    public void UnlockSteamAchievement()
    {
        UnlockSteamAchievement(ID);
    }

    static void UnlockSteamAchievement(string _ID)
    {
        if (!CheckAchievementUnlocked(_ID))
        {
            SteamUserStats.SetAchievement(_ID);
            SteamUserStats.StoreStats();
        }
    }

    static bool CheckAchievementUnlocked(string _ID)
    {
        bool unlocked;
        SteamUserStats.GetAchievement(_ID, out unlocked);
        return unlocked;
    }
}
