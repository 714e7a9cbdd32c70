using System;
using System.Collections;
using System.IO;
using System.Reflection;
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
        Ximmerse.InputSystem.ControllerInputManager.instance.left = new Ximmerse.InputSystem.ControllerInput();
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

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
