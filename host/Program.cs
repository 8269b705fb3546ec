using System;
using UnityEngine;

// The start: builds the scene, activates it and runs the commands read from standard input.
public static class Program
{
    public static void Main()
    {
        Commands commands = new Commands(Scene.Build());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(commands.Run(line));
            if (Application.QuitRequested)
            {
                Console.WriteLine("the game quit");
                return;
            }
        }
    }
}
