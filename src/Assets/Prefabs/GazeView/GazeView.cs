/*
 * Records the mouse position every physics step as gaze samples. When the user stops, it writes
 * them to a CSV in the data path's log folder and hands an integer copy to a worker thread that
 * runs two Calc_Class passes. FixedUpdate drives everything: it samples while countstop is 0. When
 * heatmap_flag is raised, first by GazeViewStop and later by the worker, FixedUpdate freezes
 * sampling, starts the analysis once and schedules DelayMethod. DelayMethod loads the two PNGs
 * named after playDate into the image and line canvases. A second stop request, from Escape or a
 * button, reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Threading;
using System;	//DateTime
using System.Text;
using UnityEngine.UI;
using HeatMap_Calc;

public class GazeView : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts can read or clear the samples. Index i in Eyepos_x, Eyepos_y and
    /// GameTime belongs to the same physics step.
    /// </summary>
    public static List<float> Eyepos_x = new List<float>();
    public GameObject image_canvas;
    public GameObject line_canvas;

    public static List<float> Eyepos_y = new List<float>();
    private float timer;
    private string filename;
    private string fileDate;
    private string playDate;
    private string playTime;
    private int time;
    private bool read_flag;
    private Thread thread;
    private int count = 0;
    private int countend;
    private int countstop = 0;
    private List<float> GameTime = new List<float>();
    public static int stagenum;
    private int flag = 1;
    private int see = 0;
    private Text HeatmapText;
    private bool thisstage_flag;
    private bool debugBool;
    private bool once;
    private Sprite image_bak;
    private Sprite line_bak;
    private Texture2D heatmapImage;
    private Texture2D lineImage;
    public Texture2D CursorImage;
    private Vector2 hotspot;

    [SerializeField] private Exe_Awake exe;

    /// <summary>
    /// Set from outside. FixedUpdate answers it by rerunning Start and then clears it.
    /// </summary>
    public static bool Reset_Data = false;
    public bool createPrimitive = false;
    private string panelNum;
    public Camera camera;
    private Vector3[] positionArray;

    private int[,] pos_calc;
    private int[] resolution;
    private int datacount;

    /// <summary>
    /// A value of 1 asks FixedUpdate to start the analysis and the image load. GazeViewStop sets
    /// it, and ThreadWork sets it again when done, which makes FixedUpdate schedule a second
    /// DelayMethod so the finished PNGs get loaded.
    /// </summary>
    private int heatmap_flag;

    /// <summary>
    /// Counts GazeViewStop calls: 0 means recording, 1 means results are shown.
    /// </summary>
    private int process;
    [SerializeField] private Text text;
    [SerializeField] private GameObject GazeViewButton;
    [SerializeField] private GameObject Text_ONOFF;
    [SerializeField] private GameObject GameModeButton;
    [SerializeField] private Text[] textUI;

    /// <summary>
    /// 入力したデータの解析
    /// </summary>
    private void CreateHeatMap() {
      
      Debug.Log("CreateHeatmap");
      datacount = Eyepos_x.Count;
      // The samples are copied to ints on the main thread before the worker starts, and no samples
      // are added meanwhile, so the worker reads a fixed set. The cast truncates, e.g. 512.7
      // becomes 512.
      pos_calc = new int[Eyepos_x.Count, 2];
      resolution = new int[2];
      // Must be filled before EyeLog runs, because its header row reads resolution.
      resolution[0] = Screen.width;
      resolution[1] = Screen.height;

      EyeLog();                                         	//.csvファイルの作成

      for (int i = 0; i < Eyepos_x.Count; i++) {
        pos_calc[i, 0] = (int)Eyepos_x[i];
        pos_calc[i, 1] = (int)Eyepos_y[i];
      }

      thread = new Thread(ThreadWork);
      thread.Start();                                   //ヒートマップの作成
    }

    private void Awake()
    {
        Reset_Data = false;
        // A hotspot of 16,16 puts the click point 16 pixels right of and below the cursor
        // texture's top-left corner. ForceSoftware draws the cursor in software.
        hotspot = new Vector2(16f, 16f);
        Cursor.SetCursor(CursorImage, hotspot, CursorMode.ForceSoftware);
    }

    void Start()
    {
      // Timestamp that names the CSV and the PNGs read back later, so all output of one run shares
      // a prefix.
      playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
      playTime = DateTime.Now.ToString();
      debugBool = false;

      // Sizes both overlay canvases to the screen in pixels, the same space Input.mousePosition
      // uses.
      image_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
      line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

      count = 0;                                //試行回数　csvファイルの終点
      timer = 0;                                //試行時間
      countstop = 0;

      Eyepos_x = new List<float>();
      Eyepos_y = new List<float>();
      read_flag = false;                        //ヒートマップの読み込み用
    }

    //読み込みの開始
    IEnumerator DelayMethod(float delay) {
      // The delay gives the worker time to run. The first load starts 2 s after the stop request,
      // and the call scheduled when the worker finishes loads the completed images.
      yield return new WaitForSeconds(delay);
      heatmapImage = ReadPng(Application.dataPath + "/log/" + playDate + "_Heatmap.png");
      lineImage = ReadPng(Application.dataPath + "/log/" + playDate + "_Line.png");
      this.image_canvas.SetActive(true);
      this.line_canvas.SetActive(true);
      Sprite texture_sprite = Sprite.Create(heatmapImage, new Rect(0, 0, heatmapImage.width, heatmapImage.height), Vector2.zero);
      // Yielding a plain object resumes on the next frame, so the two sprites are created a frame
      // apart.
      yield return texture_sprite;
      Sprite line_sprite = Sprite.Create(lineImage, new Rect(0, 0, lineImage.width, lineImage.height), Vector2.zero);
      yield return line_sprite;
      this.image_canvas.GetComponent<Image>().sprite = texture_sprite;
      this.line_canvas.GetComponent<Image>().sprite = line_sprite;
    }

    //ギブアップ
    public void GazeViewStop() {
      // The first call ends recording and shows the result controls, and the second loads scene 0.
      // Later calls only increment process.
      if (process == 0) {
        heatmap_flag = 1;
        this.GazeViewButton.SetActive(false);
        this.Text_ONOFF.SetActive(true);
        this.text.text = "END";
        this.GameModeButton.SetActive(true);
        exe.ClickedGazeBtn();
      }
      else if (process == 1) {
        SceneManager.LoadScene(0);
      }
      process++;
    }

    public void TextDead() {
      // flag alternates between 1 and -1, so calls alternate between hiding every text and the
      // mode button and showing them again.
      if (this.flag == 1) {
        for (int i = 0; i < textUI.Length; i++) {
          if (textUI[i].enabled) {
            textUI[i].enabled = false;
          }
        }
        this.GameModeButton.SetActive(false);
      } 
      else {
        for (int i = 0; i < textUI.Length; i++) {
          if (!textUI[i].enabled) {
            textUI[i].enabled = true;
          }
        }
        this.GameModeButton.SetActive(true);
      }
      flag *= -1;
    }

    private void Update() {
      if (Input.GetKeyUp(KeyCode.Escape)) {
        GazeViewStop();
      }
    }

    public void GameMode_Push(int num) {
      // Values 0 and 1 load those scenes; any other value quits.
      if (num == 0) {
        SceneManager.LoadScene(0);
      }
      else if (num == 1) { 
        SceneManager.LoadScene(1);
      }
      else {
        Application.Quit();
      }
    }

	//FixedUpdateで視点取得
    void FixedUpdate()
    {
      if (countstop == 0) {
        Debug.Log("EyePos");
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the samples
        // get times 0.020, 0.040, 0.060 and so on.
        timer += Time.deltaTime;	//1試行の増加
        GameTime.Add(timer);        //試行リストに追加
        Eyepos_x.Add(Input.mousePosition.x);        //視点x座標リストに追加
        Eyepos_y.Add(Input.mousePosition.y);		//視点y座標リストに追加
        count++;                    //試行数を増やす
      }

      // countstop makes the analysis run once, while the coroutine part runs every time the flag
      // is raised.
      if (heatmap_flag == 1) { //切り替え
        if (countstop == 0) {
          Debug.Log("countstop");
          // countend includes the sample taken earlier in this same step.
          countend = count;         //試行数を終点とする(csvファイル作成用)
          CreateHeatMap();		    //ヒートマップの作成スタート
          read_flag = true;
          countstop = 1;
        }

        //ダブルリクエスト防止のため
        Debug.Log("heatmap_flag == 1");
        Debug.Log(playDate);
        StartCoroutine(DelayMethod(2.0f));	//csv,ヒートマップの作成後の画像の読み込み開始(ディレイをかける必要がある)
        heatmap_flag = 0;			//切り替える
      }
      if (Reset_Data) { //切り替え
        // Rerunning Start gives a new playDate and empty coordinate lists, and it resets count,
        // timer and countstop, so sampling resumes.
        Start();
        Reset_Data = false;
      }
    }

    void OnGUI()
    {
    }

	//.csvファイルの作成
	private void EyeLog()
    {
      Debug.Log("EyeLog");
      string filepath = Application.dataPath + "/log";
      if (!Directory.Exists(filepath)) {
        Directory.CreateDirectory(filepath);
      }
      Encoding enc = Encoding.GetEncoding("UTF-8");
      // Opened in append mode, so a second write with the same playDate adds to the existing file.
      StreamWriter streamWriter = new StreamWriter(Application.dataPath + "/log/" + playDate + ".csv", true, enc);

      //書き込み
      streamWriter.WriteLine(resolution[0].ToString() + "," + resolution[1].ToString() + "," + datacount.ToString() + "," + 30);

      // The header row holds screen width, height, sample count and the constant 30 that
      // ThreadWork also passes to Calc. Each row after it holds the time to three decimals, then x
      // and y.
      for (int j = 0; j < countend; j++) {
        streamWriter.Write(GameTime[j].ToString("f3"));
        streamWriter.Write(",");
        streamWriter.Write(Eyepos_x[j]);
        streamWriter.Write(",");
        streamWriter.Write(Eyepos_y[j]);
        streamWriter.WriteLine("");
      }
      streamWriter.Flush();
      streamWriter.Close();

    }

	//ヒートマップの作成
    void ThreadWork()
    {
      Debug.Log("ThreadWork");
      Calc_Class calc = new Calc_Class();

      // The two passes differ only in their boolean flags and share the snapshot, resolution,
      // count and playDate. They run one after the other on this thread.
      calc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate);
      calc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate);

      // Read by FixedUpdate on the main thread to schedule the image load.
      heatmap_flag = 1;  //貼り付ける
    }

	//ヒートマップの読み込み
    public static Texture2D ReadPng(string path)
    {
      Debug.Log("readpng");
      byte[] oPngBin = ReadPngFile(path);
      // A PNG stores its width at byte 16 and its height at byte 20 as 4-byte big-endian values in
      // the IHDR chunk. For example, bytes 00 00 07 80 give 7*256+128 = 1920.
      int nPos = 16;

      int nWidth = 0;
      for (int i = 0; i < 4; i++) {
        nWidth = nWidth * 256 + oPngBin[nPos++];
      }

      int nHeight = 0;
      for (int i = 0; i < 4; i++) {
        nHeight = nHeight * 256 + oPngBin[nPos++];
      }

      Texture2D oTexture = new Texture2D(nWidth, nHeight);
      // LoadImage decodes the whole file and resizes the texture to the decoded image size.
      oTexture.LoadImage(oPngBin);

      return oTexture;
    }

    private static byte[] ReadPngFile(string path)
    {
      Debug.Log("readpngfile");
      FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
      BinaryReader bin = new BinaryReader(fileStream);
      // Reads the whole file at once. The int cast limits the read to int.MaxValue bytes.
      byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

      bin.Close();

      return values;
    }

    private static Texture ReadTexture(string path, int width, int height)
    {
      Debug.Log("readtexture");
      byte[] oPngBin = ReadPngFile(path);

      // Takes its size from the caller, but LoadImage then resizes the texture to the decoded
      // image.
      Texture2D texture2d = new Texture2D(width, height);
      texture2d.LoadImage(oPngBin);

      return texture2d;
    }

}
