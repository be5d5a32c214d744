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

    /// <summary>A new start of the program over the same save folder; setup runs before the scene is built.</summary>
    protected void Restart(Action setup = null)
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
        if (setup != null)
        {
            setup();
        }
        host = new Host();
    }

    /// <summary>A save file of a later launch, and the shop's when given, then a restart.</summary>
    protected void Seed(int gold = 0, int best = 0, int continues = 0, bool firstOver = false, string shop = null)
    {
        File.WriteAllText(folder + "/savedata", string.Format("MAX_SCORE:::{0}|||GOLD:::{1}|||MUSIC:::1|||CONTINUE:::{2}|||ISFIRST:::1|||ISFIRSTOVER:::{3}", best, gold, continues, firstOver ? 0 : 1));
        if (shop != null)
        {
            File.WriteAllText(folder + "/shopdata", shop);
        }
        Restart();
    }

    protected string Saved
    {
        get { return File.ReadAllText(folder + "/savedata"); }
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>The text of the Text on screen of that name.</summary>
    protected string Text(string name)
    {
        GameObject go = host.Find(name);
        Assert.True(go != null, name + " is not on screen");
        return go.GetComponent<UnityEngine.UI.Text>().text;
    }

    protected bool Shown(string name)
    {
        return host.Find(name) != null;
    }

    /// <summary>Every clip asked of MusicControl's audio sources, in order per source.</summary>
    protected string[] Sounds()
    {
        return MusicControl.GetInstance().GetComponentsInChildren<AudioSource>().SelectMany(s => s.played).Select(c => c.name).ToArray();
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

    /// <summary>Runs frames while PLAYING, at most the given seconds.</summary>
    protected void RunWhilePlaying(float seconds)
    {
        for (int i = 0; i < seconds * 60 && GameStatus.currentState == GameStatus.GameState.PLAYING; i++)
        {
            host.Wait(Host.FrameTime);
        }
    }

    /// <summary>Runs without a press until the run ends, then waits for the over panel.</summary>
    protected void Die()
    {
        RunWhilePlaying(20);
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
        Assert.DoesNotContain("EXCEPTION", Log);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
