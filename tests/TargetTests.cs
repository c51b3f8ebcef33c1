/*
 * Checks target mode, where a circle is placed at start and a drop is scored by ClickAccuracy's
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CraneTests;

// Target mode, through the example's scene
public class TargetTests {
  [Fact]
  public void PercentageIsFullAtTheCentreAndNoneFromTheRadiusOut() {
    Game.Build("target");
    ClickAccuracy accuracy = GameObject.Find("GameManager").GetComponent<ClickAccuracy>();
    Vector3 centre = GameObject.Find("TargetCircle(Clone)").transform.position;
    // Height is ignored, and the results fit a radius of 0.5: an x, z offset of (0.15, 0.2) is
    // 0.25 away, giving 100·(1 − 0.25/0.5) = 50.
    Assert.Equal(100.0f, accuracy.CalcPercentage(centre + new Vector3(0, 1.4f, 0)), 3);
    Assert.Equal(50.0f, accuracy.CalcPercentage(centre + new Vector3(0.15f, 0, 0.2f)), 3);
    Assert.Equal(0.0f, accuracy.CalcPercentage(centre + new Vector3(0, 0, 0.5f)), 3);
    Assert.Equal(0.0f, accuracy.CalcPercentage(centre + new Vector3(-2, 0, 0)), 3);
  }

  [Fact]
  public void AMissedDropShowsItsPercentageAndPlacesANewCircle() {
    Game.Build("target");
    GameObject circle = GameObject.Find("TargetCircle(Clone)");
    Text percentage = GameObject.Find("PercentageText").GetComponent<Text>();
    // Four quick presses end both sweeps near the start and then drop, so the catcher misses and a
    // score is shown.
    Run("press Fire1", "press Fire1", "press Fire1", "press Fire1", "wait 5.6");
    Assert.True(percentage.enabled && percentage.text.EndsWith("%"));
    Run("wait 17");
    Assert.False(percentage.enabled);
    Assert.True(circle == null);
    Assert.NotNull(GameObject.Find("TargetCircle(Clone)"));
  }
}
