using System;
using System.IO;
using UnityEngine;

namespace Game.Host
{
    /// <summary>
    /// The start: launches the game as the phone would, then reads the player's commands from the
    /// file named on the command line, or from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            EngineLoop.realTime = true;
            Launcher.Launch();
            var commands = new Commands(Console.Out);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!commands.Run(line)) return 0;
            }
            commands.Run("quit");
            return 0;
        }
    }
}
