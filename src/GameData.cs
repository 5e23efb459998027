/*
 * Serializable save record of player settings, best score, leaderboard, account fields, language
 * choice and tutorial and play counters.
 */
using System;

[Serializable]
public class GameData
{
    public float volume = 1f;
    public float highscore;
    public SyraTorLeaderboardList leaderboard;
    public float rank = 1f;
    public string email = string.Empty;
    public string token = string.Empty;
    public int selectedLanguageIndex = -1;
    public bool playedTutorial;
    public int playAmount;
}
