// Stand-in for UnityEngine's small enums and LayerMask (layer names get numbers as the project settings would).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }
	public enum KeyCode {
		None, Tab, Escape, A, B, C, D, E, F, M, N, P, Q, R, S, V, W, X, Z
	}

	public struct LayerMask
	{
		// Built-in layers keep their numbers; a project layer gets the next free user layer (8..31) on first use.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		public static int NameToLayer(string layerName)
		{
			int layer;
			if (string.IsNullOrEmpty(layerName)) return -1;
			if (!layers.TryGetValue(layerName, out layer)) {
				layer = 8;
				while (layers.ContainsValue(layer)) layer++;
				if (layer > 31) return -1;
				layers[layerName] = layer;
			}
			return layer;
		}
	}
}
