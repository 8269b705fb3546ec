using System;
using UnityEngine;

// The start: builds the scene, activates it and runs the commands read from standard input.
public static class Program
{
    public static void Main()
    {
        string[] size = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "1080x1920").Split('x');
        Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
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
