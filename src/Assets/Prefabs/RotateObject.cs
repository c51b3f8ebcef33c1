using UnityEngine;

public class RotateObject : MonoBehaviour {
}
