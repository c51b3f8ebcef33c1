/*
 * Moves prizes by command into the prize hole and follows what the scene does next: which camera
 * is on, where the prize is shown, whether it counts, and the completion text and keys. The static
 * GetCamera.GetPrizeCount and SceneManager.sceneAsked carry results for the assertions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CraneTests;

// Prize get, capsule and completion, through the example's scene
public class PrizeTests {
  private static bool On(string camera) => GameObject.Find(camera).GetComponent<Camera>().enabled;
  private static Text Center => GameObject.Find("CenterText").GetComponent<Text>();

  [Fact]
  public void AGotPrizeIsShownTurningThenGoesAndCountsOncePerName() {
    Game.Build("");
    GameObject cake = GameObject.Find("Cake(Clone)");
    Run("move Cake(Clone) 0 -0.6 0", "wait 0.1");
    Assert.True(On("getCamera") && !On("Main Camera"));
    Assert.Equal("Drop", GameObject.Find("PrizeHole").GetComponent<AudioSource>().clip.name);
    Assert.Equal(1, GetCamera.GetPrizeCount);
    Run("wait 1.5");
    Assert.True(On("RotateCamera") && GameObject.Find("RotateSpotlight").GetComponent<Light>().enabled);
    // The got prize is placed at (20, 0.57, 21) in front of the rotate camera, and it turns about
    // y there.
    Assert.Equal("(20.00, 0.57, 21.00)", cake.transform.position.ToString());
    Assert.True(cake.transform.eulerAngles.y > 0.0f);
    Run("wait 3.1");
    Assert.True(cake == null && On("Main Camera") && GameObject.Find("PushYourSwitchText") != null);
    // Another Cake(Clone) dropped after the first one is gone still switches the cameras, but the
    // count stays at 1.
    Run("move Cake(Clone) 0 -0.6 0", "wait 0.1");
    Assert.True(On("getCamera"));
    Assert.Equal(1, GetCamera.GetPrizeCount);
  }

  [Fact]
  public void TheChocoCapsuleOpensWithItsText() {
    Game.Build("");
    Transform choco = GameObject.Find("Choco").transform;
    Run("move Choco 0 -0.6 0", "wait 2");
    Assert.True(choco.Find("TopHerfSphere").position.y - choco.position.y > 0.1f);
    Assert.True(choco.Find("ButtomHerfSphere").position.y - choco.position.y < -0.1f);
    Assert.True(Center.enabled);
    Assert.Equal("チョコレート\nゲット！", Center.text);
  }

  [Fact]
  public void TheSeventhPrizeCompletesThenRAndTAskForTheirScenes() {
    Game.Build("");
    Run("press R");
    // Seven names are dropped five seconds apart. No scene is asked for before completion, so the
    // early press of R has no effect, and only the R pressed afterwards asks for scene 1.
    foreach (string name in new[] { "Donuts 1 (1)", "Cake(Clone)", "HamEgg(Clone)", "Pudding(Clone)", "Cookie(Clone)", "Candy(Clone)", "Choco" }) {
      Run($"move {name} 0 -0.6 0", "wait 5");
    }
    Assert.Equal(-1, SceneManager.sceneAsked);
    Assert.Equal("コンプリート\nおめでとう", Center.text);
    Assert.Equal("[esc] : Exit [R] : Restart [T] : Title", GameObject.Find("RestartText").GetComponent<Text>().text);
    Run("press R");
    Assert.Equal(1, SceneManager.sceneAsked);
    Run("press T");
    Assert.Equal(0, SceneManager.sceneAsked);
  }
}
