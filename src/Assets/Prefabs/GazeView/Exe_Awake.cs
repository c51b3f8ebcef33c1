using System.Diagnostics;
using UnityEngine;

// Starts the eye tracker's program with the game, and closes it when the gaze view ends
public class Exe_Awake : MonoBehaviour {
  public string ExePath;
  private Process process;

  private void Awake() {
    process = Process.Start(ExePath);
  }

  public void ClickedGazeBtn() {
    process.Kill();
  }
}
