// The start: builds the game scene as the Unity scene holds it and runs its frames from typed commands, as the engine would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in code and drives it from text commands. Build must run before Command or
/// Screen, because both read the ui, prizes and cameras lists that Build fills.
/// </summary>
public static class Game {
  /// <summary>
  /// When true, wait sleeps so that frames keep to real time and prints the screen every 50 frames.
  /// When false, frames run back to back.
  /// </summary>
  public static bool Paced;
  /// <summary>
  /// Screen counts a prize as lit only when its renderer holds this very instance.
  /// </summary>
  public static Material Lit;
  private static List<GameObject> ui, prizes;
  private static List<Camera> cameras;

  /// <summary>
  /// Any mode other than simple or target gives the default: not simple, Mode 0. Engine.Reset comes
  /// first so that a second Build starts from an empty scene at time 0.
  /// </summary>
  public static void Build(string mode) {
    Engine.Reset();
    TitleManager.SimpleMode = mode == "simple";
    TitleManager.Mode = mode == "target" ? 1 : 0;
    ui = new List<GameObject>();
    prizes = new List<GameObject>();
    Lit = new Material { name = "Lit" };

    GameObject slider = Make("SpeedSlider", 0, 0, 0);
    ui.Add(slider);
    Text panel = Ui("TextPanel", "1: x  2: stop  3: z  4: drop"), push = Ui("PushYourSwitchText", "Push your switch");
    Text restart = Ui("RestartText", ""), gazeText = Ui("GazeText", "");
    Ui("CenterText", "");

    // Screen names the first enabled camera in this list, and only Main Camera starts enabled.
    cameras = new List<Camera> { Make("Main Camera", 2, 3, -3).AddComponent<Camera>(), Make("getCamera", 0, 1, -1).AddComponent<Camera>(),
      Make("RotateCamera", 20, 1, 20).AddComponent<Camera>() };
    cameras[1].enabled = cameras[2].enabled = false;
    Make("RotateSpotlight", 20, 2, 21).AddComponent<Light>().enabled = false;

    // the floor and the prizes are on layer 0, which the catcher's ray sees
    Box(Make("Floor", 2, -0.9f, 2), 8, 1, 8).gameObject.tag = "floor";
    GameObject prize = Make("Prize", 0, 0, 0);
    prize.AddComponent<GetPrizeManager>();
    string[] names = { "Donuts 1 (1)", "Cake(Clone)", "HamEgg(Clone)", "Cake(Clone)", "Pudding(Clone)", "Cookie(Clone)", "Candy(Clone)", "Choco" };
    // These are the x and z of each prize. y is fixed at -0.25, so a 0.3 box spans -0.4 to -0.1
    // and rests on the floor's top face at -0.9 + 0.5 = -0.4.
    float[,] at = { { 1, 0 }, { 1.3f, 0 }, { 3, 0 }, { 1, 2 }, { 2, 2 }, { 3, 2 }, { 1.5f, 3.5f }, { 3, 3.5f } };
    for (int i = 0; i < names.Length; i++) {
      GameObject p = Make(names[i], at[i, 0], -0.25f, at[i, 1], prize.transform);
      p.tag = names[i] == "Choco" ? "Choco" : "Prize";
      Box(p, 0.3f, 0.3f, 0.3f);
      p.AddComponent<Rigidbody>();
      // The material is set before the first frame, so MeterialChanger's Awake records it as the
      // prize's own.
      p.AddComponent<Renderer>().material = new Material { name = names[i] };
      p.AddComponent<MeterialChanger>().ChangeMaterial = Lit;
      prizes.Add(p);
    }
    Make("TopHerfSphere", 3, -0.175f, 3.5f, prizes[7].transform);
    Make("ButtomHerfSphere", 3, -0.325f, 3.5f, prizes[7].transform);

    // the target prefab is an asset: it stays out of the running scene
    GameObject assets = Make("Assets", 0, 0, 0);
    // The inactive parent hides TargetCircle from Find. StartScript's clone has no parent, so it
    // is active and is found as TargetCircle(Clone).
    assets.SetActive(false);
    GameObject manager = Make("GameManager", 0, 0, 0);
    StartScript startScript = manager.AddComponent<StartScript>();
    startScript.TargetCircle = Make("TargetCircle", 0, -0.39f, 0, assets.transform);
    ClickAccuracy clickAccuracy = manager.AddComponent<ClickAccuracy>();
    // With radius 0.5, a catcher 0.25 from the circle's centre in x and z scores 100 * (1 - 0.25 /
    // 0.5) = 50.
    clickAccuracy.Radius = 0.5f;

    // the catcher and its arm are on layer 2, which the ray passes
    GameObject catcher = Make("Catcher", 0, 1, 0);
    catcher.layer = 2;
    // Make takes world coordinates and parenting keeps them, so the arm sits at world y 0.7, which
    // is 0.3 below the catcher.
    GameObject arm = Make("Arm", 0, 0.7f, 0, catcher.transform);
    arm.layer = 2;
    Box(arm, 0.4f, 0.4f, 0.4f);
    arm.AddComponent<ChildColliderTrigger>();
    catcher.AddComponent<AudioSource>();
    CatcherScript catcherScript = catcher.AddComponent<CatcherScript>();
    startScript.Catcher = catcher;
    catcherScript.DepthAudioClip = new AudioClip { name = "Depth" };
    catcherScript.DownAudioClip = new AudioClip { name = "Down" };
    catcherScript.UpAudioClip = new AudioClip { name = "Up" };
    catcherScript.SpeedSlider = slider;
    catcherScript.SpeedSlider_slider = slider.AddComponent<Slider>();
    catcherScript.TextPanel = panel.gameObject;
    catcherScript.PushYourSwitchText = push.gameObject;
    catcherScript.ClickAccuracy = clickAccuracy;
    catcherScript.AccuracyText = Ui("AccuracyText", "Accuracy");
    catcherScript.PercentageText = Ui("PercentageText", "");
    catcherScript.StartScript = startScript;
    Make("catcherDepthBar", 0, 2, -1).AddComponent<DepthBar>().CatcherGameObject = catcher;
    Make("catcherSideBar", -1, 2, 0).AddComponent<DepthBar>().CatcherGameObject = catcher;

    // The hole's box spans y -0.8 to -0.4 and the floor's box reaches up to -0.4. So the first
    // physics step already sends the hole OnTriggerEnter with the floor.
    GameObject hole = Make("PrizeHole", 0, -0.6f, 0);
    hole.layer = 2;
    Box(hole, 0.8f, 0.4f, 0.8f).isTrigger = true;
    hole.AddComponent<AudioSource>();
    GetCamera getCamera = hole.AddComponent<GetCamera>();
    getCamera.DropAudioClip = new AudioClip { name = "Drop" };
    getCamera.MedetaiAudioClip = new AudioClip { name = "Medetai" };
    getCamera.SpeedSlider = slider;
    getCamera.TextPanel = panel.gameObject;
    getCamera.PushYourSwitchText = push.gameObject;
    getCamera.RestartText = restart;

    GameObject gaze = Make("GazeView", 0, 0, 0);
    Exe_Awake exe = gaze.AddComponent<Exe_Awake>();
    exe.ExePath = Path.Combine(AppContext.BaseDirectory, "eyetracker.sh");
    GazeView gazeView = gaze.AddComponent<GazeView>();
    gazeView.image_canvas = Canvas("image_canvas");
    gazeView.line_canvas = Canvas("line_canvas");
    gazeView.CursorImage = new Texture2D(32, 32);
    Set(gazeView, "exe", exe);
    Set(gazeView, "text", gazeText);
    Set(gazeView, "GazeViewButton", Ui("GazeViewButton", "Gaze View").gameObject);
    // Hidden returns the object already inactive, so Screen leaves it out until something
    // activates it.
    Set(gazeView, "Text_ONOFF", Hidden(Ui("Text_ONOFF", "Text ON/OFF")));
    Set(gazeView, "GameModeButton", Hidden(Ui("GameModeButton", "Title / Retry / Quit")));
    Set(gazeView, "textUI", new[] { gazeText, panel, push });
    // One frame runs every Awake and Start, so Build returns at time 0.02 with the scene set up.
    Engine.Frame();
  }

