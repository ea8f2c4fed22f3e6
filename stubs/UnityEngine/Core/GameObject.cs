// Stand-in for UnityEngine.GameObject (the engine is absent here): the component list, active state, layers, finders and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool _activeSelf = true;
		Transform _transform;

		/// <summary>
		/// Any int is kept as the layer here, unlike Unity, which reports an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is taken as the tag in this stub, unlike Unity, which reports an error for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Runtime.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (wasActive != activeInHierarchy) Runtime.ActiveChanged(this, !wasActive);
		}

		internal void Attach(Component c)
		{
			c.attachedTo = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Runtime.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Runtime.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = Broadcast(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		static bool Broadcast(GameObject go, string methodName, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool received = Runtime.Send(go, methodName, value);
			foreach (Transform child in go.transform) received |= Broadcast(child.gameObject, methodName, value);
			return received;
		}

		/// <summary>
		/// This only compares strings, so a tag that is not defined just gives false here, unlike
		/// Unity, which reports an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>Finds an active object by name, or by a path of names from a root ("Root/Child").</summary>
		public static GameObject Find(string name)
		{
			// The leading slash is dropped, so "/Name" searches the whole hierarchy here, unlike
			// Unity, where a leading slash matches only a root object of that name.
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject root in Runtime.Roots())
			{
				if (!root.activeInHierarchy) continue;
				if (slash < 0)
				{
					GameObject found = FindByName(root, path);
					if (found != null) return found;
				}
				else if (root.name == path.Substring(0, slash))
				{
					Transform t = root.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		static GameObject FindByName(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform)
			{
				GameObject found = FindByName(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}
}
