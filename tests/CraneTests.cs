/*
 * Drives the crane scene with text commands and checks where the catcher goes, what it lights and
 * what it carries. Each test first rebuilds the scene with Game.Build, passing an empty, "simple"
 * or "target" argument. It then feeds commands through Run, which hands them to Game.Command in
 * order and reads back the Catcher's position. The tests share static state such as
 * CatcherScript.moveFlag, so the assembly attribute below turns off parallel running.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The crane's jobs, through the example's scene
public class CraneTests {
  /// <summary>
  /// Commands run one after another, so a wait only covers the time after the presses listed before
  /// it, and the position is read after the last command.
  /// </summary>
  internal static Vector3 Run(params string[] commands) {
    foreach (string c in commands) Game.Command(c);
    return GameObject.Find("Catcher").transform.position;
  }

  [Fact]
  public void NormalRoundSweepsXThenZThenDropsAndComesBack() {
    Game.Build("");
    Vector3 x = Run("press Fire1", "wait 2", "press Fire1", "wait 1");
    // After the first sweep the catcher has moved along x only, so z is still exactly 0.
    Assert.True(x.x > 0.4f && x.z == 0.0f);
    Vector3 z = Run("press Fire1", "wait 2", "press Fire1");
    Assert.True(z.z > 0.4f && z.x == x.x);
    Assert.True(CatcherScript.moveFlag);
    Vector3 down = Run("wait 5.6");
    Assert.True(down.y < 0.0f && down.x == x.x);
    Vector3 back = Run("wait 17");
    // After the drop and the return, the catcher is back at its start (0, 1, 0) and moveFlag is
    // cleared.
    Assert.Equal(new Vector3(0, 1, 0), back);
    Assert.False(CatcherScript.moveFlag);
  }

  [Fact]
  public void SimpleModeDropsAtTheSecondPress() {
    Game.Build("simple");
    // In simple mode the second press already starts the drop, so z never moves and is still 0
    // when the catcher is below the floor.
    Vector3 x = Run("press Fire1", "wait 2", "press Fire1", "wait 0.1");
    Assert.True(CatcherScript.moveFlag);
    Vector3 down = Run("wait 5.6");
    Assert.True(down.y < 0.0f && down.x == x.x && down.z == 0.0f);
  }

  [Fact]
  public void KeySBringsTheCatcherBackForANewRound() {
    Game.Build("");
    Run("press Fire1", "wait 2", "press S");
    Assert.Equal(new Vector3(0, 1, 0), Run("wait 3.1"));
    Assert.True(Run("press Fire1", "wait 1").x > 0.2f);
  }

  [Fact]
  public void ThePrizeUnderTheCatcherIsLit() {
    Game.Build("");
    Material Shown(string name) => GameObject.Find(name).GetComponent<Renderer>().material;
    Run("press Fire1", "wait 4");
    Assert.Same(Game.Lit, Shown("Donuts 1 (1)"));
    Run("wait 1");
    Assert.Same(Game.Lit, Shown("Cake(Clone)"));
    Assert.NotSame(Game.Lit, Shown("Donuts 1 (1)"));
    Run("wait 2");
    Assert.NotSame(Game.Lit, Shown("Cake(Clone)"));
  }

  [Fact]
  public void ALiftedPrizeIsHeldAndRidesBack() {
    Game.Build("simple");
    Run("press Fire1", "wait 5.2", "press Fire1", "wait 12.6", "move Cake(Clone) 1.3 0.7 0", "wait 1");
    GameObject cake = GameObject.Find("Cake(Clone)");
    Assert.Same(GameObject.Find("Catcher").transform, cake.transform.parent);
    Run("wait 9");
    Assert.Equal("(0.00, 0.70, 0.00)", cake.transform.position.ToString());
  }

  [Fact]
  public void TheBarsFollowTheCatcher() {
    Game.Build("");
    Vector3 c = Run("press Fire1", "wait 2", "press Fire1", "press Fire1", "wait 2");
    Assert.Equal(new Vector3(c.x, 2, -1), GameObject.Find("catcherDepthBar").transform.position);
    Assert.Equal(new Vector3(-1, 2, c.z), GameObject.Find("catcherSideBar").transform.position);
  }
}
