// Stand-in for the game's login and game server: starts GameServer on 127.0.0.1:4001 and runs until stopped.
// Run: dotnet run --project stubs/GameServer
using System;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        GameServer server = new GameServer();
        server.Start(4001);
        Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
