using UnityEngine;

// Lights the prize under the catcher, and puts its own material back
public class MeterialChanger : MonoBehaviour {
  public Material ChangeMaterial;
  private Material defaultMaterial;

  private void Awake() {
    defaultMaterial = GetComponent<Renderer>().material;
  }

  public void MaterialChanged() {
    GetComponent<Renderer>().material = ChangeMaterial;
  }

  public void MaterialReset() {
    GetComponent<Renderer>().material = defaultMaterial;
  }
}
