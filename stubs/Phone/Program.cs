// Stand-in for the device's console: starts the game on the stand-in phone and runs typed commands, one a line.
using System;
using System.Linq;

var phone = new StandIn.Phone(typeof(LogoQuiz3DAndroid.Resource).Assembly, args.Contains("--tablet"));
Print(() => { phone.Start(args.FirstOrDefault(a => !a.StartsWith("--"))); return phone.Describe(); });
for (string line; (line = Console.ReadLine()) != null;) Print(() => phone.Run(line));
Print(() => { phone.Dispose(); return phone.Describe(); });

static void Print(Func<string> step)
{
    try { Console.WriteLine(step()); }
    catch (Exception e)
    {
        Console.WriteLine("crash: " + e.GetType().Name + ": " + e.Message);
        if (e is not ArgumentException) Console.Error.WriteLine(e);
    }
}
