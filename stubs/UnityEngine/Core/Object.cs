// Stand-in for UnityEngine's Object: names, ids, engine null semantics, Destroy, Find and Instantiate (deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal static int NewId() { return ++lastId; }
		internal int id = NewId();
		internal string objName = "";
		internal bool destroyed, dontDestroy;

		public string name {
			get { Component c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
		}
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// A destroyed object is null to the engine's own comparisons.
		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = !x, yn = !y;
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			if (go) go.transform.root.go.dontDestroy = true;
			else if (target) target.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

		// Components (enabled or not) on objects active in the hierarchy.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	// Instantiate: copies a whole hierarchy; serialised fields deep-copied, references into the copy remapped.
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) return ClonePlain(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			foreach (var kv in map) {
				Component c = kv.Key as Component;
				if (c != null && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);
			}
			Transform t = copy.transform;
			t.lp = place ? position : src.transform.position;
			t.lr = place ? rotation : src.transform.rotation;
			copy.objName = src.objName + "(Clone)";
			Host.Sync(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.objName) { layer = src.layer, tag = src.tag };
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
			if (parent != null) { t.p = parent; parent.children.Add(t); }
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)cc).on = ((Behaviour)c).on;
				go.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in s.children.ToArray())
				if (!child.go.destroyed) CopyTree(child.go, t, map);
			return go;
		}

		// The fields the engine serialises: public or [SerializeField], not [NonSerialized], readonly or const.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialised(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static bool IsSerialised(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialise(f.FieldType);
		}

		static bool CanSerialise(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// A jagged array or a list of lists passes here, because the element type is checked
			// like a field type; Unity does not serialise a collection of collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialise(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialise(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (depth > 10) return null;
			Array a = v as Array;
			if (a != null) {
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
				return r;
			}
			if (t.IsValueType) {   // a fresh box: keep every field, deep-copy the serialised references
				for (Type b = t; b != null && b != typeof(ValueType); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Fields))
						if (!f.FieldType.IsValueType && IsSerialised(f)) f.SetValue(v, CopyValue(f.GetValue(v), map, depth + 1));
				return v;
			}
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, t, map, depth + 1);
			return copy;
		}

		// A non-scene object (texture, material, mesh ...): all fields copied, its own collections not shared.
		static Object ClonePlain(Object original)
		{
			// Every field is copied here, serialised or not, and arrays and lists are copied one
			// level deep, so objects inside them stay shared; Unity instead copies a non-scene
			// object through serialisation, which copies only serialised fields.
			Object copy = original.ShallowCopy();
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) {
					object v = f.GetValue(copy);
					if (v is Array) f.SetValue(copy, ((Array)v).Clone());
					else if ((v is IDictionary || v is IList) && v.GetType().GetConstructor(Type.EmptyTypes) != null) {
						object c = Activator.CreateInstance(v.GetType());
						if (v is IDictionary) foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)c)[e.Key] = e.Value;
						else foreach (object e in (IList)v) ((IList)c).Add(e);
						f.SetValue(copy, c);
					}
				}
			copy.id = Object.NewId();
			copy.destroyed = false;
			copy.objName = original.objName + "(Clone)";
			return copy;
		}
	}
}
