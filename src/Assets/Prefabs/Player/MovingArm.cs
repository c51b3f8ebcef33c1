/*
 * Holds two static flags for other scripts and defines no methods.
 */
using UnityEngine;

public class MovingArm : MonoBehaviour {
  public static bool OpenArmFlag;
  public static bool armRotateFlag;
}
