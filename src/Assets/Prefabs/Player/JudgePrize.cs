/*
 * Holds two static flags for other scripts and defines no methods.
 */
using UnityEngine;

public class JudgePrize : MonoBehaviour {
  public static bool ClearedUp;
  public static bool NextCapture;
}
