// Stand-in for Unity's UnityEngine: only the members that the project's scripts call, doing the engine's part plainly.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine {
  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z = 0.0f) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
  }

  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
  }

  public struct Rect {
    public Rect(float x, float y, float width, float height) { }
  }

  // Unity's null test: a destroyed object equals null
  public class Object {
    public string name;
    internal bool destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    // the object goes at the end of the frame
    public static void Destroy(Object obj) {
      // Only a GameObject is queued. Destroying a component does nothing in this stub, unlike
      // Unity, which removes the component.
      if (obj is GameObject g && g != null) {
        Engine.doomed.Add(g);
      }
    }

    /// <summary>
    /// Children are not copied, and the components are shallow copies that keep the original's
    /// awoken and started flags. Unity instead clones the whole hierarchy and calls Awake on the
    /// clone.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
      GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
      clone.transform.position = original.transform.position;
      foreach (Component c in original.components.Where(c => !(c is Transform))) {
        Component copy = (Component)c.MemberwiseClone();
        copy.gameObject = clone;
        clone.components.Add(copy);
      }
      return clone;
    }
  }

  public class GameObject : Object {
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      transform = AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() {
      T c = new T { gameObject = this };
      components.Add(c);
      return c;
    }

    public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// A component without the method is skipped quietly, unlike Unity, whose default SendMessage
    /// logs an error when nothing receives it.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
      foreach (Component c in components.ToArray()) {
        Engine.Call(c, methodName, value);
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
  }

  // position only: rotations here are about y and move no children
  public class Transform : Component {
    private Vector3 localPosition;
    private Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 eulerAngles;
    /// <summary>
    /// This is always world up in this stub, whereas in Unity it follows the object's rotation.
    /// </summary>
    public Vector3 up => new Vector3(0, 1, 0);
    public Transform root => parentTransform == null ? this : parentTransform.root;
    public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

    public Vector3 position {
      get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
      set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    // a child keeps its place, then moves with its parent
    public Transform parent {
      get => parentTransform;
      set {
        Vector3 p = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
        position = p;
      }
    }
  }

  public class RectTransform : Component { public Vector2 sizeDelta; }
  public class Behaviour : Component { public bool enabled = true; }

  public class MonoBehaviour : Behaviour {
    internal bool awoken, started;

    public void StartCoroutine(string methodName) {
      StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null));
    }

    // runs to its first yield at once, as Unity does
    public void StartCoroutine(IEnumerator routine) {
      Engine.Routine r = new Engine.Routine { owner = this, it = routine };
      Engine.routines.Add(r);
      Engine.Step(r);
    }
  }

  public class WaitForSeconds {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class Camera : Behaviour { }
  public class Light : Behaviour { }
  public class AudioClip : Object { }
  public class Material : Object { }
  public class Renderer : Component { public Material material; }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool loop;
    /// <summary>
    /// Play and Stop do nothing in this stub, so no sound plays, unlike Unity.
    /// </summary>
    public void Play() { }
    public void Stop() { }
  }

  /// <summary>
  /// Velocity and gravity never move the body in this stub, unlike Unity's physics.
  /// </summary>
  public class Rigidbody : Component {
    public Vector3 velocity, angularVelocity;
    public bool useGravity = true;
  }

  // a box of the given size around its object
  public class Collider : Component {
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;
  }

  public class Collision { public GameObject gameObject; }

  public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
  }

  public struct RaycastHit {
    public Collider collider;
    public Vector3 point;
  }

  public static class Physics {
    // the nearest box along the ray on the mask's layers; a box around the origin is not hit
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
      hit = new RaycastHit();
      float best = maxDistance;
      float[] o = Engine.Axes(ray.origin), d = Engine.Axes(ray.direction);
      foreach (Collider c in Engine.Live<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
        float[] p = Engine.Axes(c.transform.position), s = Engine.Axes(c.size);
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        for (int a = 0; a < 3; a++) {
          float t1 = (p[a] - s[a] / 2 - o[a]) / d[a], t2 = (p[a] + s[a] / 2 - o[a]) / d[a];
          near = Math.Max(near, Math.Min(t1, t2));
          far = Math.Min(far, Math.Max(t1, t2));
        }
        if (near >= 0 && near <= far && near <= best) {
          best = near;
          hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
        }
      }
      return hit.collider != null;
    }
  }

  // the driver presses a button or key for one frame: it goes down and up in it
  public static class Input {
    public static Vector3 mousePosition;
    internal static HashSet<string> pressed = new HashSet<string>();
    public static void Press(string name) => pressed.Add(name);
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    public static bool GetKeyUp(KeyCode key) => pressed.Contains(key.ToString());
  }

  public enum KeyCode { S, R, T, Escape }

  public static class Time {
    public static float deltaTime = 0.02f;
    public static float time;
  }

  public static class Random {
    private static System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
  }

  public static class Debug {
    public static void Log(object message) => Console.Error.WriteLine(message);
  }

  public static class Screen {
    /// <summary>
    /// The size is a fixed 640 by 480, unlike Unity, which reports the window's size.
    /// </summary>
    public static int width = 640, height = 480;
  }

  public static class Application {
    public static bool quitAsked;
    public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    /// <summary>
    /// Only records the request and the program goes on running, unlike Unity's Quit in a built
    /// player.
    /// </summary>
    public static void Quit() => quitAsked = true;
  }

  public class Texture : Object { public int width, height; }

  public class Texture2D : Texture {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }

    // takes the PNG's size from its header
    public bool LoadImage(byte[] data) {
      width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
      height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
      return true;
    }
  }

  public class Sprite : Object {
    public Texture2D texture;
    /// <summary>
    /// The rect and pivot are ignored in this stub, unlike Unity.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
  }

  public enum CursorMode { ForceSoftware }

  public static class Cursor {
    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
  }

  public class SerializeField : Attribute { }
}
