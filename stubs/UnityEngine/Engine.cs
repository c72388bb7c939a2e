// Stand-in for the Unity engine: the frame loop, scenes, input, the immediate-mode GUI and box physics.
// Engine is the host's side: it registers scenes, sets keys and touches, and runs frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		// The text of each box and button drawn in the last frame.
		public static readonly List<string> gui = new List<string>();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		internal static string pending;
		internal static float time;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Takes an object and its children out of the scene, to be cloned as a prefab.
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			go.transform.children.ForEach(c => Prefab(c.gameObject));
			return go;
		}

		// Destroys every object and builds the scene registered under the name.
		public static void Load(string scene) {
			objects.ToList().ForEach(o => o.Kill());
			doomed.Clear();
			touching.Clear();
			pending = null;
			Application.loadedLevelName = scene;
			scenes[scene]();
		}

		// One frame of dt seconds, in Unity's order.
		public static void Frame(float dt) {
			Time.deltaTime = Time.fixedDeltaTime = dt;
			time += dt;
			for (List<MonoBehaviour> fresh = Behaviours(false); fresh.Count > 0; fresh = Behaviours(false))
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Call(b, "Start");
				}
			Behaviours(true).ForEach(b => Call(b, "FixedUpdate"));
			Step(dt);
			Behaviours(true).ForEach(b => Call(b, "Update"));
			gui.Clear();
			Behaviours(true).ForEach(b => Call(b, "OnGUI"));
			foreach (var due in doomed.FindAll(d => d.at <= time)) {
				doomed.Remove(due);
				due.obj.Kill();
			}
			lastKeys = new HashSet<KeyCode>(keys);
			if (pending != null)
				Load(pending);
		}

		static List<MonoBehaviour> Behaviours(bool started) =>
			objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToList();

		static void Call(MonoBehaviour b, string method, params object[] args) {
			b.GetType().GetMethod(method)?.Invoke(b, args);
		}

		// Moves and turns each body, then tells both sides of each box that begins to overlap another.
		static void Step(float dt) {
			foreach (GameObject o in objects) {
				Rigidbody body = o.rigidbody;
				if (body == null)
					continue;
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				o.transform.position += body.velocity * dt;
				if (body.angularVelocity.magnitude > 0)
					o.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * dt * Mathf.Rad2Deg, body.angularVelocity) * o.transform.rotation;
			}
			List<Collider> boxes = Boxes();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					Collider a = boxes[i], b = boxes[j];
					if ((a.rigidbody != null || b.rigidbody != null) && Physics.Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b))) {
						Collide(a, b);
						Collide(b, a);
					}
				}
			touching = now;
		}

		static void Collide(Collider a, Collider b) {
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().Where(m => m.started).ToList())
				Call(m, "OnCollisionEnter", new Collision { transform = b.transform });
		}

		internal static List<Collider> Boxes() =>
			objects.Select(o => (Collider)o.GetComponent(typeof(Collider))).Where(c => c != null).ToList();
	}

	public static class Physics {
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
			Engine.Boxes().Any(c => (layerMask >> c.gameObject.layer & 1) == 1 && (Closest(c, position) - position).magnitude <= radius);

		// A ray ignores a box that holds its origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) =>
			Engine.Boxes().Any(c => (Closest(c, origin) - origin).magnitude > 0 && Hits(c, origin, direction.normalized, distance));

		internal static bool Overlap(Collider a, Collider b) =>
			Enumerable.Range(0, 3).All(i => Span(a, i).low < Span(b, i).high && Span(b, i).low < Span(a, i).high);

		// The box's extent along axis i.
		static (float low, float high) Span(Collider c, int i) {
			float centre = c.transform.position[i], half = System.Math.Abs(c.transform.localScale[i]) / 2;
			return (centre - half, centre + half);
		}

		static Vector3 Closest(Collider c, Vector3 p) {
			float[] q = new float[3];
			for (int i = 0; i < 3; i++)
				q[i] = System.Math.Clamp(p[i], Span(c, i).low, Span(c, i).high);
			return new Vector3(q[0], q[1], q[2]);
		}

		static bool Hits(Collider c, Vector3 origin, Vector3 direction, float distance) {
			float near = 0, far = distance;
			for (int i = 0; i < 3; i++) {
				(float low, float high) = Span(c, i);
				if (direction[i] == 0) {
					if (origin[i] < low || origin[i] > high)
						return false;
					continue;
				}
				float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			return true;
		}
	}

	public static class Time {
		public static float deltaTime, fixedDeltaTime;
	}

	public enum KeyCode { Comma, Period, P, Q }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		// Pixels from the bottom left of the screen.
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.lastKeys.Contains(key);
		public static Touch[] touches => Engine.touches;
		public static int touchCount => touches.Length;
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	public static class Application {
		public static string loadedLevelName;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.pending = name;
		}
	}

	public class GUIStyle {
		public int fontSize;
	}

	// A touch that has not ended is the pointer. Rects have their origin at the top left.
	public static class GUI {
		public static void Box(Rect position, string text, GUIStyle style) {
			Engine.gui.Add(text);
		}

		// True in the frame a touch begins inside the rect.
		public static bool Button(Rect position, string text) => Pointed(position, text, true);

		// True in each frame a touch is inside the rect.
		public static bool RepeatButton(Rect position, string text) => Pointed(position, text, false);
		public static bool RepeatButton(Rect position, string text, GUIStyle style) => Pointed(position, text, false);

		static bool Pointed(Rect position, string text, bool began) {
			Engine.gui.Add(text);
			return Input.touches.Any(t => (began ? t.phase == TouchPhase.Began : t.phase < TouchPhase.Ended)
				&& position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
		}
	}
}
