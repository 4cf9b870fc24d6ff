// Stand-in for the engine's object model (Object, GameObject, Component, MonoBehaviour, Transform):
// only what src/ calls, with the engine's rules for destroying, copying and activating objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive) return aLive == bLive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name, whereas Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>Copies the object's whole hierarchy; references inside it point at the copies.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copies = new List<Object>();
			foreach (GameObject g in source.Subtree())
			{
				// The copy keeps the source's name, unlike Unity, which names the root clone with
				// a "(Clone)" suffix.
				var c = (GameObject)g.Copy();
				c.keep = false;
				map[g] = c; copies.Add(c);
				foreach (Component comp in g.components)
				{
					Component cc = (Component)comp.Copy();
					if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
					map[comp] = cc; copies.Add(cc);
				}
			}
			foreach (Object o in copies) Engine.Remap(o, map);
			GameObject root = (GameObject)map[source];
			root.transform._parent = null;
			Engine.roots.Add(root);
			root.transform.position = position;
			root.transform.localRotation = rotation;
			Engine.Activated(root.Subtree().Where(g => g.activeInHierarchy));
			return (Object)map[original];
		}

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.Subtree()) yield return g;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> subtree = Subtree().ToList();
			List<bool> before = subtree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			Engine.Activated(subtree.Where((g, i) => !before[i] && g.activeInHierarchy));
			foreach (GameObject g in subtree.Where((g, i) => before[i] && !g.activeInHierarchy))
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
					Engine.Call(mb, "OnDisable", null, false);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Activated(new[] { this }, c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Every component's method is called even when the object is inactive, whereas Unity
			// sends no messages to inactive objects.
			if (destroyed) return;
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Finds an active object by name; "a/b" walks down from a.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject root in Engine.roots.ToList())
				foreach (GameObject g in root.Subtree())
					if (g.name == parts[0] && g.activeInHierarchy)
					{
						Transform t = g.transform;
						for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
			return null;
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

		/// <summary>
		/// The routine starts even when the object is inactive, whereas Unity refuses to start a
		/// coroutine there. The Coroutine returned carries nothing, so it cannot be stopped or
		/// waited on as in Unity.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			Engine.Advance(r);
			return new Coroutine();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>World position: the parent's world position plus the local one.</summary>
		public Vector3 position
		{
			// Parent rotation and scale are ignored, unlike Unity, where they turn and scale the
			// local position into world space.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(go);
				_parent = value;
				if (value != null) value.children.Add(this); else Engine.roots.Add(go);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches a direct child's name only; Unity's Find also walks a path such as "a/b".
		/// </summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		/// <summary>
		/// Moves in world space and ignores relativeTo, whereas Unity's Translate defaults to the
		/// object's own axes, which follow its rotation.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
