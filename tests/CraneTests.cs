using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The crane's jobs, through the example's scene
public class CraneTests {
  private static Vector3 Run(params string[] commands) {
    foreach (string c in commands) Game.Command(c);
    return GameObject.Find("Catcher").transform.position;
  }

  [Fact]
  public void NormalRoundSweepsXThenZThenDropsAndComesBack() {
    Game.Build("");
    Vector3 x = Run("press Fire1", "wait 2", "press Fire1", "wait 1");
    Assert.True(x.x > 0.4f && x.z == 0.0f);
    Vector3 z = Run("press Fire1", "wait 2", "press Fire1");
    Assert.True(z.z > 0.4f && z.x == x.x);
    Assert.True(CatcherScript.moveFlag);
    Vector3 down = Run("wait 5.6");
    Assert.True(down.y < 0.0f && down.x == x.x);
    Vector3 back = Run("wait 17");
    Assert.Equal(new Vector3(0, 1, 0), back);
    Assert.False(CatcherScript.moveFlag);
  }
}
