using UnityEngine;

public class OpenCupsel : MonoBehaviour {
  public float speed;
}
