using System;

/// <summary>
/// The game server's addresses, all built from the GAME_SERVER_URL setting.
/// </summary>
public static class NetworkingManager
{
    public static string ServerUrl
    {
        get { return (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080").TrimEnd('/'); }
    }

    public static string GetVersinoCodeUrl { get { return ServerUrl + "/version"; } }
    public static string PostScoreUrl { get { return ServerUrl + "/score/challange"; } }
    public static string PostScoreUrl_Sandback { get { return ServerUrl + "/score/sandback"; } }
    public static string GetRankUrl_Challange { get { return ServerUrl + "/rank/challange"; } }
    public static string GetRankUrl_Sandback { get { return ServerUrl + "/rank/sandback"; } }
    public static string GetRankerUrl { get { return ServerUrl + "/ranker/get"; } }
    public static string SetChallangeRankerUrl { get { return ServerUrl + "/ranker/challange"; } }
    public static string SetSandbackRankerUrl { get { return ServerUrl + "/ranker/sandback"; } }
    public static string PlatformUrl { get { return ServerUrl + "/platform"; } }
}
