/*
 * Sends the final score to a leaderboard and reports achievements when certain levels are reached,
 * both through DORMEZOSocial.
 */
using UnityEngine;

public class SinglePlayerServices {
    private const string LeaderBoardId = "YOUR_LEADERBOARD_ID";
    private const string Level1AchId = "YOUR_ACHIEVEMENT_ID_1";
    private const string Level5AchId = "YOUR_ACHIEVEMENT_ID_2";
    private const string Level8AchId = "YOUR_ACHIEVEMENT_ID_3";
    private const string Level12AchId = "YOUR_ACHIEVEMENT_ID_4";
    private const string Level20AchId = "YOUR_ACHIEVEMENT_ID_5";

    public static void SetPlayerScore(int score)
    {
        DORMEZOSingleton<DORMEZOSocial>.Instance.SetPlayerScore(LeaderBoardId, score, null);
    }

    public static void HandleLevelUp(int lvl)
    {
        // lvl is the zero-based level just reached; only 1, 3, 8, 14 and 19 report, each with
        // progress 100, and other levels do nothing.
        switch (lvl)
        {
            case 1:
                DORMEZOSingleton<DORMEZOSocial>.Instance.ReportProgress(Level1AchId, 100);
                break;
            case 3:
                DORMEZOSingleton<DORMEZOSocial>.Instance.ReportProgress(Level5AchId, 100);
                break;
            case 8:
                DORMEZOSingleton<DORMEZOSocial>.Instance.ReportProgress(Level8AchId, 100);
                break;
            case 14:
                DORMEZOSingleton<DORMEZOSocial>.Instance.ReportProgress(Level12AchId, 100);
                break;
            case 19:
                DORMEZOSingleton<DORMEZOSocial>.Instance.ReportProgress(Level20AchId, 100);
                break;
        }
    }
}
