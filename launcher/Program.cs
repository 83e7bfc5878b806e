// The start: does the engine's part of a run (the Application paths, each scene's root objects, the frames)
// and reads typed commands, one a line, that stand in for the player's touches and keys.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: dotnet run --project launcher -- SAVE_FOLDER");
            return 1;
        }
        Application.dataPath = Scenes.FindAssets();
        Application.persistentDataPath = Path.GetFullPath(args[0]);
        Directory.CreateDirectory(Application.persistentDataPath);
        bool quit = false;
        Application.quitting += () => quit = true;
        EngineLoop.SceneLoader = Scenes.Load;
        Scenes.Load(0);
        Console.WriteLine("VELVEREN: tap NAME | key Escape|P | frames N | look | quit");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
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
                case "key":
                    Commands.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    break;
                case "frames":
                    Commands.Frames(arg.Length > 0 ? int.Parse(arg) : 1);
                    break;
                case "look":
                    Console.Write(Commands.Look());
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
