using UnityEngine;
using UnityEngine.SceneManagement;

public class GetPrizeManager : MonoBehaviour {
  public static bool PrizeGet;
  public static int UniModeCounter;
  public static int PrizeGetCounter;
  private bool compleate;

  // sent by GetCamera when all the prizes are got: then R restarts and T goes to the title
  private void Compleate() {
    compleate = true;
  }

  private void Update() {
    if (compleate && Input.GetKeyDown(KeyCode.R)) {
      SceneManager.LoadScene(1);
    }
    else if (compleate && Input.GetKeyDown(KeyCode.T)) {
      SceneManager.LoadScene(0);
    }
  }
}
