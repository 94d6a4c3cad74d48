/*
 * Builds and runs the panel for stealing a joker. OnPlayerStealJokerButton finds each joker in
 * another player's set tiles that the local player can replace with a matching rack tile, makes
 * one button per joker and opens the panel. StealJoker applies the swap, directly in single player
 * or through a Photon RPC to all clients in multiplayer, and StealFromRPC performs the rack
 * changes. The two player fields are set while the list is built and read again by StealJoker, so
 * that call must come first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;

public class UIPanelStealJoker : UIPanel
{
	//----------------------------------------------------------------------
	// PUBLIC MEMBERS
	//----------------------------------------------------------------------
	public GameObject stealJokerButtonPrefab;
	public RectTransform buttonContainer;
	public GameObject closeButton;

	//----------------------------------------------------------------------
	// PRIVATE MEMBERS
	//----------------------------------------------------------------------
	private Player playerStealingTile;
	private Player playerGettingReplacementTile;
	/// <summary>
	/// Holds the button objects spawned for the current list; ClearUI destroys them and empties the
	/// list.
	/// </summary>
	private List<GameObject> stealJokerButtons = new List<GameObject>();

	//----------------------------------------------------------------------
	// MENU METHODS
	//----------------------------------------------------------------------
	public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);
		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Show(0.4f, 0f, Ease.OutBack);
	}

	public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
	{
		base.Hide(_time, _delay, _ease, true);
		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Hide(0.35f, 0f, Ease.InBack);
		// Hiding also destroys the spawned buttons, so every opening rebuilds them from scratch.
		ClearUI();
	}

	//----------------------------------------------------------------------
	// OTHER METHODS
	//----------------------------------------------------------------------
	public void ClearUI()
	{
		for (int i = 0; i < stealJokerButtons.Count; i++)
		{
			Destroy(stealJokerButtons[i]);
		}
		stealJokerButtons.Clear();
	}

	public void OnPlayerStealJokerButton(Player _playerToStealFrom)
	{
		// Removes buttons left from a previous opening before new ones are built.
		ClearUI();

		playerStealingTile = PlayerManager.Instance.localPlayer;
		playerGettingReplacementTile = _playerToStealFrom;

		Tile[] jokersToSteal = GetPossibleJokersToSteal(playerStealingTile, playerGettingReplacementTile);

		if (jokersToSteal != null && jokersToSteal.Length > 0)
		{
			foreach (Tile joker in jokersToSteal)
			{
				GameObject buttonObject = Instantiate(stealJokerButtonPrefab);
				buttonObject.transform.SetParent(buttonContainer);
				buttonObject.transform.localScale = Vector3.one;
				ComponentUtils.GetOrAddComponent<UIMenuNavButton>(buttonObject).Show(0.35f, 0f, Ease.OutBack);

				UIButtonStealJoker stealJokerBtn = buttonObject.GetComponent<UIButtonStealJoker>();

				//check if player has tile
				Tile tileInRackToReplaceJoker = playerStealingTile.rack.tiles.FirstOrDefault<Tile>(t => t.value == joker.value && t.suit == joker.suit);

				// The rack tile passed here is found with the same value-and-suit test as
				// GetPossibleJokersToSteal. It is therefore non-null for every listed joker.
				stealJokerBtn.InitButton(joker, tileInRackToReplaceJoker);

				stealJokerButtons.Add(buttonObject);
			}
		}
		// The panel opens even when no joker qualifies; it then has no steal buttons.
		Show();
	}

	/// <summary>
	/// Returns jokers from the target's set tiles for which the stealer holds a tile of equal value
	/// and suit. For example, a joker valued 7 is listed only if the stealer's rack has a 7 of that
	/// same suit. When nothing matches, the result is an empty array, not null.
	/// </summary>
	public Tile[] GetPossibleJokersToSteal(Player _playerStealingTile, Player _playerToStealFrom)
	{
		List<Tile> jokersList = new List<Tile>();

		if (_playerToStealFrom.rack.setTiles.Count > 0)
		{
			foreach (Tile tile in _playerToStealFrom.rack.setTiles)
			{
				if (tile.isJoker)
				{
					Tile tileInRackToReplaceJoker = _playerStealingTile.rack.tiles.FirstOrDefault<Tile>(t => t.value == tile.value && t.suit == tile.suit);
					if (tileInRackToReplaceJoker != null)
					{
						jokersList.Add(tile);
					}
				}
			}
		}

		return jokersList.ToArray();
	}

	public void OnCancelButton()
	{
		Hide(0.35f, 0f, Ease.InBack);
	}

	public void StealJoker(Tile _tileToSteal, Tile _replacementTile)
	{
		//multiplayer game
		if (!GlobalSettings.isSingleplayer)
		{
			//send RPC to go gets tile (server steps in between to find next player's turn throw event is complete)
			PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
			// The RPC carries only player and tile ids, and PhotonTargets.All sends it to every
			// client, including this one.
			photonView.RPC("PUNStealJoker", PhotonTargets.All, playerStealingTile.playerId, playerGettingReplacementTile.playerId, _tileToSteal.tileId, _replacementTile.tileId);
		}
		else
		{
			//single player, just addtile without waiting for RPC
			StealFromRPC(playerStealingTile, playerGettingReplacementTile, _tileToSteal, _replacementTile);
		}

		// Hide runs after the swap is applied or sent and destroys the buttons. The local player
		// then rechecks whether steal buttons should still show.
		Hide(0.35f, 0f, Ease.InBack);

		PlayerManager.Instance.localPlayer.CheckIfShouldShowStealJokerButtons();
	}

	public void StealFromRPC(Player _playerStealingTile, Player _playerGettingReplacementTile, Tile _jokerBeingStolen, Tile _replacementTile)
	{
		// The joker leaves the owner's set tiles first. The replacement then moves from the
		// stealer's rack to the owner, and the joker goes onto the stealer's rack.
		_playerGettingReplacementTile.rack.setTiles.Remove(_jokerBeingStolen);

		//need to remove selected tile from rack so we don't accidentally discard it because of rack.CheckIfNeedDiscardTile()
		if (_playerStealingTile.rack.selectedTileForDiscard != null)
		{
			Debug.Log("_playerStealingTile.rack.selectedTileForDiscard != null");
			if (_playerStealingTile.rack.selectedTileForDiscard == _replacementTile)
			{
				Debug.Log("_playerStealingTile.rack.selectedTileForDiscard == _replacementTile");
				// Clearing the selection and hiding the discard button keeps a tile that is
				// leaving the rack from staying selected for discard.
				_playerStealingTile.rack.selectedTileForDiscard = null;

				UIManagerMain.Instance.panelGameplay.HideDiscardButton();
			}
		}
		_playerStealingTile.rack.tiles.Remove(_replacementTile);

		//append replacement tile for joker
		_playerGettingReplacementTile.AddReplacementForJokerTile(_replacementTile);
		_playerStealingTile.AddTileToRack(_jokerBeingStolen, false, false);

		//check if discard
		if (_playerStealingTile == PlayerManager.Instance.localPlayer)
		{
			Debug.Log("_playerStealingTile == PlayerManager.Instance.localPlayer");
			// Only the local player's rack is checked for a needed discard; a remote stealer skips
			// this step.
			PlayerManager.Instance.localPlayer.rack.CheckIfNeedDiscardTile();
		}
	}
}
