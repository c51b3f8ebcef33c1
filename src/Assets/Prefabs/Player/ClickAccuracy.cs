using UnityEngine;

// How near the catcher came to the target circle's centre, in x and z
public class ClickAccuracy : MonoBehaviour {
  public float Radius;

  // 100 at the centre, 0 at the radius and beyond, and with no circle
  public float CalcPercentage(Vector3 pos) {
    GameObject targetCircle = GameObject.Find("TargetCircle(Clone)");
    if (targetCircle == null) {
      return 0.0f;
    }
    Vector3 d = pos - targetCircle.transform.position;
    return System.Math.Max(0.0f, 100.0f * (1.0f - (float)System.Math.Sqrt(d.x * d.x + d.z * d.z) / Radius));
  }
}
