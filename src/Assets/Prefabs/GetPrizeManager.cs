using UnityEngine;

public class GetPrizeManager : MonoBehaviour {
  public static bool PrizeGet;
  public static int UniModeCounter;
  public static int PrizeGetCounter;
}
