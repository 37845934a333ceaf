// Test helper: starts the example game in a fresh save folder and types commands as a player would.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string SaveDir { get; private set; }

    /// <summary>Starts the game on a new save folder (or the given one, for a restart).</summary>
    public static void Start(string saveDir = null, Action setup = null, float bootSeconds = 3f)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Game.Start(SaveDir, setup, bootSeconds);
    }

    public static string Run(string command) => Commands.Run(command);
    public static string Show() => Commands.Show();
    public static GameObject Find(string path) => Host.Find(path);
}
