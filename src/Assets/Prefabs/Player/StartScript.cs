using UnityEngine;

public class StartScript : MonoBehaviour {
  public void Resetting() {
  }
}
