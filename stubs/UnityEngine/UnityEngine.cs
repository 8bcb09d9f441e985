// A plain stand-in for the Unity engine: only the members that the game's scripts and its host
// program call. No rendering and no sound device; physics is 1x1 boxes, gravity and landing only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// True for any non-null reference; Unity also makes a destroyed object compare false.
		/// </summary>
		public static implicit operator bool (Object o) => (object)o != null;

		// A clone of a GameObject in the running scene, with shallow copies of its components.
		public static Object Instantiate (Object original) {
			var o = (GameObject)original;
			var g = new GameObject { tag = o.tag, layer = o.layer };
			g.components = o.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			g.components.ForEach(c => c.gameObject = g);
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();

		public GameObject () {
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Resume(routine);
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Vector3 position {
			// Adds only the parent's position; unlike Unity, the parent's rotation and scale do
			// not affect the child.
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Matrix4x4 {
		float[] m;
		public float this[int row, int column] => m[row * 4 + column];

		public static Matrix4x4 Scale (Vector3 v) {
			var s = new Matrix4x4 { m = new float[16] };
			s.m[0] = v.x; s.m[5] = v.y; s.m[10] = v.z; s.m[15] = 1;
			return s;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			var p = new Matrix4x4 { m = new float[16] };
			for (int i = 0; i < 16; i++)
				for (int k = 0; k < 4; k++)
					p.m[i] += a.m[i / 4 * 4 + k] * b.m[k * 4 + i % 4];
			return p;
		}
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs(f);
	}

	public static class Random {
		static System.Random source = new System.Random();
		public static int Range (int min, int max) => source.Next(min, max);
	}

	public class Camera : Component {
		/// <summary>
		/// An identity matrix here, where Unity's starts as a perspective or orthographic
		/// projection built from the camera's settings.
		/// </summary>
		public Matrix4x4 projectionMatrix = Matrix4x4.Scale(new Vector3(1, 1, 1));
		public Rect rect;
	}

	public class AudioSource : Component {
		public bool mute, isPlaying;
		public float pitch = 1;
		public AudioClip clip;
		/// <summary>
		/// Only raises the flag, which stays set; Unity's isPlaying is read-only and turns false
		/// when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class AudioClip : Object {}
	public class Sprite : Object {}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Animator : Component {
		Dictionary<string, float> values = new Dictionary<string, float>();
		public void SetFloat (string name, float value) => values[name] = value;
		public void SetBool (string name, bool value) => values[name] = value ? 1 : 0;
		public float GetFloat (string name) => values[name];
		public bool GetBool (string name) => values[name] != 0;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int (LayerMask mask) => mask.value;
		public static implicit operator LayerMask (int value) => new LayerMask { value = value };
	}

	public class Collider2D : Component {}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1, mass = 1;
		internal List<Collider2D> touching = new List<Collider2D>();

		public void AddForce (Vector2 force) {
			velocity.x += force.x * Time.fixedDeltaTime / mass;
			velocity.y += force.y * Time.fixedDeltaTime / mass;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			return Engine.All<Collider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1
				&& Math.Pow(Gap(point.x, c.transform.position.x), 2) + Math.Pow(Gap(point.y, c.transform.position.y), 2) <= radius * radius);
		}

		static float Gap (float a, float b) => Math.Max(Math.Abs(a - b) - 0.5f, 0);

		// Bodies fall, move, land on a box they were above, and tell their behaviours of each new touch.
		internal static void Step () {
			var colliders = Engine.All<Collider2D>();
			foreach (var body in Engine.All<Rigidbody2D>()) {
				var others = colliders.Where(c => c.gameObject != body.gameObject).ToList();
				var from = body.transform.position;
				body.velocity.y -= 9.81f * body.gravityScale * Time.fixedDeltaTime;
				var to = new Vector3(from.x + body.velocity.x * Time.fixedDeltaTime, from.y + body.velocity.y * Time.fixedDeltaTime, from.z);
				foreach (var c in others) {
					var at = c.transform.position;
					if (body.velocity.y < 0 && Math.Abs(to.x - at.x) < 1 && from.y - at.y > 0.99f && to.y - at.y < 1) {
						to.y = at.y + 1;
						body.velocity.y = 0;
					}
				}
				body.transform.position = to;
				var touching = others.Where(c => Math.Abs(to.x - c.transform.position.x) <= 1.01f && Math.Abs(to.y - c.transform.position.y) <= 1.01f).ToList();
				// Only the moving body's behaviours are told of a touch, whereas Unity sends
				// OnCollisionEnter2D to both objects; a touch here is any box within 1.01 on each
				// axis, with no real contact needed.
				foreach (var c in touching.Except(body.touching))
					foreach (var b in body.gameObject.components.OfType<MonoBehaviour>())
						Engine.Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = c.gameObject });
				body.touching = touching;
			}
		}
	}

	public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow }

	public static class Input {
		static KeyCode[] held = {}, before = {};
		internal static void Hold (KeyCode[] keys) { before = held; held = keys; }
		public static bool GetKeyDown (KeyCode key) => held.Contains(key) && !before.Contains(key);
		/// <summary>
		/// Ignores the axis name and jumps straight to -1, 0 or 1, while Unity's keyboard axes ease
		/// toward the target.
		/// </summary>
		public static float GetAxis (string axisName) => (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
	}

	public static class Application {
		public static string loadedLevelName;
		internal static string next;
		public static void LoadLevel (string name) => next = name;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time {
		public static float time, fixedDeltaTime = 0.02f;
	}

	// The engine's part: the running scene, the level builders that the host registers, and the frame.
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

		public static void Load (string level) {
			scene.Clear();
			routines.Clear();
			Application.next = null;
			Application.loadedLevelName = level;
			builders[level]();
		}

		public static void Frame (params KeyCode[] keys) {
			Input.Hold(keys);
			var behaviours = All<MonoBehaviour>();
			foreach (var b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in behaviours) Send(b, "FixedUpdate");
			Physics2D.Step();
			foreach (var b in behaviours) Send(b, "Update");
			foreach (var r in routines.Where(r => r.at <= Time.time).ToList()) {
				routines.Remove(r);
				Resume(r.routine);
			}
			Time.time += Time.fixedDeltaTime;
			if (Application.next != null) Load(Application.next);
		}

		public static List<T> All<T> () => scene.SelectMany(g => g.components).OfType<T>().ToList();

		internal static void Send (MonoBehaviour b, string message, params object[] args) {
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}
}
