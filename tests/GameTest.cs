using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene on a PlayerPrefs file of the test's own, keeping the scripts' Debug
/// lines.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    protected readonly StringWriter log = new StringWriter();
    protected GameScene scene;

    protected GameManager gm
    {
        get { return scene.gameManager; }
    }

    protected ThePlayerScript player
    {
        get { return scene.player; }
    }

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Console.SetOut(log);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Loads the scene, as one more run of the game does, and runs its first frame.</summary>
    protected void Load(bool online = false)
    {
        scene = GameScene.Build();
        if (online)
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Engine.RunFrames(1);
    }

    /// <summary>A new game past its start screen, with the intro closed.</summary>
    protected void Play(bool online = false)
    {
        Load(online);
        gm.StartGame();
        gm.CloseIntroduce();
        Engine.RunSeconds(1.5f);
    }

    protected static GameObject Spawn(GameObject prefab, float x, float y)
    {
        return GameObject.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    }

    protected static int Count(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    /// <summary>How many times the scripts logged this line.</summary>
    protected int Logged(string line)
    {
        return log.ToString().Split('\n').Count(l => l.TrimEnd() == line);
    }

    protected void KillShip()
    {
        player.protectorTimer = 0f;
        player.healthPoint = 0f;
        Engine.RunFrames(2);
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }
}
