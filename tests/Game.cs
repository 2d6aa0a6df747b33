using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as the example starts it, in a fresh save folder of its own.
/// </summary>
public class Game
{
    public readonly string SaveDir;
    public readonly Host Host;

    public Game(string saveDir = null)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Host = new Host(SaveDir);
        Host.Start();
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    public string Show()
    {
        return Host.Show();
    }

    public static ArchiveUserData User
    {
        get { return GlobalDataBase.Instance.CachedUserData; }
    }
}
