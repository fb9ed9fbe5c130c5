// Stand-in for GoKit's GoSpline (prime31): a path read from Resources/<name>.txt ("x y z" a line), followed by length along straight segments.
using System.Globalization;
using System.IO;
using UnityEngine;

public class GoSpline {
	readonly Vector3[] nodes;
	readonly float[] lengths;	// path length up to each node

	public GoSpline(string pathAssetName, bool useBezierIfPossible = false) {
		var list = new System.Collections.Generic.List<Vector3>();
		foreach (string line in File.ReadAllLines(Path.Combine(Host.ResourcesPath, pathAssetName + ".txt"))) {
			string[] v = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (v.Length < 3) continue;
			list.Add(new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture)));
		}
		nodes = list.ToArray();
		lengths = new float[nodes.Length];
		for (int i = 1; i < nodes.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(nodes[i - 1], nodes[i]);
	}

	// The point at fraction t (0..1) of the path's length.
	internal Vector3 getPoint(float t) {
		float d = Mathf.Clamp01(t) * lengths[lengths.Length - 1];
		for (int i = 1; i < nodes.Length; i++)
			if (d <= lengths[i] || i == nodes.Length - 1) {
				float seg = lengths[i] - lengths[i - 1];
				return seg > 0f ? Vector3.Lerp(nodes[i - 1], nodes[i], (d - lengths[i - 1]) / seg) : nodes[i];
			}
		return nodes[0];
	}
}
