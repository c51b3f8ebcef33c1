// Stand-in for the Unity engine's player loop, physics step and scene list, driven by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Engine {
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> doomed = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    private static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
    private static int frames;

    internal class Routine {
      public MonoBehaviour owner;
      public IEnumerator it;
      public float at;
    }

    // an empty scene at time 0
    public static void Reset() {
      objects.Clear();
      doomed.Clear();
      routines.Clear();
      inside.Clear();
      Input.pressed.Clear();
      Input.mousePosition = Vector3.zero;
      frames = 0;
      Time.time = 0;
      SceneManagement.SceneManager.sceneAsked = -1;
      Application.quitAsked = false;
    }

    /// <summary>
    /// Awake and Start run here at the top of the next frame, unlike Unity, where Awake runs as
    /// soon as the component is added to an active object.
    /// </summary>
    public static void Frame() {
      List<MonoBehaviour> live = Behaviours();
      foreach (MonoBehaviour b in live.Where(b => !b.awoken)) {
        b.awoken = true;
        Call(b, "Awake", null);
      }
      foreach (MonoBehaviour b in live.Where(b => !b.started)) {
        b.started = true;
        Call(b, "Start", null);
      }
      foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate", null);
      PhysicsStep();
      foreach (MonoBehaviour b in Behaviours()) Call(b, "Update", null);
      foreach (Routine r in routines.ToArray()) {
        if (r.owner == null) {
          routines.Remove(r);
        }
        else if (r.owner.gameObject.activeInHierarchy && Time.time >= r.at - 0.001f) {
          Step(r);
        }
      }
      Input.pressed.Clear();
      foreach (GameObject g in doomed) Kill(g);
      doomed.Clear();
      // In this stub time advances by a fixed deltaTime per frame, with no real time measured,
      // unlike Unity.
      Time.time = ++frames * Time.deltaTime;
    }

    private static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled).ToList();

    // the components of the active objects
    internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

    private static void Kill(GameObject g) {
      foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
      g.transform.parent = null;
      g.destroyed = true;
      g.components.ForEach(c => c.destroyed = true);
      objects.Remove(g);
    }

    // a script's exception is written out and the frame goes on
    internal static void Call(Component c, string method, object arg) {
      MethodInfo m = c.GetType().GetMethod(method, Any);
      if (m == null) return;
      try {
        m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
      }
      catch (TargetInvocationException e) {
        Console.Error.WriteLine(e.InnerException);
      }
    }

    internal static void Step(Routine r) {
      try {
        if (!r.it.MoveNext()) {
          routines.Remove(r);
          return;
        }
        r.at = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
      }
      catch (Exception e) {
        Console.Error.WriteLine(e);
        routines.Remove(r);
      }
    }

    internal static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

    private static bool Touching(Collider a, Collider b) {
      float[] pa = Axes(a.transform.position), pb = Axes(b.transform.position), sa = Axes(a.size), sb = Axes(b.size);
      return Enumerable.Range(0, 3).All(i => Math.Abs(pa[i] - pb[i]) <= (sa[i] + sb[i]) / 2);
    }

    // a trigger hears OnTriggerEnter once when a box comes in; touching solid boxes hear OnCollisionStay each step
    private static void PhysicsStep() {
      List<Collider> cols = Live<Collider>();
      HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
      for (int i = 0; i < cols.Count; i++) {
        for (int j = i + 1; j < cols.Count; j++) {
          Collider a = cols[i], b = cols[j];
          if (a.gameObject == b.gameObject || !Touching(a, b)) continue;
          // Trigger messages go out without any Rigidbody, unlike Unity, which needs one on either
          // object.
          if (a.isTrigger || b.isTrigger) {
            now.Add((a, b));
            if (inside.Contains((a, b))) continue;
            if (a.isTrigger) a.gameObject.SendMessage("OnTriggerEnter", b);
            if (b.isTrigger) b.gameObject.SendMessage("OnTriggerEnter", a);
          }
          else {
            a.gameObject.SendMessage("OnCollisionStay", new Collision { gameObject = b.gameObject });
            b.gameObject.SendMessage("OnCollisionStay", new Collision { gameObject = a.gameObject });
          }
        }
      }
      inside = now;
    }
  }
}
