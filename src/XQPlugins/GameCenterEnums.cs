namespace XQPlugins
{
    /// <summary>
    /// Index into IOS_GameCenter's leaderboard ids.
    /// </summary>
    public enum GameCenterScore
    {
        Score,
        Stars
    }

    /// <summary>
    /// Index into IOS_GameCenter's achievement ids; the game defines none.
    /// </summary>
    public enum GameCenterAchievement
    {
    }
}
