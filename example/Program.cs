// The example's command line: starts the game, then reads typed commands until quit or end of input.
using System;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string save = "save";
        double? offset = null;
        // Arguments are read in pairs; a trailing unpaired argument is ignored because of the i +
        // 1 bound. An unknown flag prints the usage and returns exit code 2. A non-numeric offset
        // makes double.Parse throw.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save") save = args[i + 1];
            else if (args[i] == "--online-clock-offset-minutes") offset = double.Parse(args[i + 1]);
            else { Console.WriteLine("usage: [--save DIR] [--online-clock-offset-minutes N]"); return 2; }
        }
        // With --online-clock-offset-minutes 30, the online time is set to the current UTC time
        // plus half an hour; without the flag, the override is left untouched.
        Game.Start(save, () => { if (offset.HasValue) TimeCheatingDetector.OnlineTimeOverride = DateTime.UtcNow.AddMinutes(offset.Value); });
        Console.WriteLine(Commands.Help);
        string line;
        // The loop ends when a quit is requested or when ReadLine returns null at end of input;
        // empty outputs are not printed.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var output = Commands.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        // This is reached without a quit request only at end of input, and only then is
        // Application.Quit called.
        if (!Host.QuitRequested) Application.Quit();
        return 0;
    }
}
