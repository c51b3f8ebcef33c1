using UnityEngine;

public class MeterialChanger : MonoBehaviour {
  public void MaterialChanged() {
  }

  public void MaterialReset() {
  }
}
