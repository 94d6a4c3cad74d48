// Stand-in for UnityEngine.LayerMask (engine): the project's fixed table of layers.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"PlayerTile", "SetTile", "Tile", "OtherPlayersJoker", "UITile" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}
}
