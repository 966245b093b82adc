using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Facebook.Unity;
using GooglePlayGames;
using Notifications;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// One engine per process: the tests share it, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that play the game through the host: each test starts from a reset engine,
/// empty stand-in servers (Facebook, Play Games), an ad for every placement, no scheduled phone
/// notifications, a store that answers unpaid and a fresh, empty persistentDataPath, boots the first
/// scene through Commands (as the program does), and feeds it the host's commands.
/// </summary>
public abstract class HostFixture : IDisposable
{
    protected readonly string DataPath;

    protected HostFixture()
    {
        Engine.Reset();
        FacebookStandIn.Reset();
        PlayGamesStandIn.Reset();
        PhoneNotifications.CancelAll();
        AdsStandIn.Reset();
        Store.answerPaid = false;
        DataPath = Path.Combine(Path.GetTempPath(), "battery-runner-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Application.SetPersistentDataPath(DataPath);
    }

    /// <summary>Writes a save file before boot: a new SaveData changed by the caller.</summary>
    protected void WriteSave(Action<SaveData> change)
    {
        SaveData data = new SaveData();
        change(data);
        using (FileStream file = File.Create(GLOBALS.PATH_SAVE_DATA))
        {
            new BinaryFormatter().Serialize(file, data);
        }
    }

    protected void Boot()
    {
        Commands.Boot(DataPath);
    }

    /// <summary>Boots a save whose tutorial is Complete, with today's cases and wheel already given, changed by the caller.</summary>
    protected void BootCompleted(Action<SaveData> change = null)
    {
        WriteSave(save =>
        {
            save.tutorialStep = TutorialStep.Complete;
            save.lastCaseGeneration = DateTime.Now;
            change?.Invoke(save);
        });
        Boot();
    }

    protected static SaveData SavedOnDisk()
    {
        using (FileStream file = File.OpenRead(GLOBALS.PATH_SAVE_DATA))
        {
            return (SaveData)new BinaryFormatter().Deserialize(file);
        }
    }

    /// <summary>Runs host commands, one a line.</summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    /// <summary>Runs host commands and returns what they print.</summary>
    protected string Printed(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    protected string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    /// <summary>What `show` prints.</summary>
    protected string Screen
    {
        get { return Commands.Show(); }
    }

    public void Dispose()
    {
        Engine.Reset();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
