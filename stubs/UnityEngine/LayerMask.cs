// Stand-in for Unity's LayerMask: layer names to numbers; Unity's built-in layers, and each other name gets the next free user layer (8-31) on first use, as the absent project settings would have listed it.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly List<string> mLayerNameList = new List<string> {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			int iLayer = string.IsNullOrEmpty(layerName) ? -1 : mLayerNameList.IndexOf(layerName);
			if (iLayer < 0 && !string.IsNullOrEmpty(layerName) && mLayerNameList.Count < 32) {
				mLayerNameList.Add(layerName);
				iLayer = mLayerNameList.Count - 1;
			}
			return iLayer;
		}
	}
}
