// The start program: builds the scenes, runs the frame loop and reads the typed commands from standard input.
// Usage: dotnet run --project host [-- tutorial] [--prefs <file>] [--log] [--seed <n>] [--development]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool tutorial = false;
        bool log = false;
        // Starting value for the prefs file. A later --prefs replaces it, and an unset or empty
        // value falls back to playerprefs.json further down.
        string prefs = Environment.GetEnvironmentVariable("DODGEBALL_PREFS");
        int? seed = null;

        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "tutorial":
                    tutorial = true;
                    break;
                case "--prefs":
                    if (i + 1 >= args.Length)
                    {
                        Console.Error.WriteLine("--prefs needs a file");
                        return 2;
                    }
                    // The pre-increment consumes the file name so the loop does not read it as
                    // another argument.
                    prefs = args[++i];
                    break;
                case "--log":
                    log = true;
                    break;
                case "--development":
                    Debug.isDebugBuild = true;
                    break;
                case "--seed":
                    // The next argument must be present and parse as an int. Otherwise the program
                    // exits with 2 before any scene is built.
                    if (i + 1 >= args.Length || !int.TryParse(args[i + 1], out int n))
                    {
                        Console.Error.WriteLine("--seed needs a number");
                        return 2;
                    }
                    seed = n;
                    // Skips the number that was just read as the seed.
                    i++;
                    break;
                default:
                    Console.Error.WriteLine("usage: Host [tutorial] [--prefs <file>] [--log] [--seed <n>] [--development]");
                    return 2;
            }
        }
        if (string.IsNullOrEmpty(prefs))
        {
            prefs = "playerprefs.json";
        }

        // Debug.Log lines (analytics events and the scripts' prints) only with --log; errors always.
        Engine.Log = message =>
        {
            // Output matching "Exception" is printed even without --log.
            if (log || message.Contains("Exception"))
            {
                Console.WriteLine("log: " + message);
            }
        };

        if (seed.HasValue)
        {
            // Seeded before any scene is built, so every random draw made while the scenes wake
            // and start repeats from run to run.
            UnityEngine.Random.InitState(seed.Value);
        }
        // Resolved against the current directory. The same full path is printed in the banner
        // below.
        PlayerPrefs.Open(Path.GetFullPath(prefs));
        Scenes.Register();
        Engine.LoadScene(tutorial ? 0 : 1);
        // Two frames: the first run's CharacterManager reloads scene 1 at the end of the first; the second runs the Starts.
        Engine.Step();
        Engine.Step();
        Console.WriteLine("dodgeball: scene " + Engine.ActiveScene + " · prefs " + Path.GetFullPath(prefs) + " · type help for the commands");

        // When input is piped in, each non-blank command is echoed so the output reads as a
        // transcript.
        bool echo = Console.IsInputRedirected;
        string line;
        // ReadLine returns null at end of input, which ends the loop with exit code 0.
        while ((line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
            }
            string output = Commands.Execute(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
            // Checked after Execute, so the quit command's own output is still printed.
            if (Commands.IsQuit(line))
            {
                break;
            }
        }
        return 0;
    }
}
