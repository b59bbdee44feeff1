using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, empty PlayerPrefs and empty analytics records, with the
/// console captured in output.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json"));
        Host.Reset();
        PlayerPrefs.DeleteAll();
        TalkingDataGA.Calls.Clear();
        Tracking.Calls.Clear();
        Console.SetOut(output);
    }

    /// <summary>
    /// Builds the main scene as stubs/Player does, on the given row of levelData.
    /// </summary>
    protected static void StartGame(int levelId = 1)
    {
        PlayerPrefs.SetInt("LEVELID", levelId);
        new GameObject("game").AddComponent<game>();
        new GameObject("TpTalkingData").AddComponent<TpTalkingData>();
        Host.Wait(0.5f);
    }

    /// <summary>
    /// A tap as the host gives it, then one frame, as stubs/Player runs each command.
    /// </summary>
    protected static void Tap(string name)
    {
        Assert.True(Host.Tap(name), "no active " + name);
        Host.Frame();
    }

    protected static void Kick()
    {
        Host.Touch();
        Host.Frame();
    }

    protected static void Hit(string name)
    {
        Host.Hit(name);
        Host.Frame();
    }

    protected static Transform LevelRoot
    {
        get { return (Transform)typeof(game).GetField("levelRoot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Instance); }
    }

    protected static T Window<T>() where T : Component
    {
        return GameUI2d.Instance.GetComponentInChildren<T>();
    }

    /// <summary>
    /// The screen line of the object whose path ends in name, or null where it is not shown.
    /// </summary>
    protected static string Shown(string name)
    {
        foreach (string line in Host.Show().Split(Environment.NewLine))
        {
            string path = line.Split(' ')[0];
            if (path == name || path.EndsWith("/" + name))
            {
                return line.Substring(line.IndexOf(' ') + 1);
            }
        }
        return null;
    }
}
