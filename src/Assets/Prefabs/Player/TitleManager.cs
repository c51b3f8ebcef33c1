using UnityEngine;

// The game's mode, chosen on the title scene
public class TitleManager : MonoBehaviour {
  public static bool SimpleMode;
  public static int Mode;
}