  /// <summary>
  /// Coordinates are world ones, because the parent setter keeps the position that was set before
  /// it.
  /// </summary>
  private static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
    GameObject g = new GameObject(name);
    g.transform.position = new Vector3(x, y, z);
    g.transform.parent = parent;
    return g;
  }

  private static Collider Box(GameObject g, float x, float y, float z) {
    Collider c = g.AddComponent<Collider>();
    c.size = new Vector3(x, y, z);
    return c;
  }

  private static Text Ui(string name, string text) {
    GameObject g = Make(name, 0, 0, 0);
    ui.Add(g);
    Text t = g.AddComponent<Text>();
    t.text = text;
    return t;
  }

  private static GameObject Hidden(Text t) {
    t.gameObject.SetActive(false);
    return t.gameObject;
  }

  private static GameObject Canvas(string name) {
    GameObject g = Make(name, 0, 0, 0);
    ui.Add(g);
    g.AddComponent<RectTransform>();
    g.AddComponent<Image>();
    g.SetActive(false);
    return g;
  }

  // Unity's serializer sets the scene's private fields
  public static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
  private static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);
  /// <summary>
  /// Parsing uses the invariant culture, so 0.5 parses the same under any locale.
  /// </summary>
  private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

  // one command of the driver: wait, press, mouse, click, move
  public static void Command(string line) {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) return;
    switch (w[0]) {
      case "wait":
        Stopwatch clock = Stopwatch.StartNew();
        // The number of frames is the seconds divided by deltaTime, rounded. For example, wait 1
        // runs 50 frames, while wait 0.01 gives 0.5, which rounds to even 0, so no frame runs.
        for (int i = 1, n = (int)Math.Round(F(w[1]) / Time.deltaTime); i <= n; i++) {
          Engine.Frame();
          if (!Paced) continue;
          // Frame i is due i * 20 ms after the start, so this sleeps only the remaining gap, or
          // not at all when behind.
          Thread.Sleep(Math.Max(0, (int)(i * Time.deltaTime * 1000 - clock.ElapsedMilliseconds)));
          // Prints a progress line each second of game time, but not after the last frame, since
          // Main prints the screen after every command.
          if (i % 50 == 0 && i < n) Console.WriteLine(Screen());
        }
        break;
      case "press":
        // Input clears presses at the end of the frame, so the key is down for exactly this one
        // frame.
        Input.Press(w[1]);
        Engine.Frame();
        break;
      case "mouse":
        Input.mousePosition = new Vector3(F(w[1]), F(w[2]));
        break;
      case "click":
        // Calls the named GazeView method at once, passing an int when a third word is given. No
        // frame runs.
        GameObject.Find("GazeView").SendMessage(w[1], w.Length > 2 ? int.Parse(w[2]) : null);
        break;
      case "move":
        // The name is every word between the command and the last three numbers, so move Donuts 1
        // (1) 1 -0.25 0 finds Donuts 1 (1). An unknown name throws, and Main prints the message.
        GameObject.Find(string.Join(" ", w[1..^3])).transform.position = new Vector3(F(w[^3]), F(w[^2]), F(w[^1]));
        break;
      default:
        throw new ArgumentException("unknown command: " + w[0]);
    }
  }

  // one line of what the screen shows
  public static string Screen() {
    // A Text shows only when enabled and non-empty, an Image with a sprite shows its texture size,
    // and any other object shows its name.
    string Shown(GameObject g) => g.GetComponent<Text>() is Text t ? (t.enabled && t.text != "" ? $"{g.name} \"{t.text.Replace("\n", " ")}\"" : null)
      : g.GetComponent<Image>()?.sprite is Sprite s ? $"{g.name} {s.texture.width}x{s.texture.height}" : g.name;
    Camera camera = cameras.FirstOrDefault(c => c.enabled);
    // p != null uses Unity's null test, so destroyed prizes drop out.
    string lit = string.Join(", ", prizes.Where(p => p != null && p.GetComponent<Renderer>().material == Lit).Select(p => p.name));
    GameObject circle = GameObject.Find("TargetCircle(Clone)");
    // Only prizes whose direct parent is the Catcher count as held.
    string held = string.Join(", ", prizes.Where(p => p != null && p.transform.parent.gameObject.name == "Catcher").Select(p => p.name));
    // prizes shows UniModeCounter in simple mode and GetPrizeCount otherwise. scene shows - until
    // a scene load is asked, because Reset sets sceneAsked to -1.
    return $"{Time.time:F2}s catcher {GameObject.Find("Catcher").transform.position} bars x={GameObject.Find("catcherDepthBar").transform.position.x:F2} "
      + $"z={GameObject.Find("catcherSideBar").transform.position.z:F2} | camera {camera?.gameObject.name ?? "-"} | lit {(lit == "" ? "-" : lit)}{(held == "" ? "" : " | holding " + held)}{(circle == null ? "" : " | target " + circle.transform.position)} | "
      + string.Join(", ", ui.Where(g => g.activeInHierarchy).Select(Shown).Where(s => s != null))
      + $" | prizes {(TitleManager.SimpleMode ? GetPrizeManager.UniModeCounter : GetCamera.GetPrizeCount)} | scene {(SceneManager.sceneAsked < 0 ? "-" : SceneManager.sceneAsked.ToString())}"
      + (Application.quitAsked ? " | quit" : "");
  }
}
