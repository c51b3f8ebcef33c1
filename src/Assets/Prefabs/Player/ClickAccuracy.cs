using UnityEngine;

public class ClickAccuracy : MonoBehaviour {
  public float CalcPercentage(Vector3 pos) {
    return 0.0f;
  }
}
