using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh statics, a fresh save folder and a fresh scene, with the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly TextWriter console = Console.Out;
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid());
    protected readonly StringWriter log = new StringWriter();
    protected Host host;

    protected GameTest()
    {
        Console.SetOut(log);
        Restart();
    }

    /// <summary>A new start of the program over the same save folder.</summary>
    protected void Restart()
    {
        foreach (Type type in new[] { typeof(GameObject), typeof(GameStatus), typeof(Host) }.SelectMany(t => t.Assembly.GetTypes()))
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
            if (type.TypeInitializer != null)
            {
                type.TypeInitializer.Invoke(null, null);
            }
        }
        Application.persistentDataPath = folder;
        host = new Host();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Run(line);
        }
    }

    /// <summary>Launch, the help guide on a first launch, then the menu.</summary>
    protected void ToMenu()
    {
        Run("wait 1.2");
        if (GameStatus.currentState == GameStatus.GameState.HELP)
        {
            Run("click HelpPanel OnConfirmClick", "wait 0.5");
        }
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
    }

    protected void StartRun()
    {
        ToMenu();
        Run("click MenuPanel onStartClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.PLAYING, GameStatus.currentState);
    }

    /// <summary>Runs without a press until the run ends, then waits for the over panel.</summary>
    protected void Die()
    {
        for (int i = 0; i < 1200 && GameStatus.currentState == GameStatus.GameState.PLAYING; i++)
        {
            host.Wait(Host.FrameTime);
        }
        Run("wait 0.5");
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
    }

    protected Transform Runner
    {
        get { return PlayerControl.getInstance().transform; }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
