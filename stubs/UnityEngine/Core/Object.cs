// Stand-in for UnityEngine.Object (the engine is absent here): names, ids, Unity's "destroyed equals null", Destroy, Instantiate and the object finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID;
		readonly int instanceID = ++nextInstanceID;
		internal bool destroyed;
		string _name = "";

		public string name { get { return NameOwner()._name; } set { NameOwner()._name = value ?? ""; } }
		internal virtual Object NameOwner() { return this; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a)) return IsNull(b);
			if (IsNull(b)) return false;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Runtime.ScheduleDestroy(obj, t); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored here; Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!IsNull(obj)) Runtime.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the given object's hierarchy, whereas Unity supports only root
			// objects and warns instead of keeping a non-root one.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Runtime.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		internal virtual void OnDestroyed() { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
}
