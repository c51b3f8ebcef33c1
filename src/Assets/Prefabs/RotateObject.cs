using UnityEngine;

// Turns the got prize about y in front of the rotate camera
public class RotateObject : MonoBehaviour {
  private void Update() {
    transform.eulerAngles += new Vector3(0.0f, 1.0f, 0.0f);
  }
}
