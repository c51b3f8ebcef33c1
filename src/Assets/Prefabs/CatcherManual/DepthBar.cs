/*
 * Makes a bar follow one axis of the catcher's position every frame, keeping its other coordinates
 * fixed at where it started. Start picks the axis from the object's name, and Update applies it.
 */
using UnityEngine;

public class DepthBar : MonoBehaviour
{
  private Vector3 barPos;
  private Vector3 sPos;
  public GameObject CatcherGameObject;
  /// <summary>
  /// 0 follows the catcher's x and 1 follows its z. A name matching neither keeps the default 0, so
  /// the bar follows x.
  /// </summary>
  private int flag;
  
    
    void Start()
    {
      sPos = transform.position;
      if (this.gameObject.name == "catcherDepthBar") {
        flag = 0;
      }
      else if (this.gameObject.name == "catcherSideBar") {
        flag = 1;
      }
    }

    
    void Update()
    {
      barPos = CatcherGameObject.transform.position;
      if (flag == 0) {
        transform.position = new Vector3(barPos.x, sPos.y, sPos.z);
      }
      else if (flag == 1) {
        transform.position = new Vector3(sPos.x, sPos.y, barPos.z);
      }
      
    }
}
