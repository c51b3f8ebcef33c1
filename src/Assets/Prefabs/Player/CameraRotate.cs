/*
 * Holds one static float for other scripts and has no behaviour.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {
  public static float timeDeg;
}
