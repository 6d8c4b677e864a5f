// The host's entry point: starts the game, then reads the player's commands from standard input,
// one a line, until the input ends or "quit".
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameHost.Boot();
            GameHost.pacedByRealTime = true;
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string output = GameHost.Command(line);
                if (!string.IsNullOrEmpty(output)) Console.WriteLine(output.TrimEnd());
            }
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
