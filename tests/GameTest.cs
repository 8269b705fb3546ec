/*
 * Gives each test its own temp data folder through GAME_DATA_DIR, which persistentDataPath and so
 * PlayerPrefs read. Start builds the scene and runs frames for the given seconds, Run feeds
 * command lines, and Dispose fails the test on any logged error before deleting the folder.
 * Parallel runs are off because that variable and the engine's statics are shared by the whole
 * process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game as the start does, with its own empty data folder.
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected Scene S;
    protected Commands Cmd;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Debug.Errors.Clear();
    }

    protected string Start(float seconds = 4f)
    {
        S = Scene.Build();
        Cmd = new Commands(S);
        Commands.Frames(seconds);
        return Cmd.Show();
    }

    protected string Run(params string[] lines)
    {
        foreach (string line in lines)
            Cmd.Run(line);
        return Cmd.Show();
    }

    public void Dispose()
    {
        Assert.Empty(Debug.Errors);
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}
