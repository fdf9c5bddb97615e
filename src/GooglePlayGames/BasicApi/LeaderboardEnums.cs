/*
 * Leaderboard query options for time span, start position and collection, each numbered from one.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1, Weekly = 2, AllTime = 3
    }

    public enum LeaderboardStart
    {
        TopScores = 1, PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1, Social = 2
    }
}
