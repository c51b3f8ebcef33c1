using UnityEngine;

public class ChildColliderTrigger : MonoBehaviour {
  private GameObject parent;
  private void Start() {
    parent = this.gameObject.transform.root.gameObject;
  }

  //This function is going to be called from child's collider object and we are going to move the message to the parent's
  //RedirectedOnCollisionStay function
  public void OnCollisionStay(Collision collision) {
    parent.SendMessage("RedirectedOnCollisionStay", collision);
  }
}
