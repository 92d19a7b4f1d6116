// Stand-in for the game's servers: starts the center server (HTTP) and the game gateway (TCP) on this
// machine, from the data file servers.json.
// dotnet run --project stubs/GameServer [-- --data <servers.json>] [--center-port N] [--gate-port N]
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Parses option pairs, loads servers.json, applies nonzero port overrides, exits 1 on an
    /// unknown option or non-loopback host, then starts both servers over one shared Accounts.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "servers.json");
            int centerPort = 0, gatePort = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": path = args[i + 1]; break;
                    case "--center-port": centerPort = int.Parse(args[i + 1]); break;
                    case "--gate-port": gatePort = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--data servers.json] [--center-port N] [--gate-port N]");
                        return 1;
                }
            }
            ServerData data = ServerData.Load(path);
            if (centerPort != 0)
                data.CenterPort = centerPort;
            if (gatePort != 0)
                data.GatePort = gatePort;
            if (!System.Net.IPAddress.TryParse(data.Host, out var address) || !System.Net.IPAddress.IsLoopback(address))
            {
                Console.Error.WriteLine("host must be this machine (127.0.0.1)");
                return 1;
            }
            var accounts = new Accounts();
            new CenterServer(data, accounts).Start();
            new GateServer(data, accounts).Start();
            Console.WriteLine($"center server http://{data.Host}:{data.CenterPort}  gateway {data.Host}:{data.GatePort}  (data {path})");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
