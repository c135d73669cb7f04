// Stand-in for the Unity engine: a scene of objects and components, and the frames that run them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// A destroyed object compares equal to null, as in Unity.
	/// </summary>
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator == (Object x, Object y) {
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}
		public static bool operator != (Object x, Object y) { return !(x == y); }

		public static Object FindObjectOfType (System.Type type) {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}

		// Only game objects are destroyed here, with their components and children.
		public static void Destroy (Object obj) {
			GameObject g = (GameObject)obj;
			g.parent?.children.Remove(g);
			foreach (GameObject x in g.Tree().ToList()) {
				GameObject.scene.Remove(x);
				x.destroyed = true;
				x.components.ForEach(c => c.destroyed = true);
			}
		}

		/// <summary>
		/// Clones a prefab, its components (field by field) and its children into the scene.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject o = (GameObject)original, g = new GameObject(o.name) { active = o.active };
			g.components.Clear();
			foreach (Component c in o.components) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			foreach (GameObject child in o.children) ((GameObject)Instantiate(child)).transform.parent = g.transform;
			return g;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		public bool active = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public bool activeInHierarchy { get { return active && (parent == null || parent.activeInHierarchy); } }
		internal IEnumerable<GameObject> Tree () { return new[] { this }.Concat(children.SelectMany(c => c.Tree())); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T> () { return Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Calls the method of that name, public or not, on every behaviour of this object that has it.
		/// </summary>
		public void SendMessage (string methodName, params object[] args) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
		public Transform parent {
			get { return gameObject.parent?.transform; }
			set {
				gameObject.parent?.children.Remove(gameObject);
				gameObject.parent = value.gameObject;
				value.gameObject.children.Add(gameObject);
			}
		}
	}

	public class MonoBehaviour : Component {
		bool started;

		internal void Call (string methodName, object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && !destroyed) m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
		}

		/// <summary>
		/// One frame: Start once for new behaviours, then Update for each active one, then time moves on.
		/// </summary>
		public static void RunFrame () {
			List<MonoBehaviour> live = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				b.Call("Start", null);
			}
			foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy)) b.Call("Update", null);
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.deltaTime;
			Input.keyDown = null;
		}
	}
}
