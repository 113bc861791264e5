using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: dotnet run --project example -- &lt;Scene&gt; [launch arguments], then one command a
    /// line on standard input until quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Scenes.Register();
                Console.WriteLine("usage: Example <Scene> [launch arguments]; scenes: " + string.Join(", ", Player.Scenes.Keys));
                return 1;
            }
            Host.Start(args[0]);
            string line;
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
                Console.Write(Host.Do(line));
            return 0;
        }
    }
}
