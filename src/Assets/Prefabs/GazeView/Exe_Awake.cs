using UnityEngine;

public class Exe_Awake : MonoBehaviour {
  public void ClickedGazeBtn() {
  }
}
