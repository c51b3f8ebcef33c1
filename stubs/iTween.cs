// Stand-in for the iTween plugin: MoveTo moves the object in a straight line to the point over the time given.
using UnityEngine;

public class iTween : MonoBehaviour {
  private Vector3 from;
  private Vector3 to;
  private float duration;
  private float elapsed;

  // a new move takes over from the one running
  public static void MoveTo(GameObject target, Vector3 position, float time) {
    iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
    tween.from = target.transform.position;
    tween.to = position;
    tween.duration = time;
    tween.elapsed = 0.0f;
  }

  private void Update() {
    if (elapsed >= duration) return;
    elapsed += Time.deltaTime;
    transform.position = from + (to - from) * (elapsed >= duration ? 1.0f : elapsed / duration);
  }
}
