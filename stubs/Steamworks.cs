// Stand-in for Steamworks.NET's SteamUserStats: there is no Steam client here, so achievements are kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// GetAchievement tells whether SetAchievement set the achievement.
    /// </summary>
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achievements = new HashSet<string>();

        public static bool SetAchievement(string name)
        {
            achievements.Add(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = achievements.Contains(name);
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
