using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Theory]
    [InlineData(1, 20f, 26f)]
    [InlineData(2, 20f, 26f)]
    [InlineData(3, 21f, 24f)]
    [InlineData(4, 20f, 26f)]
    public void Probe(int mission, float face, float end)
    {
        string line = "mission " + mission + ":";
        for (float d = -1f; d <= 7f; d += 0.25f)
        {
            Restart();
            MapControl.fixedMission = mission;
            StartRun();
            bool pressed = false;
            for (int i = 0; i < 180 && GameStatus.currentState == GameStatus.GameState.PLAYING && Runner.position.x < end + 2; i++)
            {
                if (!pressed && Runner.position.x + 0.5f >= face - 0.5f - d)
                {
                    pressed = true;
                    Run("press", "wait 0.1", "release");
                }
                host.Wait(Host.FrameTime);
            }
            line += GameStatus.currentState == GameStatus.GameState.PLAYING ? " " + d : "";
        }
        System.Console.Error.WriteLine(line);
    }
}
