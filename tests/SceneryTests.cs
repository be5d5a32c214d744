/*
 * Covers scene pieces outside the run: the scrolling background and quality levels, the FPS label,
 * file and screenshot writing, mesh combining, the text outline, utility helpers, the BallTap
 * panels and DES round trips. PngSize checks written images by reading the file header instead of
 * loading them. Block builds a bare object with a floor child carrying a collider, and Find
 * locates the single component of a type under the scene roots. Tests that need a run call
 * StartRun midway, after the earlier checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTests : GameTest
{
    /// <summary>
    /// Checks the leading bytes against the PNG signature, then reads width and height as
    /// big-endian 32-bit integers at bytes 16–19 and 20–23, where the PNG header chunk stores them.
    /// </summary>
    private static int[] PngSize(string path)
    {
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        return new[] { png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23] };
    }

    private static GameObject Block(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        // The child must be named floor and hold a BoxCollider, since the move test toggles that
        // collider.
        new GameObject("floor").transform.parent = go.transform;
        go.transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
        return go;
    }

    [Fact]
    public void BackgroundWrapsModelTurnsFpsShowsAndLowQualityHidesTheBackground()
    {
        Transform background = host.Find("Background").transform;
        float start = background.localPosition.x, lowest = start;
        // Three seconds of frames: the background must slide more than six units left at some
        // point and later jump back right of its start, so it wraps.
        for (int i = 0; i < 180; i++)
        {
            host.Wait(Host.FrameTime);
            lowest = Math.Min(lowest, background.localPosition.x);
        }
        Assert.True(lowest < start - 6);
        Assert.True(background.localPosition.x > start);
        // The label reads exactly 60 frames per second because the host advances a fixed frame
        // time.
        Assert.Equal("FPS:60.00", Text("tFps"));

        // LOW quality hides the background and MIDDLE shows it again.
        DisplayControl.GetInstance().ChnageQuality(DisplayControl.DisplayLevel.LOW);
        Assert.False(Shown("Background"));
        DisplayControl.GetInstance().ChnageQuality(DisplayControl.DisplayLevel.MIDDLE);
        Assert.True(Shown("Background"));

        Transform model = new GameObject("model").AddComponent<AutoRotate>().transform;
        Run("wait 0.5");
        // Half a second of AutoRotate turns z by −30 degrees, which eulerAngles reports as 330.
        Assert.Equal(360 - 30, model.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void FileTestWritesAndReadsBackAnXmlFile()
    {
        Run("click FileSaveTest FileTest");
        // The path shown is the test folder's 1.xml, and the content shown is the XML read back
        // from it.
        Assert.Equal(folder + "/1.xml", Text("m_FilePath"));
        Assert.Equal("<aaa att=\"9009\" />", Text("m_FileContent"));
        Assert.True(File.Exists(folder + "/1.xml"));
    }

    [Fact]
    public void ScreenshotsArePngsOfTheCaptureSize()
    {
        ScreenShotUtil.Shot();
        Run("wait 0.1");
        // Shot writes at the 720 by 1200 capture size after a frame's wait.
        Assert.Equal(new[] { 720, 1200 }, PngSize(ScreenShotUtil.GetPicturePath()));
        File.Delete(ScreenShotUtil.GetPicturePath());

        ScreenShotUtil.ShotScreen();
        Run("wait 0.1");
        // ShotScreen captures a frame; SavePicture writes it and returns the path.
        Assert.Equal(folder + "/screenshot.png", ScreenShotUtil.SavePicture());
        Assert.Equal(new[] { 720, 1200 }, PngSize(folder + "/screenshot.png"));
        // One captured frame is saved once.
        File.Delete(folder + "/screenshot.png");
        // A second save of the same frame writes nothing, so the deleted file stays gone.
        ScreenShotUtil.SavePicture();
        Assert.False(File.Exists(folder + "/screenshot.png"));
    }

    [Fact]
    public void CombineChildrenMakesOneMeshPerMaterial()
    {
        Run("wait 0.02");
        Transform blocks = host.Find("Blocks").transform;
        // Each source renderer named block is disabled once its mesh is merged.
        Assert.All(blocks.GetComponentsInChildren<MeshRenderer>().Where(r => r.name.StartsWith("block")), r => Assert.False(r.enabled));
        Mesh[] combined = blocks.GetComponentsInChildren<MeshFilter>().Where(f => f.name == "Combined mesh").Select(f => f.sharedMesh).ToArray();
        // Two combined meshes, one per material, with 4 and 8 vertices; the 4-vertex one reaches x
        // 3.
        Assert.Equal(new[] { 4, 8 }, combined.Select(m => m.vertices.Length).OrderBy(n => n));
        Assert.Equal(3, combined.Single(m => m.vertices.Length == 4).vertices.Max(v => v.x));
    }

    [Fact]
    public void OutlineAddsFourShadowCopies()
    {
        OutlineEx outline = host.Find("Title").GetComponent<OutlineEx>();
        Mesh text = Scene.Quad();
        outline.ModifyMesh(text);
        // The 6-vertex quad grows to 30 vertices, the original plus four copies.
        Assert.Equal(30, text.vertices.Length);
        Assert.Equal(30, text.triangles.Length);
        // Vertex 2 of the first copy, at index 8, is moved two units along x.
        Assert.Equal(new Vector3(2, 0, 0).ToString(), text.vertices[6 + 2].ToString());
        Assert.Equal(0.5f, text.colors[29].a, 2);

        // Disabled, the outline leaves the mesh as it is.
        outline.enabled = false;
        outline.ModifyMesh(text);
        Assert.Equal(30, text.vertices.Length);
    }

    [Fact]
    public void Utilities()
    {
        // GetRandoms(5, 10, 15) returns each of 10 to 14 once, in any order.
        Assert.Equal(Enumerable.Range(10, 5), LTUtils.GetRandoms(5, 10, 15).OrderBy(n => n));
        Assert.Equal(7, LTUtils.GetRandom(new[] { 7 }));
        // ChangeLayers sets layer 11 on the runner and on every child, inactive ones included.
        LTUtils.ChangeLayers(Runner, 11);
        Assert.All(Runner.GetComponentsInChildren<Transform>(true), t => Assert.Equal(11, t.gameObject.layer));
        LTUtils.CaptureCamera(Camera.main, new Rect(0, 0, 48, 80), folder + "/capture.png");
        Assert.Equal(new[] { 48, 80 }, PngSize(folder + "/capture.png"));
        // The render texture is only rect-sized, so an offset rect gives the same whole picture.
        LTUtils.CaptureCamera(Camera.main, new Rect(10, 20, 48, 80), folder + "/offset.png");
        Assert.Equal(File.ReadAllBytes(folder + "/capture.png"), File.ReadAllBytes(folder + "/offset.png"));

        var target = new GameObject("target").transform;
        // The target rotates itself, started by button 0 and stopped by button 1; the half-second
        // between gives 20 × 30 / 60 = 10 degrees of y.
        target.gameObject.AddComponent<RotateTest>().m_Target = target;
        Run("wait 0.5");
        EngineLoop.MouseButtonDown(0);
        Run("wait 0.5");
        EngineLoop.MouseButtonDown(1);
        Run("wait 0.5");
        Assert.Equal(20 * 30 / 60f, target.rotation.eulerAngles.y, 1);

        StartRun();
        Transform pushed = new GameObject("pushed").AddComponent<MoveControl>().transform;
        Run("wait 0.5");
        // MoveControl pushes the object to between x 6 and 13.2 × 0.52 in half a second.
        Assert.InRange(pushed.position.x, 6, 13.2f * 0.52f);

        GameObject block = Block("move", new Vector3(60, -3, 0));
        // The block starts at y −3 and moves to y 1 in 0.5 seconds, with its floor collider off on
        // the way and on once it arrives.
        block.AddComponent<AutoMoveControl>().Init(new Vector3(60, 1, 0), Runner, 60, 0.5f, true);
        Run("wait 0.1");
        Assert.False(block.transform.GetChild(0).GetComponent<BoxCollider>().enabled);
        Assert.InRange(block.transform.position.y, -3, 1);
        Run("wait 0.5");
        Assert.Equal(1, block.transform.position.y);
        Assert.True(block.transform.GetChild(0).GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void BallTapPanelsShowHideAndGoBack()
    {
        // Settings replaces StartUI, and Back brings StartUI back and logs its init.
        Run("click StartUI SettingsBtn_OnClick");
        Assert.True(Shown("SettingsUI"));
        Assert.False(Shown("StartUI"));
        Run("click SettingsUI BackBtn_OnClick");
        Assert.True(Shown("StartUI"));
        Assert.Contains("StartUI init", Log);
        Assert.False(Shown("SettingsUI"));

        Run("click EndUI StartBtn_OnClick");
        // EndUI refuses to act while hidden; after hiding StartUI and showing EndUI the start
        // button swaps them.
        Assert.Contains("EndUI is not on screen", Log);
        host.Find("StartUI").GetComponent<GameUIPanel>().Hide();
        Find<BallTap.UI.EndUI>().Show();
        Run("click EndUI StartBtn_OnClick");
        Assert.True(Shown("StartUI"));
        Assert.False(Shown("EndUI"));

        Find<BallTap.UI.RoundUI>().SetScore("12");
        Assert.Equal("12", Find<BallTap.UI.RoundUI>().m_ScoreUI.text);
    }

    private static T Find<T>()
    {
        // Single throws unless exactly one such component exists, inactive objects included.
        return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).Single();
    }

    [Theory]
    [InlineData("hello")]
    [InlineData("跳一跳 1000 coins, ä€")]
    [InlineData("")]
    public void DesRoundTrip(string text)
    {
        Assert.Equal(text, Cryptography.DES.DESDecrypt(Cryptography.DES.DESEncrypt(text)));
    }
}
