/*
 * Sets up the whole test run and gives the tests their shared steps. A module initializer runs
 * once before any test: it makes a temporary HOME folder, starts one in-process stats server on a
 * free loopback port and publishes its address in STATS_SERVER. Launch opens a fresh Phone and
 * resets the game through its own menu; the other helpers read strings and views, drive the pack,
 * level and logo screens, or run the phone console program as a separate process against the same
 * stats server. Test parallelization is turned off because every test shares these environment
 * variables, the stats server and the game's static state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Android.Widget;
using LogoQuiz3DAndroid;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LogoQuiz3DAndroid.Tests
{
    /// <summary>
    /// The whole run shares a temporary home folder and an in-process stats service; each test
    /// starts the game on the stand-in phone and clears it through the menu's own reset.
    /// </summary>
    public static class Game
    {
        public static StatsServer.Server Stats { get; private set; }

        /// <summary>
        /// The runtime calls this once, when the test assembly loads, so HOME and STATS_SERVER are
        /// in place before any test starts the game.
        /// </summary>
        [ModuleInitializer]
        internal static void Setup()
        {
            var home = Path.Combine(Path.GetTempPath(), "logoquiz-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // Anything the game or the phone writes under HOME goes to this throwaway folder,
            // which is deleted recursively when the process exits.
            Environment.SetEnvironmentVariable("HOME", home);
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete(home, true);
            // The port is found first, and STATS_SERVER is set only once the server is listening;
            // tests can point the variable elsewhere and must put Stats.Address back afterwards.
            Stats = new StatsServer.Server(FreePort());
            Stats.Start();
            Environment.SetEnvironmentVariable("STATS_SERVER", Stats.Address);
        }

        /// <summary>
        /// A Launch taps reset, Yes and then OK, so each test starts from cleared data: no logo
        /// solved, 50 coins and only the first level of each pack open.
        /// </summary>
        public static Phone Launch(bool tablet = false)
        {
            var phone = new Phone(typeof(Activity1).Assembly, tablet);
            phone.Start();
            phone.Tap("resetDataButton");
            phone.Tap(Text(phone, Resource.String.Yes));
            phone.Tap("OK");
            return phone;
        }

        public static string Text(Phone phone, int stringId)
        {
            // Resolves through the current top activity, so the phone must already be started.
            return phone.Top.GetString(stringId);
        }

        public static string TextOf(Phone phone, string id)
        {
            return phone.View<TextView>(id).Text;
        }

        public static string Title(int level, int logo)
        {
            // The level and logo are zero-based indexes and Titles[0] is the first accepted
            // answer; for example, logo tile 1 of level tile 1 pairs with Title(0, 0).
            return LevelHandler.Levels[level].Logos[logo].Titles[0];
        }

        /// <summary>
        /// From the menu to the question screen of one logo of pack 1.
        /// </summary>
        public static void OpenLogo(Phone phone, int levelTile, int logo)
        {
            // The level tile and logo are the one-based numbers used in the view ids, not list
            // indexes.
            phone.Tap("levelsButton1");
            phone.Tap("levelImage" + levelTile);
            phone.Tap("logo" + logo);
        }

        public static void Answer(Phone phone, string text)
        {
            phone.Text("editTextFill", text);
            phone.Tap("checkButton");
        }

        /// <summary>
        /// Runs the stand-in phone's console program on its own, with the given home folder.
        /// </summary>
        public static string RunPhoneProgram(string home, string input)
        {
            // Runs Phone.dll from the test output folder through dotnet, with its input and output
            // redirected so the commands can be fed in and the screen dumps read back.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            // The child gets its own HOME but reports to this run's stats server.
            start.Environment["HOME"] = home;
            start.Environment["STATS_SERVER"] = Stats.Address;
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(input);
                // Closing standard input ends the program's ReadLine loop, so it disposes the
                // phone and exits; without this, ReadToEnd would wait forever.
                process.StandardInput.Close();
                // Output is read to the end before waiting, so a full output pipe can't block the
                // child while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Crashes inside a command are caught and printed by the program, so a nonzero
                // exit means the process itself failed.
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        internal static int FreePort()
        {
            // Binding port 0 lets the system pick a free port; the listener is stopped at once, so
            // the caller gets a port that nothing is listening on at that moment.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
