using System.Linq;
using UnityEngine;

/// <summary>
/// The computer players' decisions.
/// </summary>
public class NPCHandManager : MonoBehaviour
{
	public static NPCHandManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public void AddHands()
	{
	}

	public void FindClosestHand(Player _player)
	{
	}

	public void FindClosestHand(Tile[] _tiles)
	{
	}

	public Tile GetTileToDiscard(Tile[] _rackTiles, SimpleTile[] _targetHand)
	{
		return _rackTiles.FirstOrDefault(tile => !tile.isJoker) ?? _rackTiles[0];
	}

	public Tile[] GetTilesToDiscard(Tile[] _rackTiles, SimpleTile[] _targetHand, int _nTiles)
	{
		return _rackTiles.Where(tile => !tile.isJoker).Take(_nTiles).ToArray();
	}

	public int nTilesLeftToGet(Tile[] _rackTiles, SimpleTile[] _targetHand)
	{
		return 14;
	}

	public Tile GetTileForJokerDefine(Player _player)
	{
		return null;
	}

	public bool CheckIfTileHelpsTowardsHand(Player _player, Tile _tile)
	{
		return false;
	}

	public int HowManyTilesInSetHelpTowardsHand(Player _player, Tile[] _tilesForSet)
	{
		return 0;
	}
}
