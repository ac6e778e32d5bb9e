// Stand-in for the game's web server: the console entry point (port [state.json]).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port)) { Console.Error.WriteLine("usage: GameServer <port> [state.json]"); return 2; }
        GameServer s = new GameServer(args.Length > 1 ? args[1] : null);
        s.Start(port);
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
