/*
 * Drives a claw through a cycle of Fire1 presses, tracked by pushCount modulo 4. The first press
 * starts a back-and-forth sweep along x, the second stops it, and the third starts a sweep along z
 * from the stopped position. The fourth starts sPosMove, a timed coroutine that lowers the claw to
 * the prize below, closes the arm, lifts, carries any held prize back to the start and resets the
 * cycle. FixedUpdate raycasts downward each step to highlight the prize below and remember the hit
 * point for the descent. Static flags such as prizeGetFlag and compleateFlag are set by GetCamera
 * and checked by Update before accepting a press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CatcherScript : MonoBehaviour {
  
  private Vector3 sPos;
  private Vector3 deltaPos;

  private float xMovement;
  private float zMovement;

  private const float SPEEDADD = 0.001f;
  /// <summary>
  /// Distance moved per physics step during a sweep. It is static, so a value set elsewhere
  /// persists across scene loads.
  /// </summary>
  public static float MoveSpeed = 0.005f;
  /// <summary>
  /// Press phase: 1 sweeps x, 2 has x stopped, 3 sweeps z, and 0 is idle or descending.
  /// </summary>
  public static int pushCount;
  public static bool prizeGetFlag;
  public static bool moveFlag;
  public static bool compleateFlag;
  public static bool isfirst;

  private AudioSource audioSource;
  public AudioClip DepthAudioClip;
  public AudioClip DownAudioClip;
  public AudioClip UpAudioClip;

  private GameObject ColGameObject;

  /// <summary>
  /// Sweep direction: 1 and 2 are +x and -x, 3 and 4 are +z and -z, and 0 means not yet set.
  /// </summary>
  private int directionNum;

  public GameObject SpeedSlider;
  public Slider SpeedSlider_slider;
  public GameObject TextPanel;

  public GameObject PushYourSwitchText;

  /// <summary>
  /// Point where the downward ray last hit a prize; its y sets the descent depth.
  /// </summary>
  private Vector3 targetObjectPos;
  private Vector3 collisionScale;
  private string oldHitObjectName;
  private GameObject oldHitObject;

  private bool raycastStop;
  private MeterialChanger _MeterrialChanger;
  private bool MaterialChanged;

  public ClickAccuracy ClickAccuracy;
  public Text AccuracyText;
  public Text PercentageText;

  public StartScript StartScript;

  private bool backFirstPosition;


  private void Start() {
    audioSource = GetComponent<AudioSource>();
    prizeGetFlag = false;
    // Starting point that every sweep offset and every return is measured from.
    sPos = transform.position;    
    pushCount = 0;
    moveFlag = false;
    compleateFlag = false;
    isfirst = false;
    SpeedSlider_slider.value = MoveSpeed;
    SpeedSlider.SetActive(false);
    TextPanel.SetActive(false);
    targetObjectPos = new Vector3(0.0f, -0.3f);
    collisionScale = new Vector3(0.0f, 0.0f, 0.0f);
    raycastStop = false;
    MaterialChanged = false;
    GameObject.Find("CenterText").GetComponent<Text>().enabled = false;
    CameraRotate.timeDeg = 360.0f;
    AccuracyText.enabled = false;
    PercentageText.enabled = false;
    backFirstPosition = false;
  }


  private void Update() {
    // A press counts only when the claw is idle, no prize is being shown, the set is not complete
    // and no return is running.
    if (Input.GetButtonDown("Fire1") && moveFlag == false && prizeGetFlag == false && compleateFlag == false && backFirstPosition == false) {              
      pushCount++;
      audioSource.Stop();
      PushDown();

      // isfirst is static, so the slider and panel are shown only on the first press after Start.
      if (isfirst == false) {
        SpeedSlider.SetActive(true);
        TextPanel.SetActive(true);
        isfirst = true;
      }            
    }
    // S sends the claw home in any phase after the first press, as long as it is not descending.
    if (Input.GetKeyDown(KeyCode.S) && moveFlag == false && pushCount != 0) {
      backFirstPosition = true;
      StartCoroutine("ReStart");
    }
  }


  private void FixedUpdate() {
    
    Ray ray = new Ray(transform.position, -transform.up);
    RaycastHit hit;
    // While raycastStop is set during a descent, the hit is ignored, so the target and highlight
    // stay fixed.
    if (Physics.Raycast(ray, out hit, 10000, 9) && raycastStop == false) {
      if (hit.collider.gameObject.tag == "Prize" || hit.collider.gameObject.tag == "Choco") {
        // Only one prize is highlighted at a time: moving onto another prize resets the previous
        // one. MaterialChanged keeps MaterialChanged() from being called every step on the same
        // prize.
        if (oldHitObject != hit.collider.gameObject && oldHitObject != null) {
          oldHitObject.GetComponent<MeterialChanger>().MaterialReset();
          MaterialChanged = false;
        }                
        oldHitObject = hit.collider.gameObject;        
        targetObjectPos = hit.point;        
        if (MaterialChanged == false) {
          hit.collider.gameObject.GetComponent<MeterialChanger>().MaterialChanged();
          MaterialChanged = true;
        }        
      }
      else if (hit.collider.gameObject.tag == "floor" && oldHitObject != hit.collider.gameObject && oldHitObject != null) {
        // When the ray reaches the floor after a prize, the previous prize's highlight is reset.
        oldHitObject.GetComponent<MeterialChanger>().MaterialReset();
        MaterialChanged = false;
      }      
    }

    // Runs every physics step; the remainder, not the raw count, picks the phase.
    if (pushCount % 4 == 0) {
      
    }
    else if (pushCount % 4 == 1) {
      PushOne();
      PushYourSwitchText.SetActive(false);
    }
    else if (pushCount % 4 == 2) {
      // Simple mode skips the z sweep: pushCount 2 becomes 0 and PushDown starts the descent at
      // once.
      if (TitleManager.SimpleMode) {
        pushCount = 0;
        PushDown();
      }
      else {
        PushYourSwitchText.SetActive(true);
      }      
    }
    else if (pushCount % 4 == 3) {
      PushTwo();
      PushYourSwitchText.SetActive(false);
    }

      
  }


  private void PushOne() {
    // The position is applied before xMovement changes, so it lags by one step.
    transform.position = sPos + new Vector3(xMovement, 0.0f);
    if (directionNum == 0) {
      directionNum = 1;
    }
    
    if (pushCount == 1) {
      switch (directionNum) {
        case 1:
          // With MoveSpeed 0.005, x reaches 3.95 after about 790 steps, then spends one step
          // turning, so x stays in 0 to 3.95 give or take one step.
          if (xMovement < 3.95f) {
            xMovement += MoveSpeed;
          }
          else {
            directionNum = 2;
          }
          break;

        case 2:
          if (xMovement > 0) {
            xMovement -= MoveSpeed;
          }
          else {
            directionNum = 1;
          }
          break;
      }
    }
    else {
      // Any other count with remainder 1, such as 5, is moved on by one and handed to PushDown.
      pushCount++;
      PushDown();      
    }
  }


  private void PushTwo() {        
    if (pushCount == 3) {
      // Coming from the x phase, directionNum is 1 or 2, so the z sweep always starts forward.
      if (directionNum != 3 && directionNum != 4) {
        directionNum = 3;
      }

      switch (directionNum) {
        case 3:
          if (zMovement < 4.0f) {
            zMovement += MoveSpeed;
          }
          else {
            directionNum = 4;
          }
          break;

        case 4:
          if (zMovement > 0.0f) {
            zMovement -= MoveSpeed;
          }
          else {
            directionNum = 3;
          }
          break;
      }
    }
    else {
      deltaPos = transform.position;
      PushDown();      
    }

    // deltaPos was captured when pushCount reached 3, so x is held while z changes.
    transform.position = deltaPos + new Vector3(0.0f, 0.0f, zMovement);
  }


  private void PushDown() {              
    // Called right after Update increments pushCount; remainder 2 needs no action here.
    if (pushCount % 4 == 0) {
      // Zeroed so the next cycle starts from sPos with no offset.
      xMovement = zMovement = 0.0f;
      moveFlag = true;
      StartCoroutine("sPosMove");
    }
    else if (pushCount % 4 == 1) {
      audioSource.clip = DepthAudioClip;
      audioSource.Play();

    }
    else if (pushCount % 4 == 3) {
      deltaPos = transform.position;
      audioSource.Play();
    }
  }


  /// <summary>
  /// Fixed timeline of 22.5 s of waits: 1 s for the arm to open, 4.5 s down, 3 s to close, 5 s up,
  /// 7 s back to sPos, then 2 s before new presses are allowed.
  /// </summary>
  private IEnumerator sPosMove() {
    // Counts are taken before the grab; comparing them at the end tells whether this attempt
    // caught anything.
    int prizeCountBefore = GetCamera.GetPrizeCount;
    int uniModeCountBefore = GetPrizeManager.UniModeCounter;
    raycastStop = true;
    if (oldHitObject != null) {
      oldHitObject.GetComponent<MeterialChanger>().MaterialReset();
    }
    audioSource.clip = DownAudioClip;
    audioSource.Play();
    directionNum = 1;
    // Starting a coroutine runs it up to its first yield, so pushCount is already 0 when PushDown
    // returns.
    pushCount = 0;
    Vector3 origin_pos = this.transform.position;
    // A target below -0.39 is raised to -0.39, and the claw descends to 0.85 of the target y, so
    // -0.39 gives -0.3315.
    if (targetObjectPos.y < -0.39f) {
      targetObjectPos.y = -0.39f;
    }
    
    MovingArm.OpenArmFlag = true;
    yield return new WaitForSeconds(1f);
    iTween.MoveTo(gameObject, new Vector3(transform.position.x, targetObjectPos.y * 0.85f, transform.position.z), 4.5f);
    yield return new WaitForSeconds(4.5f);
    if (TitleManager.Mode == 1) {
      PercentageText.text = ClickAccuracy.CalcPercentage(transform.position).ToString("N0") + "%";      
      AccuracyText.enabled = true;
      PercentageText.enabled = true;
    }
    MovingArm.armRotateFlag = true;
    yield return new WaitForSeconds(3f);
    audioSource.Stop();
    audioSource.clip = UpAudioClip;
    audioSource.Play();
    iTween.MoveTo(gameObject, origin_pos, 5f);
    // The up move takes 5 s; ClearedUp is raised after 4 s, 1 s before the move ends.
    yield return new WaitForSeconds(4f);        
    JudgePrize.ClearedUp = true;
    yield return new WaitForSeconds(1f);
    audioSource.Stop();
    audioSource.loop = false;
    audioSource.clip = DepthAudioClip;
    audioSource.Play();
    // Hold runs at the top, before the return, so a grabbed prize rides back with the claw.
    Hold();    
    
    iTween.MoveTo(gameObject, sPos, 7f);
    yield return new WaitForSeconds(4f);    
    JudgePrize.ClearedUp = false;
    yield return new WaitForSeconds(3f);
    audioSource.Stop();
    audioSource.loop = true;
    // Unless a new hit arrives before the next descent, the target y is 0, so the claw descends to
    // 0.
    targetObjectPos = new Vector3(0.0f, 0.0f);
    raycastStop = false;
    MaterialChanged = false;
    AccuracyText.enabled = false;
    PercentageText.enabled = false;    
    yield return new WaitForSeconds(2f);
    JudgePrize.NextCapture = true;
    moveFlag = false;

    
    // On a miss, counted by distinct names in normal mode or by UniModeCounter in simple mode, the
    // prompt shows again. In mode 1 the target circle is removed and Resetting is called.
    if (TitleManager.SimpleMode == false && GetCamera.GetPrizeCount == prizeCountBefore) {
      PushYourSwitchText.SetActive(true);
      if (TitleManager.Mode == 1) {
        GameObject targetCircle = GameObject.Find("TargetCircle(Clone)");
        GameObject.Destroy(targetCircle);
        StartScript.Resetting();
      }
    }
    else if (TitleManager.SimpleMode == true && GetPrizeManager.UniModeCounter == uniModeCountBefore) {
      PushYourSwitchText.SetActive(true);
      if (TitleManager.Mode == 1) {
        GameObject targetCircle = GameObject.Find("TargetCircle(Clone)");
        GameObject.Destroy(targetCircle);
        StartScript.Resetting();
      }
    }
      
  }

  
  /// <summary>
  /// Return on the S key: resets the cycle and moves back to sPos over 3 s. backFirstPosition
  /// blocks Fire1 until it finishes.
  /// </summary>
  private IEnumerator ReStart() {
    audioSource.Stop();
    pushCount = 0;
    xMovement = zMovement = 0.0f;
    iTween.MoveTo(gameObject, sPos, 3f);
    yield return new WaitForSeconds(3f);
    // directionNum 0 lets PushOne pick +x again on the next sweep.
    directionNum = 0;
    raycastStop = false;
    MaterialChanged = false;
    moveFlag = false;    
    backFirstPosition = false;
    PushYourSwitchText.SetActive(true);
  }


  /// <summary>
  /// Receives collisions forwarded by child colliders through SendMessage and keeps the last
  /// touched object tagged Prize.
  /// </summary>
  private void RedirectedOnCollisionStay(Collision collision) {
    //In here we are getting the actual object which is colliding and assigning it to ColGameObject
    if (collision.gameObject.tag == "Prize" && ColGameObject != collision.gameObject) {
      ColGameObject = collision.gameObject;
    }
  }


  private void Hold() {
    if (ColGameObject) {      
      // Only a prize above y 0.45 when the claw is at the top is parented to the claw and carried
      // home.
      if (ColGameObject.transform.position.y > 0.45f) {        
        ColGameObject.transform.parent = transform;        
      }
    }
  }
}
