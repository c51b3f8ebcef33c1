// Stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement: only what the project's scripts call.
namespace UnityEngine.UI {
  public class Text : Behaviour { public string text = ""; }
  /// <summary>
  /// Setting value here stores any number, while Unity's Slider clamps it between its min and max.
  /// </summary>
  public class Slider : Behaviour { public float value; }
  public class Image : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement {
  // records the scene asked for: there are no other scenes here
  public static class SceneManager {
    public static int sceneAsked = -1;
    public static void LoadScene(int sceneBuildIndex) => sceneAsked = sceneBuildIndex;
  }
}
