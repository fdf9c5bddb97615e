using System;
using System.IO;
using System.Text;

// The start: builds the game, then reads commands from stdin, one a line, and prints after each
// the scene name and the active texts. GAME_SERVER_URL set: that server; else a stand-in server
// on a free 127.0.0.1 port. GAME_PREFS: the prefs file (default ~/.game-prefs.json).
static class Program
{
    static int Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        if (string.IsNullOrEmpty(prefs))
            prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs.json");
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        using (var host = new GameHost(prefs, string.IsNullOrEmpty(url) ? null : url))
        {
            host.Start();
            Console.Write(host.Screen());
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.Write(host.Command(line));
                Console.Out.Flush();
            }
        }
        return 0;
    }
}
