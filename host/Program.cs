// The host example: it does the engine's part for the game's scripts. It sets the platform,
// screen, reachability and data folder, registers the scenes, loads the Menu and runs the frame
// loop on typed commands, one a line (see README.md).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i < args.Length; i++)
        {
            string next = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i])
            {
                case "--data": data = next; i++; break;
                case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), next); i++; break;
                case "--screen":
                    string[] wh = next.Split('x');
                    Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]); i++;
                    break;
                case "--offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Runner runner = new Runner(Path.GetFullPath(data));
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            try { runner.Execute(line); }
            catch (ArgumentException e) { Console.Error.WriteLine("? " + e.Message); }
        }
        if (!Engine.quitRequested) Application.Quit();
        return 0;
    }
}
