using UnityEngine;

// Opens the capsule: moves its half by speed along y each frame
public class OpenCupsel : MonoBehaviour {
  public float speed;

  private void Update() {
    transform.position += new Vector3(0.0f, speed, 0.0f);
  }
}
