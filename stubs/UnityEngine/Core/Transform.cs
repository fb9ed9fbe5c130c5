// Stand-in for UnityEngine's Transform (engine object model): real hierarchy and TRS maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix {
			get { Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls); return p == null ? m : p.localToWorldMatrix * m; }
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, p)) return;
			for (Transform a = parent; a != null; a = a.p)
				if (a == this) { Debug.LogError("Cannot make " + name + " a child of itself."); return; }
			Vector3 wp = position;
			Quaternion wr = rotation;
			Matrix4x4 world = localToWorldMatrix;
			if (p != null) p.children.Remove(this);
			p = parent;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				ls = AxisScale(p == null ? world : p.worldToLocalMatrix * world, lr);
			}
			Host.Sync(go);
		}

		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list, unlike Unity,
		/// which throws its own child-out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return p == null ? 0 : p.children.IndexOf(this); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null, true); }

		// "a/b/c" walks down through children by name ("/a/b" from the scene root a); inactive ones are found too.
		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			for (int i = 0; i < parts.Length; i++) {
				string part = parts[i];
				if (part.Length == 0) continue;
				if (i == 1 && parts[0].Length == 0) {
					GameObject r = Host.objects.Find(g => g.transform.p == null && !g.prefab && g.objName == part);
					t = r != null ? r.transform : null;
				}
				else t = t.children.Find(c => c.go.objName == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = lr * Vector3.Scale(position, ls) + lp;
			return p == null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((p == null ? position : p.InverseTransformPoint(position)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		// Walks the live child list, as the engine does.
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// The scale along the axes of rotation r of a rotation-and-scale matrix, as the engine reads it.
		static Vector3 AxisScale(Matrix4x4 m, Quaternion r)
		{
			Quaternion inv = Quaternion.Inverse(r);
			return new Vector3((inv * m.MultiplyVector(Vector3.right)).x, (inv * m.MultiplyVector(Vector3.up)).y, (inv * m.MultiplyVector(Vector3.forward)).z);
		}
	}
}
