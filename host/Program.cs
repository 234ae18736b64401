using System;

namespace Host
{
    /// <summary>
    /// Starts the game at TitleScene and reads one command a line from standard input (see README).
    /// Settings: GAME_SAVE_DIR (default "save"), GAME_NCMB_STORE (default "ncmb-store.json"),
    /// GAME_NETWORK ("none" for no network).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            GameHost host = new GameHost(
                Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save",
                Environment.GetEnvironmentVariable("GAME_NCMB_STORE") ?? "ncmb-store.json",
                Console.Out);
            host.Online = Environment.GetEnvironmentVariable("GAME_NETWORK") != "none";
            host.Start("TitleScene");
            string line;
            while ((line = Console.ReadLine()) != null && host.Run(line)) { }
        }
    }
}
