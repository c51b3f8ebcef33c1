/*
 * Checks the gaze images in two ways. One test calls Calc_Class directly on fixed points. The
 * scene tests feed mouse positions and then check the tracker process, the log CSV, the images
 * shown and the scenes asked for through SceneManager.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using HeatMap_Calc;
using SkiaSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CraneTests;

// The gaze view: its images, and its run through the example's scene
public class GazeTests {
  private static GazeView View => GameObject.Find("GazeView").GetComponent<GazeView>();

  [Fact]
  public void TheHeatmapIsHotWhereMostLookedAndTheLineFollowsThePath() {
    int[,] pos = { { 100, 100 }, { 100, 100 }, { 100, 100 }, { 400, 300 } };
    new Calc_Class().Calc(pos, new[] { 640, 480 }, 4, 30, true, false, false, "rule");
    new Calc_Class().Calc(pos, new[] { 640, 480 }, 4, 30, false, true, false, "rule");
    using SKBitmap heatmap = SKBitmap.Decode("Assets/log/rule_Heatmap.png"), line = SKBitmap.Decode("Assets/log/rule_Line.png");
    // Calc flips y when it draws (row = height - 1 - y), so the point (100, 100) lands at row 480
    // - 1 - 100 = 379, and (400, 300) lands at row 179.
    SKColor hot = heatmap.GetPixel(100, 379), cool = heatmap.GetPixel(400, 179);
    // Three of the four points sit at (100, 100), so the weight there is the maximum, and the hue
    // 240·(1 − 1) = 0 is red. The lone point has a third of that weight, giving hue 160, nearer
    // blue.
    Assert.True(hot.Red > 200 && hot.Blue < 50 && hot.Alpha > 0);
    Assert.True(cool.Blue > cool.Red && cool.Alpha > 0);
    Assert.Equal(0, heatmap.GetPixel(100, 100).Alpha);
    // At exactly the radius, 30, the weight is 1 − 30/30 = 0, which is not added, so this pixel
    // stays transparent.
    Assert.Equal(0, heatmap.GetPixel(100 + 30, 379).Alpha);
    // The segment from (100, 379) to (400, 179) crosses x 250 halfway, at row 279. Row 200 at that
    // x is off the line.
    Assert.True(line.GetPixel(250, 279).Alpha > 0);
    Assert.Equal(0, line.GetPixel(250, 200).Alpha);
  }

  [Fact]
  public void EscapeEndsTheGazeViewAndShowsItsImages() {
    Game.Build("");
    Exe_Awake exe = GameObject.Find("GazeView").GetComponent<Exe_Awake>();
    Process tracker = (Process)Game.Field(exe, "process").GetValue(exe);
    Assert.False(tracker.HasExited);
    Run("mouse 100 100", "wait 1", "mouse 400 300", "wait 1", "press Escape");
    Assert.True(tracker.WaitForExit(5000));
    Assert.Null(GameObject.Find("GazeViewButton"));
    Assert.NotNull(GameObject.Find("GameModeButton"));
    Assert.Equal("END", GameObject.Find("GazeText").GetComponent<Text>().text);
    // The images are drawn on a worker thread, so this loop polls up to 100 times, sleeping and
    // advancing the scene each time, until the line sprite is set.
    for (int i = 0; i < 100 && View.line_canvas.GetComponent<Image>().sprite == null; i++) {
      Thread.Sleep(50);
      Run("wait 0.1");
    }
    Assert.Equal(640, View.image_canvas.GetComponent<Image>().sprite.texture.width);
    Assert.Equal(480, View.line_canvas.GetComponent<Image>().sprite.texture.height);
    string[] csv = File.ReadAllLines(Directory.GetFiles("Assets/log", "2*.csv").OrderBy(f => f).Last());
    Assert.Equal(int.Parse(csv[0].Split(',')[2]), csv.Length - 1);
    Assert.Equal("100,100", csv[30].Substring(csv[30].IndexOf(',') + 1));
    Run("press Escape");
    Assert.Equal(0, SceneManager.sceneAsked);
  }

  [Fact]
  public void TextDeadHidesTheTextsAndTheModeButtonThenShowsThem() {
    Game.Build("");
    Text push = GameObject.Find("PushYourSwitchText").GetComponent<Text>();
    Run("click TextDead");
    Assert.False(push.enabled);
    Run("click TextDead");
    Assert.True(push.enabled && GameObject.Find("GameModeButton") != null);
    Run("click TextDead");
    Assert.True(!push.enabled && GameObject.Find("GameModeButton") == null);
  }

  [Fact]
  public void ModeButtonsAskForTitleGameOrQuit() {
    Game.Build("");
    Run("click GameMode_Push 1");
    Assert.Equal(1, SceneManager.sceneAsked);
    Run("click GameMode_Push 0");
    Assert.Equal(0, SceneManager.sceneAsked);
    Assert.False(Application.quitAsked);
    Run("click GameMode_Push 2");
    Assert.True(Application.quitAsked);
  }
}
