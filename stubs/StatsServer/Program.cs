// Stand-in for the game's stats service: serves on 127.0.0.1 (port from the first argument, default 5080) until Ctrl+C or kill.
using System;
using System.Threading;

using var server = new StatsServer.Server(args.Length > 0 ? int.Parse(args[0]) : 5080);
server.Start();
Console.WriteLine("StatsServer on " + server.Address);
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
stop.Wait();
