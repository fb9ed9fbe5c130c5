// Stand-in for UnityEngine's GameObject: components, active state through the hierarchy, Find, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objName = name;
			tag = "Untagged";
			t = new Transform();
			Attach(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is accepted here, unlike Unity, which allows only layers 0 to 31 and reports an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when it is given a tag that is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; }
		public bool activeSelf { get { return active; } }
		// A prefab root (Host.MakePrefab) is never in the scene.
		public bool activeInHierarchy { get { return active && !destroyed && (t.p == null ? !prefab : t.p.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Sync(this);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Tree()) go.active = state;
			Host.Sync(this);
		}

		// A plain name finds any active object of that name; "a/b/c" walks down from an object named a ("/a/..." from a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string path = name.Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Host.objects.ToArray()) {
				if (go.objName != first || (rooted && go.t.p != null)) continue;
				Transform found = slash < 0 ? go.t : go.t.Find(path.Substring(slash + 1));
				if (found != null && found.go.activeInHierarchy) return found.go;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Host.SyncComponent(c);
			return c;
		}
		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject go in Tree())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			foreach (GameObject go in Tree())
				if (includeInactive || go.activeInHierarchy)
					foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform p = t; p != null; p = p.p) {
				if (!p.go.activeInHierarchy) continue;
				T c = p.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		// Every script on an active object that has the method gets the call (a coroutine method is started).
		internal void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = Messages.Find(c.GetType(), methodName, value, hasValue);
					if (m == null) continue;
					received = true;
					object r = Host.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
					if (r is IEnumerator) Host.StartCoroutine(mb, (IEnumerator)r, null);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// This object and all below it, parents first.
		internal List<GameObject> Tree() { var list = new List<GameObject>(); AddTree(list); return list; }
		void AddTree(List<GameObject> list) { list.Add(this); foreach (Transform c in t.children) c.go.AddTree(list); }
	}
}
