// Stand-in for the game's server, which can't be had here: `dotnet run --project stubs/GameServer -- PORT`
// serves one in-memory account on 127.0.0.1 until the process is stopped.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            LobbyServer server = new LobbyServer(int.Parse(args[0]));
            server.Start();
            Console.WriteLine("stand-in game server on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
