/*
 * Plays scripted runs and checks running, jumping, scoring, course laying and recycling, coin
 * pickup and death. Apex steps the host one frame at a time and keeps the highest runner y seen,
 * so jump tests call it right after the press they measure. Several tests set
 * MapControl.fixedMission before StartRun so the obstacles stand at known x positions.
 * RunWhilePlaying advances a run until it ends or a time limit passes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Returns the highest y the runner reaches over the given time, starting from its current
    /// height; 0.2 seconds gives 12 sampled frames.
    /// </summary>
    private float Apex(float seconds)
    {
        float top = Runner.position.y;
        // The frame count is seconds times 60, with each frame advanced by Host.FrameTime.
        for (int i = 0; i < seconds * 60; i++)
        {
            host.Wait(Host.FrameTime);
            top = System.Math.Max(top, Runner.position.y);
        }
        return top;
    }

    [Fact]
    public void StartPlaysTheRunAndLaysTheMapAhead()
    {
        ToMenu();
        float cameraX = Camera.main.transform.position.x;
        Run("click MenuPanel onStartClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.PLAYING, GameStatus.currentState);
        Assert.True(Shown("GamePanel"));
        Assert.Equal("run", Runner.FindChild("model").GetComponent<Animation>().playing);
        Assert.Contains("backgroundSound", Sounds());
        Run("wait 1");
        // After one second of running the runner is past x 13 and back on the floor at height 1.
        Assert.True(Runner.position.x > 13);
        Assert.Equal(1f, Runner.position.y, 3);
        // The camera trails the runner by two frames of travel at speed 13.2, compared at zero
        // decimal places.
        Assert.Equal(Runner.position.x - 2 * 13.2f * Host.FrameTime, Camera.main.transform.position.x - cameraX, 0);
        // The furthest collider under the map must lie beyond the right border, so the course is
        // laid ahead of view.
        float ahead = MapControl.getInstance().GetComponentsInChildren<BoxCollider>().Max(c => c.transform.position.x);
        Assert.True(ahead > RightBorder.GetInstance().transform.position.x);
    }

    [Fact]
    public void EachTakeoffScoresAndASecondPressJumpsAgain()
    {
        StartRun();
        // The score rises on takeoff itself, before any wait.
        Run("press");
        Assert.Equal(1, GameStatus.score);
        Assert.Equal("1", Text("Score"));
        // Release and a second press while airborne give the double jump, whose apex must clear
        // 4.2.
        Run("wait 0.1", "release", "wait 0.05", "press");
        float top = Apex(0.2f);
        Run("release");
        Assert.True(top > 4.2f, "double jump apex " + top);
        // After 0.6 seconds the runner is back at height 1 and no longer jumping, so the next
        // press scores 2.
        Run("wait 0.6");
        Assert.Equal(1f, Runner.position.y, 3);
        Assert.False(Runner.GetComponent<JumpControl>().getIsJump());
        Run("press", "release");
        Assert.Equal(2, GameStatus.score);
    }

    [Fact]
    public void JumpRules()
    {
        StartRun();
        Run("press");
        float single = Apex(0.6f);
        // The single apex is start height 1 plus v²/2g with v 24 and g 100.8: 1 + 576/201.6 ≈
        // 3.86, compared at zero decimals.
        Assert.Equal(1 + 24 * 24 / (2 * 100.8f), single, 0);
        // Held through the landing, the press jumps again at once.
        Assert.True(Runner.GetComponent<JumpControl>().getIsJump());
        // The held press landed and took off again, giving a second point.
        Assert.Equal(2, GameStatus.score);

        Restart();
        StartRun();
        // With double jump off, the second press mid-air adds no height, so the apex stays at the
        // single-jump height.
        MyConfiguration.ENABLE_DOUBLE_JUMP = false;
        Run("press", "wait 0.1", "release", "wait 0.05", "press");
        Assert.True(Apex(0.5f) < single + 0.01f);

        Restart();
        StartRun();
        // Long jump holds the press for 0.4 seconds and must rise at least one unit above the
        // single apex.
        MyConfiguration.ENABLE_LONG_JUMP = true;
        Run("press");
        Assert.True(Apex(0.4f) > single + 1);
    }

    // Press distances before the obstacle's face that pass each mission.
    [Theory]
    [InlineData(1, 20f, 0.5f)]
    [InlineData(2, 20f, 3f)]
    [InlineData(3, 21f, 2f)]
    [InlineData(4, 20f, 3f)]
    public void FixedMissionIsPassedByAPressAndEndsTheRunWithout(int mission, float face, float distance)
    {
        MapControl.fixedMission = mission;
        StartRun();
        // With no press the run dies on the mission's obstacle, which the runner reaches between x
        // 17 and six units past the face.
        RunWhilePlaying(3);
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
        Assert.InRange(Runner.position.x, 17, face + 6);

        Run("wait 0.5", "click OverPanel onReStartClick", "wait 0.5", "click MenuPanel onStartClick", "wait 0.5");
        // The runner waits until x + 0.5 reaches face − 0.5 − distance; mission 2 (face 20,
        // distance 3) presses once x reaches 16.
        while (Runner.position.x + 0.5f < face - 0.5f - distance)
        {
            host.Wait(Host.FrameTime);
        }
        Run("press", "wait 0.1", "release");
        // Stepping stops at death or once the runner is eight units past the face, and only the
        // second outcome passes.
        while (GameStatus.currentState == GameStatus.GameState.PLAYING && Runner.position.x < face + 8)
        {
            host.Wait(Host.FrameTime);
        }
        Assert.Equal(GameStatus.GameState.PLAYING, GameStatus.currentState);
    }

    [Fact]
    public void CourseIsLaidAheadAndTakenBackBehind()
    {
        ToMenu();
        Transform map = MapControl.getInstance().transform;
        // At the menu the map holds FIRST_SAFE_ROAD children, led by a floor at x −5.
        Assert.Equal(MyConfiguration.FIRST_SAFE_ROAD, map.childCount);
        Assert.Equal(-5, map.GetChild(0).position.x);
        Assert.Equal("floor", map.GetChild(0).name);

        MapControl.fixedMission = 3;
        Run("click MenuPanel onStartClick", "wait 0.5");
        RunWhilePlaying(2);
        // Mission 3 places a wall at x 21.
        Assert.Contains(map.GetComponentsInChildren<Transform>(), t => t.name == "wall" && t.position.x == 21);
        float left = LeftBorder.GetInstance().transform.position.x;
        // Pieces more than two units behind the left border have been taken off the map.
        Assert.All(Enumerable.Range(0, map.childCount), i => Assert.True(map.GetChild(i).position.x >= left - 2));
        // A taken-back floor sits inactive under ObjectLoader, ready for reuse.
        Assert.Contains(ObjectLoader.getInstance().GetComponentsInChildren<Transform>(true), t => t.name == "floor" && !t.gameObject.activeSelf);
    }

    [Fact]
    public void CoinAddsGoldAndGoesBackToThePool()
    {
        MapControl.fixedMission = 3;
        StartRun();
        Transform coins = PointsGenerator.getInstance().transform;
        // A coin two units ahead at height 1 is hit within 0.2 seconds.
        PointsGenerator.getInstance().AddPoint(Runner.position.x + 2, 1);
        GameObject coin = coins.GetChild(0).gameObject;
        Run("wait 0.2");
        Assert.Equal(1, GameStatus.gold);
        // The coin's second child plays BeEaten before the coin goes back to the pool half a
        // second later.
        Assert.Equal("BeEaten", coin.transform.GetChild(1).GetComponent<Animator>().state);
        Assert.Contains("eatGoldSound", Sounds());
        Run("wait 0.5");
        Assert.False(coin.activeSelf);
        Assert.Equal(ObjectLoader.getInstance().transform, coin.transform.parent);

        // The pig2 skin doubles each coin, and a reused coin can be eaten again.
        PlayerControl.isPig2 = true;
        PointsGenerator.getInstance().AddPoint(Runner.position.x + 2, 1);
        // The new coin is the pooled object from before, now parented back under the generator.
        Assert.Equal(coin, coins.GetChild(0).gameObject);
        Run("wait 0.2");
        // Gold goes from 1 to 3 because pig2 counts each coin twice.
        Assert.Equal(3, GameStatus.gold);
    }

    [Fact]
    public void DeathShakesSavesAndFreesTheRunner()
    {
        MapControl.fixedMission = 3;
        StartRun();
        RunWhilePlaying(3);
        Vector3 stop = Camera.main.transform.position;
        bool shook = false;
        // Over 30 frames the camera must move off the death position at least once and end back on
        // it.
        for (int i = 0; i < 30; i++)
        {
            host.Wait(Host.FrameTime);
            shook |= Camera.main.transform.position.x != stop.x;
        }
        Assert.True(shook);
        Assert.Equal(stop.x, Camera.main.transform.position.x);
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
        Assert.Contains("hitWallSound", Sounds());
        Assert.Contains("deadSound", Sounds());
        // Death saves a continue count of 1 and reports to the platform.
        Assert.Contains("CONTINUE:::1", Saved);
        Assert.Contains("setTestFunc2(IRATE,NO)", Log);
        // After death the runner is a plain non-kinematic, non-trigger body that keeps its 13.2
        // forward speed.
        Assert.False(Runner.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Runner.GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(13.2f, Runner.GetComponent<Rigidbody>().velocity.x, 3);
    }

    [Fact]
    public void FallingBelowTheFloorEndsTheRun()
    {
        StartRun();
        // The runner is moved ahead to x 60 and must fall below y −5 within a second, which ends
        // the run.
        Runner.position = new Vector3(60, 1, 0);
        RunWhilePlaying(1);
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
        Assert.True(Runner.position.y < -5);
    }
}
