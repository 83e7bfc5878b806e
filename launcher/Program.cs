// The start: does the engine's part of a run (the Application paths, each scene's root objects, the frames)
// and reads typed commands, one a line, that stand in for the player's touches and keys.
// With --test-tool, GlobalManager.ShopTest is set before scene 0 is built, as the scene file would set it.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Exactly one argument is accepted, or two when the second is --test-tool. Anything else,
        // such as "saves --test", prints the usage text and exits with code 1.
        if (args.Length != 1 && (args.Length != 2 || args[1] != "--test-tool"))
        {
            Console.WriteLine("usage: dotnet run --project launcher -- SAVE_FOLDER [--test-tool]");
            return 1;
        }
        // FindAssets throws DirectoryNotFoundException when no folder above the launcher's
        // binaries holds the assets, so the run ends before any scene exists.
        Application.dataPath = Scenes.FindAssets();
        // A relative save folder is resolved against the current directory. CreateDirectory makes
        // it if it is missing and does nothing if it already exists.
        Application.persistentDataPath = Path.GetFullPath(args[0]);
        Directory.CreateDirectory(Application.persistentDataPath);
        bool quit = false;
        // If the quitting event fires while a command runs, the loop stops before reading the next
        // line.
        Application.quitting += () => quit = true;
        // This is set before the first load, so a level change requested in later frames builds
        // its scene through Scenes.Load.
        EngineLoop.SceneLoader = Scenes.Load;
        if (args.Length == 2)
        {
            GlobalManager.Instance.ShopTest = true;
        }
        Scenes.Load(0);
        Console.WriteLine("VELVEREN: tap NAME | set NAME VALUE | key Escape|P | frames N | look | replay FILE | write | quit");
        string line;
        // The loop ends on the quit command, on a quitting event or at end of input, where
        // ReadLine gives null; each of these returns 0.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, so a value may hold spaces. "set Name Ann
            // Lee" gives the arg "Name Ann Lee", which the set case splits again into the field
            // "Name" and the value "Ann Lee".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap":
                    Console.WriteLine(Commands.Tap(arg) ? "tapped " + arg : "no active object named " + arg);
                    break;
                case "set":
                    string[] field = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    string value = field.Length > 1 ? field[1] : "";
                    // Set is called only when a field name is present; a missing value is passed
                    // on as "".
                    Console.WriteLine(field.Length > 0 && Commands.Set(field[0], value) ? "set " + arg : "no active input field or slider named " + arg + " that takes it");
                    break;
                case "key":
                    KeyCode key;
                    // Parsing ignores case, so "key escape" works. Enum.TryParse also accepts a
                    // numeric string.
                    if (Enum.TryParse(arg, true, out key))
                    {
                        Commands.Key(key);
                    }
                    else
                    {
                        Console.WriteLine("unknown key: " + arg);
                    }
                    break;
                case "frames":
                    int count = 1;
                    // With no argument, one frame runs. A bad number prints an error and runs no
                    // frames. Zero or negative counts are passed on as given.
                    if (arg.Length == 0 || int.TryParse(arg, out count))
                    {
                        Commands.Frames(count);
                    }
                    else
                    {
                        Console.WriteLine("not a number of frames: " + arg);
                    }
                    break;
                case "look":
                    Console.Write(Commands.Look());
                    break;
                case "replay":
                    if (File.Exists(arg))
                    {
                        Commands.Logged(() => ReplayManager.Instance.SetReplayBuffer(File.ReadAllText(arg)));
                    }
                    else
                    {
                        Console.WriteLine("no file " + arg);
                    }
                    break;
                case "write":
                    if (Commands.Logged(ReplayManager.Instance.WriterFile))
                    {
                        // The path is printed only when Logged returns true.
                        Console.WriteLine("wrote " + DataManager.ReplayTextPath);
                    }
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        return 0;
    }
}
