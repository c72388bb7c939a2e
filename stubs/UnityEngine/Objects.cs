// Stand-in for the Unity engine: objects, their components, cloning and destroying. No renderer and no
// physics engine; Engine.cs runs the frames.
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == and != keep Unity's meaning; Equals stays by reference.

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		// Clones a GameObject with its components and children; public fields that point into the
		// original's hierarchy point to the clone's part.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject clone = ((GameObject)original).Clone(map);
			foreach (Object copy in map.Values)
				foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(copy);
					if (value is Object o && map.TryGetValue(o, out Object to))
						field.SetValue(copy, to);
					else if (value is Object[] array) {
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] is Object e && map.TryGetValue(e, out Object m))
								array[i] = m;
						field.SetValue(copy, array);
					}
				}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// Takes effect at the end of the frame, or t seconds later.
		public static void Destroy(Object obj, float t = 0) {
			Engine.doomed.Add((obj, Engine.time + t));
		}

		internal virtual Object Copy() => (Object)MemberwiseClone();
		internal virtual void Kill() { destroyed = true; }
	}

	public class GameObject : Object {
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(System.Type type) => components.Find(type.IsInstanceOfType);
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		internal GameObject Clone(Dictionary<Object, Object> map) {
			var go = (GameObject)Copy();
			map[this] = go;
			Engine.objects.Add(go);
			go.components = components.ConvertAll(c => { var copy = (Component)c.Copy(); map[c] = copy; return copy; });
			var t = (Transform)map[transform];
			t.children = new List<Transform>();
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(map);
				((Transform)map[child]).parent = t;
			}
			return go;
		}

		internal override void Kill() {
			base.Kill();
			Engine.objects.Remove(this);
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(c => c.gameObject.Kill());
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Component GetComponent(System.Type type) => gameObject.GetComponent(type);

		internal override void Kill() {
			base.Kill();
			gameObject.components.Remove(this);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set { parentTransform = value; value.children.Add(this); }
		}

		// A child follows its parent's position and rotation.
		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		// Radians a second.
		public Vector3 angularVelocity;
		public float mass = 1;
		internal Vector3 force;

		// Applied at the next physics step, with the mass it has then.
		public void AddForce(Vector3 f) {
			force += f;
		}
	}

	// An axis-aligned box of the object's localScale at its position.
	public class Collider : Component { }

	public class Collision {
		public Transform transform;
	}

	public class Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material();

		// Each clone gets its own material.
		internal override Object Copy() {
			var copy = (Renderer)base.Copy();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class HideInInspector : System.Attribute { }
}
