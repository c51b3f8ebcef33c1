/*
 * Acts on prizes entering its trigger. It switches from the main camera to a catch camera, counts
 * distinct prize names toward completion and queues the object. Update then runs a timed display
 * sequence keyed by cameraFlag. State 1 waits showDelay seconds, then PrizeShow moves the prize in
 * front of the rotating camera and spins it. State 2 waits showTime, then AfterPrizeShow destroys
 * the prize and either shows the next queued one or restores the play view and enters state 3.
 * Static flags are shared with CatcherScript, GetPrizeManager and TitleManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetCamera : MonoBehaviour {
  
  private Camera getCamera;
  private Camera mainCamera;  
  private Camera rotateCamera;
  private Light rotateLight;

  /// <summary>
  /// 0 is idle, 1 is waiting to show, 2 is showing, 3 is finished and waiting for Fire1.
  /// </summary>
  private int cameraFlag;

  /// <summary>
  /// Number of caught objects waiting to be shown. It is also the next free slot in
  /// getPrizeGameObject.
  /// </summary>
  private int prizecount;  
  private Vector3 CameraPos;
  /// <summary>
  /// Three slots. The newest prize sits at prizecount - 1 and is shown first.
  /// </summary>
  private GameObject[] getPrizeGameObject = new GameObject[3];

  public AudioClip MedetaiAudioClip;
  public AudioClip DropAudioClip;
  private AudioSource audioSource;

  /// <summary>
  /// Count of distinct prize names caught in normal mode; seven or more marks completion.
  /// </summary>
  public static int GetPrizeCount;
  private float timer;
  private float showDelay = 1.5f;
  private float showTime = 3.0f;

  public GameObject SpeedSlider;
  public GameObject TextPanel;
  public GameObject PushYourSwitchText;

  public static List<string> GetPrizeName;

  private bool breakPoint;

  public Text RestartText;


  void Start() {
    GetPrizeCount = 0;

    audioSource = GetComponent<AudioSource>();    

    GameObject rotateObject = GameObject.Find("RotateCamera");
    // Position of the rotating camera, captured once; prizes are placed relative to it.
    CameraPos = rotateObject.transform.position;
    rotateCamera = rotateObject.GetComponent<Camera>();
    getCamera = GameObject.Find("getCamera").GetComponent<Camera>();
    mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    rotateLight = GameObject.Find("RotateSpotlight").GetComponent<Light>();

    cameraFlag = 0;

    GetPrizeName = new List<string>();

    breakPoint = false;
  }

  
  void Update() {
    // Fire1 clears the catch flag and returns to idle only in state 3 while prizeGetFlag is still
    // set.
    if (CatcherScript.prizeGetFlag == true && cameraFlag != 0) {
      if (Input.GetButtonDown("Fire1")) {
        Debug.Log("GetCamera");
        if (cameraFlag == 3) {          
          CatcherScript.prizeGetFlag = false;
          cameraFlag = 0;
        }
      }
    }

    if (cameraFlag == 1) {      
      // timer is zeroed after each step, so each stage measures its own wait: state 1 lasts 1.5 s
      // and state 2 lasts 3 s.
      timer += Time.deltaTime;
      if (timer >= showDelay) {        
        PrizeShow();
        timer = 0.0f;
      }
    }
    else if (cameraFlag == 2) {
      timer += Time.deltaTime;
      if (timer >= showTime) {
        AfterPrizeShow();
        timer = 0.0f;
      }
    }
  }


  public void OnTriggerEnter(Collider other) {
    if (other.transform.tag == "Prize" || other.transform.tag == "Choco") {
      mainCamera.enabled = false;
      getCamera.enabled = true;

      audioSource.clip = DropAudioClip;
      audioSource.Play();
      
      Debug.Log(other.gameObject.name);
      if (TitleManager.SimpleMode == false) {
        // A name already in GetPrizeName sets breakPoint, so two catches named "Cake(Clone)" add
        // one to the count. breakPoint is cleared afterward for the next catch.
        if (GetPrizeCount > 0) {
          for (int i = 0; i < GetPrizeName.Count; i++) {
            Debug.Log(GetPrizeName[0]);
            if (GetPrizeName[i] == other.gameObject.name) {              
              breakPoint = true;
            }
          }
          if (breakPoint == false) {
            GetPrizeName.Add(other.gameObject.name);
            GetPrizeCount++;
          }
        }
        else {
          Debug.Log("else");
          GetPrizeName.Add(other.gameObject.name);
          GetPrizeCount++;
        }
        breakPoint = false;

        GetPrizeManager.PrizeGet = true;
      }

      // Simple mode counts every catch in UniModeCounter, duplicates included.
      if (TitleManager.SimpleMode == true) {
        GetPrizeManager.UniModeCounter++;
      }


      Debug.Log("<color = blue>Getcount: " + GetPrizeCount.ToString());
      // The object is queued in both modes, whether or not its name is a duplicate.
      getPrizeGameObject[prizecount] = other.gameObject;
      prizecount++;
      PrizeGet();

    }
  }


  private void PrizeGet() {
    CatcherScript.prizeGetFlag = true;
    mainCamera.enabled = false;
    getCamera.enabled = true;
    SpeedSlider.SetActive(false);
    TextPanel.SetActive(false);

    cameraFlag = 1;
    
    
    // Seven distinct names set the complete flag, which PrizeShow checks to end the sequence.
    if (GetPrizeCount >= 7) {
      CatcherScript.compleateFlag = true;
    }
    // In mode 1 the target marker is removed once a prize is caught.
    if (TitleManager.Mode == 1) {
      GameObject targetCircle = GameObject.Find("TargetCircle(Clone)");
      GameObject.Destroy(targetCircle);
    }
  }


  private void PrizeShow() {

    rotateCamera.enabled = true;
    getCamera.enabled = false;
    audioSource.clip = MedetaiAudioClip;
    audioSource.Play();
    rotateLight.enabled = true;
    // On completion, the congratulation text and restart keys appear and the Prize object receives
    // Compleate. The sequence then stops at state 0 without moving the prize.
    if (CatcherScript.compleateFlag) {
      GameObject.Find("CenterText").GetComponent<Text>().text = "コンプリート\nおめでとう";
      GameObject.Find("CenterText").GetComponent<Text>().enabled = true;
      RestartText.text = "[esc] : Exit [R] : Restart [T] : Title";
      GameObject.Find("Prize").SendMessage("Compleate");
      cameraFlag = 0;
      return;
    }
    cameraFlag = 2;
    // Stops physics motion and zeroes rotation so the prize sits still 1 unit ahead of the camera
    // and 0.3 below it. The specially named objects get lower offsets of 0.53 or 0.43.
    getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().velocity = Vector3.zero;
    getPrizeGameObject[prizecount - 1].transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    getPrizeGameObject[prizecount - 1].transform.position = CameraPos + new Vector3(0.0f, -0.3f, 1.0f);

    if (getPrizeGameObject[prizecount - 1].name == "Donuts 1 (1)") {
      getPrizeGameObject[prizecount - 1].transform.position = CameraPos + new Vector3(0.0f, -0.53f, 1.0f);
    }
    else if (getPrizeGameObject[prizecount - 1].name == "Cake(Clone)" || getPrizeGameObject[prizecount - 1].name == "HamEgg(Clone)") {
      getPrizeGameObject[prizecount - 1].transform.position = CameraPos + new Vector3(0.0f, -0.43f, 1.0f);
    }

    // Gravity is turned off so the prize stays in place while RotateObject spins it.
    getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().useGravity = false;
    getPrizeGameObject[prizecount - 1].AddComponent<RotateObject>();
    if (getPrizeGameObject[prizecount - 1].transform.tag == "Choco") {
      // The two halves get opposite speeds, 0.01 and -0.01, so they move apart.
      getPrizeGameObject[prizecount - 1].transform.Find("TopHerfSphere").gameObject.AddComponent<OpenCupsel>();
      getPrizeGameObject[prizecount - 1].transform.Find("TopHerfSphere").gameObject.GetComponent<OpenCupsel>().speed = 0.01f;
      getPrizeGameObject[prizecount - 1].transform.Find("ButtomHerfSphere").gameObject.AddComponent<OpenCupsel>();
      getPrizeGameObject[prizecount - 1].transform.Find("ButtomHerfSphere").gameObject.GetComponent<OpenCupsel>().speed = -0.01f;
      GameObject.Find("CenterText").GetComponent<Text>().text = "チョコレート\nゲット！";
      GameObject.Find("CenterText").GetComponent<Text>().enabled = true;
    }
  }


  private void AfterPrizeShow() { 
    // Destroys the prize just shown. If more are queued, PrizeGet returns to state 1 for the next
    // one, so prizes are shown newest first.
    GetPrizeManager.PrizeGetCounter++;
    Object.Destroy(getPrizeGameObject[prizecount - 1]);   
    prizecount--;
    if (prizecount > 0) {
      PrizeGet();
    }
    else {
      // With the queue empty, the main view and UI return and the flag that blocks new claw moves
      // is released.
      mainCamera.enabled = true;
      rotateCamera.enabled = false;
      rotateLight.enabled = false;      
      SpeedSlider.SetActive(true);
      TextPanel.SetActive(true);
      PushYourSwitchText.SetActive(true);
      CatcherScript.prizeGetFlag = false;
      cameraFlag = 3;
      GameObject.Find("CenterText").GetComponent<Text>().enabled = false;
    }

  }
}
