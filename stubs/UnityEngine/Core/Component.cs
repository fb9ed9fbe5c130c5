// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: life-cycle state, coroutines, messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, raised;   // raised: OnEnable delivered and not yet OnDisable
		internal virtual bool IsEnabled { get { return true; } }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { go.Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.Send(methodName, null, false, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		internal override bool IsEnabled { get { return on; } }

		public bool enabled {
			get { return on; }
			set { if (on == value) return; on = value; Host.SyncComponent(this); }
		}
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartNamed(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartNamed(methodName, value, true); }
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, co => co.method == methodName); }
		public static void print(object message) { Debug.Log(message); }

		Coroutine StartNamed(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value, hasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = Host.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
			return Host.StartCoroutine(this, routine, methodName);
		}
	}

	// The engine's messages, found by reflection on the script's own type (any access, inherited included).
	internal static class Messages
	{
		/// <summary>
		/// These eight are the only life-cycle messages the stub's loop looks up and sends, while
		/// Unity also sends others, such as FixedUpdate and OnApplicationPause.
		/// </summary>
		internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnGUI = 5, OnDisable = 6, OnDestroy = 7;
		static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy" };
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Of(Component c, int message)
		{
			MethodInfo[] m;
			Type t = c.GetType();
			if (!cache.TryGetValue(t, out m)) {
				m = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++) m[i] = Find(t, names[i], null, false);
				cache[t] = m;
			}
			return m[message];
		}

		// The most derived method of that name taking no argument, or one that fits the value.
		internal static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(Methods)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0) none = none ?? m;
					else if (p.Length == 1 && hasValue && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
				}
				if (none != null) return none;
			}
			return null;
		}
	}
}
