using UnityEngine;

// Places the target circle at a random point of the catcher's reach, in target mode
public class StartScript : MonoBehaviour {
  public GameObject TargetCircle;
  public GameObject Catcher;
  private Vector3 sPos;

  private void Start() {
    sPos = Catcher.transform.position;
    if (TitleManager.Mode == 1) {
      Resetting();
    }
  }

  public void Resetting() {
    GameObject targetCircle = Instantiate(TargetCircle);
    targetCircle.transform.position = sPos + new Vector3(Random.Range(0.0f, 3.95f), TargetCircle.transform.position.y - sPos.y, Random.Range(0.0f, 4.0f));
  }
}
