using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using SYVIRO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the player's scene for each test, with the static state a fresh start has, and keeps
/// what the game prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected StringWriter output = new StringWriter();
    protected string data = Directory.CreateTempSubdirectory().FullName;
    TextWriter console = Console.Out;

    protected SceneTest(RuntimePlatform platform = RuntimePlatform.Android)
    {
        ((IDictionary)typeof(GameManager).GetField("audioClips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        GameManager.leveslData.Clear();
        GameManager.gameStante = GameStante.PAUSE;
        GameManager.isGuide = false;
        Hero.HP = 5;
        Hero.Gold = 0;
        Hero.Defend = Hero.operation = false;
        MoveListener.step = 0;
        MoveListener.currentProp = null;
        SyviroUser.user = null;
        typeof(BLEInteractive).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Ximmerse.InputSystem.ControllerInputManager.instance.left = new Ximmerse.InputSystem.ControllerInput();
        UnityEngine.Random.InitState(7);
        Application.platform = platform;
        Application.persistentDataPath = data;
        Console.SetOut(output);
        Scene.Build();
    }

    protected string Play(params string[] commands)
    {
        foreach (string c in commands) Player.Execute(c);
        return output.ToString();
    }

    /// <summary>Play, then the countdown; the hero runs on a track cleared of the level's rows.</summary>
    protected void StartRun()
    {
        Play("ui Canvas/play_btn", "run 3.1");
        foreach (Transform guide in GameManager.Instance.levelTrigger) UnityEngine.Object.Destroy(guide.gameObject);
        GameManager.HamperPools.RecycleAll();
    }

    /// <summary>The three tutorial stops, cleared with the controller; the hero runs on from z 80.</summary>
    protected void ClearTutorial()
    {
        if (Player.Find("Canvas/play_btn").activeInHierarchy) Play("ui Canvas/play_btn", "run 5");
        foreach (string swing in new[] { "yaw 60", "pitch -60", "pitch 60" })
        {
            Play("joy press trigger", "joy " + swing + " shake 20", "run 0.1", "joy release trigger", "joy yaw 0 pitch 0 shake 0", "run 1.5");
        }
    }

    protected static T Private<T>(object target, string method, params object[] args)
    {
        return (T)target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    /// <summary>An obstacle from the pool, placed in a lane at z.</summary>
    protected static Transform Place(HamperType type, InTheColumn lane, float z, ObjectsPools pools = null)
    {
        pools = pools ?? GameManager.HamperPools;
        pools.ShowObstacles(-2.5f, z, lane, type);
        return pools.visibleObj[pools.visibleObj.Count - 1];
    }

    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int from, int to);

    /// <summary>What the native side prints on standard output while the action runs.</summary>
    protected string Native(Action action)
    {
        string path = Path.Combine(data, "native.txt");
        int saved = dup(1);
        using (FileStream file = File.Create(path))
        {
            dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
            action();
            dup2(saved, 1);
        }
        return File.ReadAllText(path);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
