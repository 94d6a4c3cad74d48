/*
 * Keeps one player's rack: concealed tiles in tiles, exposed set tiles in setTiles, plus the tile
 * selected for discard and the tiles chosen for passing. Tiles come in from the wall, from calls
 * on a discard, or as joker replacements. Each of these entry points updates the lists and then
 * calls SortTiles, which places the concealed tiles left to right in list order and puts the
 * exposed sets after them. A discard goes out either as a Photon RPC or locally, where the
 * selected tile is removed, handed to DeckManager and the owner's turn ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;


public class Rack : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake so SortTiles can cheaply check whether a tile is already parented to this
	/// rack.
	/// </summary>
	public Transform trans;
	/// <summary>
	/// Concealed tiles in display order; after SortTiles each tile's currentPositionInRack equals
	/// its index here, apart from a tile being dragged.
	/// </summary>
	public List<Tile> tiles = new List<Tile>();
    /// <summary>
    /// Exposed tiles, kept sorted by suit and then value so that tiles of the same set sit next to
    /// each other.
    /// </summary>
    public List<Tile> setTiles = new List<Tile>();
    /// <summary>
    /// Tiles in this list keep their current z when SortTiles lays out the rack, so they stay
    /// visibly apart from the others.
    /// </summary>
    public List<Tile> charlestonTiles = new List<Tile>();
    public List<Tile> tilesPassedToPlayer = new List<Tile>();
	public Player owner;
    /// <summary>
    /// The tile being dragged; SortTiles leaves it where it is until this is cleared.
    /// </summary>
    public Tile touchedTile;
    public bool discardedTileThisTurn = false;
    public Transform tilesStartPosition;
    public Transform setTilesStartPosition;
    /// <summary>
    /// At most one tile is selected at a time; like charleston tiles, it keeps its z during layout.
    /// </summary>
    public Tile selectedTileForDiscard;
    /// <summary>
    /// Scratch buffer that SortTiles reuses for sorting both the concealed and the exposed list.
    /// </summary>
    public Tile[] sortedTiles;

	public int tilesOwedByBlindPass;
	public int nTilesPassedInBlindPass;


    #region Basic Functions	

    /// <summary>
    /// Caches the transform before any tile is added.
    /// </summary>
    void Awake()
	{
		trans = transform;
	}

    /// <summary>
    /// Add the tile to the rack.
    /// </summary>
	/// <param name="_fromWall">If set to <c>true</c> move the tile from the wall to the rack.</param>
	public void AddTileToRack(Tile _tile, bool _fromWall, bool _dealing = false)
    {
		// The tile is appended before SortTiles runs, so unless autoSort is used it lands at the
		// right end. The x below uses tiles.Count - 1 for the same reason: with 13 tiles, the new
		// one goes 12 tile widths past the start.
		tiles.Add(_tile);
		_tile.SetNewOwner(owner);
		SortTiles(0.5f);

		// Wall tiles are also given a zero rotation here; SortTiles only moves them.
		if(_fromWall){
			// Move the tile into the rack.  (moving into rack position floats upwards for dealing and choosing 'e' for charleston)
			Vector3 pos = new Vector3(tilesStartPosition.transform.localPosition.x + ((tiles.Count - 1) * GlobalSettings.tileWidthInRack), 0.0f, GlobalSettings.tileHeightInRack / 2.0f);
			Vector3 rot = Vector3.zero;
			_tile.MoveAndRotateLocal(pos, rot, 0.5f);
		}

        // The delay of 0.6s lets the 0.5s slide into the rack finish before the local player's new
        // tile is raised for discard. Dealt tiles are never auto-selected.
        if (PlayerManager.Instance.localPlayer == owner && _fromWall && _dealing == false)
        {
            // Select tile from wall for discarding.
            StartCoroutine(SelectTileForDiscardAfterDelay(0.6f, _tile));
        }

        // Joker and mahjongg checks run only while the game state is Playing, so dealing and
        // passing do not trigger them.
        if (GameManager.Instance.gameState == GameState.Playing)
        {
            owner.CheckIfHandHasJokers();
            owner.CheckIfHandHasMahjongg();
        }
        
	}


    /// <summary>
    /// Claims a discarded tile. For a Pung, Kong or Quint, the called tile goes straight into
    /// setTiles, nTilesInSet - 1 partners are drawn from the hand (matches first, then jokers), and
    /// AddTilesToSet exposes them. For a MahJongg call the tile joins the concealed hand and
    /// mahjongg is declared. Any other call type only changes the tile's owner.
    /// </summary>
    public void AddTileFromCall(Tile _tile, TileCall _tileCall)
    {
        // Change tile ownership.
        _tile.SetNewOwner(owner, true);
        List<Tile> _tilesToMove = new List<Tile>();

		if(_tileCall.setType == SetType.Pung ||  _tileCall.setType == SetType.Kong ||  _tileCall.setType == SetType.Quint){
			
            setTiles.Add(_tile);

            // A partner must match the called tile on both suit and value.
            Tile[] matchingTilesInHand = tiles.Where(tile => tile.suit == _tile.suit && tile.value == _tile.value).ToArray();

            //Check for a pung of Jokers.
            if (matchingTilesInHand.Length < _tileCall.nTilesInSet - 1)
            {
                // With too few matches, all of them are taken. Otherwise only the first
                // nTilesInSet - 1 are: for a Kong (4 tiles) with 4 matches in hand, 3 move and 1
                // stays concealed.
                _tilesToMove.AddRange(matchingTilesInHand);
            }
            else
            {
                //We need pair of Jokers if set == Kong.
                _tilesToMove = matchingTilesInHand.Where(tile => tile.suit == _tile.suit).Take(_tileCall.nTilesInSet - 1).ToList();
            }

            //Check for joker combos.
			if(_tilesToMove.Count < _tileCall.nTilesInSet - 1){
				// For example, a Kong with one match needs 4 - 1 - 1 = 2 jokers. If the hand holds
				// fewer jokers, Take returns only those that exist.
				int nTilesStillToTake = _tileCall.nTilesInSet - 1 - _tilesToMove.Count;
				_tilesToMove.AddRange(tiles.Where(tile => tile.suit == Suit.Joker).Take(nTilesStillToTake).ToList());

                //Joker definition code.
                foreach(Tile _tileToMove in _tilesToMove)
                {
                    // Only tiles taken in this branch can be jokers, so each joker is defined as
                    // the called tile.
                    if(_tileToMove.isJoker)
                    {
                        _tileToMove.DefineJoker(_tile, true);
                    }
                }
			}

            Debug.Log("AddTileFromCall - tile call " + owner.seat.seatPosition + " - " + _tilesToMove.Count);
            
            // AddTilesToSet takes the partners out of tiles and re-lays the rack; the called tile
            // was never in tiles.
            AddTilesToSet(_tilesToMove);
		}
		else if(_tileCall.callType == TileCallType.MahJongg)
        {
            // A mahjongg tile stays concealed, unlike pung-type calls.
            tiles.Add(_tile);

            // NPC racks are re-sorted by suit and value; a human's own arrangement is kept.
            if (owner.isNpc)
            {
                SortTiles(0.5f, true);
            }
            else
            {
                SortTiles(0.5f);
            }

            owner.CallMahJongg(owner, true);
        }
    }

	/// <summary>
	/// Moves tiles from the concealed list to the exposed list, changes their render layer and
	/// reruns the hand checks.
	/// </summary>
	public void AddTilesToSet(List<Tile> _tiles, bool _shouldSortTiles = true)
	{
		for(int i = 0; i < _tiles.Count; i++){
            // Clearing the selection here keeps the discard button from pointing at a tile that is
            // now exposed.
            if (selectedTileForDiscard != null && _tiles[i] == selectedTileForDiscard)
            {
                selectedTileForDiscard = null;
                UIManagerMain.Instance.panelGameplay.HideDiscardButton();
            }

			tiles.Remove(_tiles[i]);

            _tiles[i].gameObject.layer = LayerManager.setTilesLayer;

            // Jokers in other players' sets get their own layer; all other exposed tiles use
            // setTilesLayer.
            if (PlayerManager.Instance.localPlayer != owner && _tiles[i].isJoker)
            {
                _tiles[i].gameObject.layer = LayerManager.otherPlayersJokerLayer;
            }
		}
        
		setTiles.AddRange(_tiles);
		setTiles = setTiles.OrderBy(t => t.suit).ThenBy(t => t.value).ToList();

        // Pass false to skip the layout, for example when more changes follow before the next
        // SortTiles.
        if(_shouldSortTiles){
			SortTiles(0.5f);
		}

        owner.CheckIfHandHasJokers();
        Debug.Log("Wouldn't have checked this before");
        owner.CheckIfHandHasMahjongg();
	}

    /// <summary>
    /// Puts the tile straight into setTiles with the set layer. It is not removed from tiles here,
    /// and no joker state is changed.
    /// </summary>
    public void AddReplacementForJokerTile(Tile _tile)
    {
        _tile.SetNewOwner(owner);
        _tile.gameObject.layer = LayerManager.setTilesLayer;
        setTiles.Add(_tile);
        SortTiles(0.5f);
    }

    /// <summary>
    /// While touchedTile is set, SortTiles leaves this tile where it is.
    /// </summary>
    public void PickupTileForMoving(Tile _tile)
    {
        touchedTile = _tile;
        touchedTile.HighLight();
    }


	/// <summary>
	/// Clears the drag and cancels the highlight on every concealed tile; exposed tiles are not
	/// touched.
	/// </summary>
	public void StopHighlightingTiles(){
        
		//Stop highlight selected tile if any
        if(touchedTile)
        {
            touchedTile = null;
        }

		for(int i = 0; i < tiles.Count; i++){
			tiles[i].CancelHighlight();
		}
	}


	/// <summary>
	/// Lays out the rack. Concealed tiles sit at start.x + i tile widths; the exposed sets begin
	/// one width after the last placed tile and are spaced by each tile's footprint.
	/// </summary>
	public void SortTiles(float time, bool autoSort = false){

        // Without autoSort the current list order, which may be the player's own arrangement, is
        // what gets laid out.
        if(autoSort)
        {
            sortedTiles = tiles.OrderBy(tile => tile.suit).ThenBy(tile => tile.value).ToArray();
            tiles.Clear();
            tiles.AddRange(sortedTiles);
        }

        int i;
        // Holds the x of the last tile moved. With an empty rack it stays 0, so the sets start one
        // tile width from 0.
        float tilePos = 0f;

		// Move all the tiles back into the rack. (Individually in case of item or painting blocking the tiles from moving together in a group.)
		for(i = 0; i < tiles.Count; i++){

			if(tiles[i].transform.parent != trans){
				tiles[i].transform.SetParent(trans);
			}

            bool shouldMove = true;
            
            //Don't move the tile if we're currently dragging it.
            if (touchedTile && touchedTile == tiles[i])
            {
                shouldMove = false;
            }

            if(shouldMove)
            {
                // For example, i = 3 gives start + 3 × tileWidthInRack.
                var tilePos_x = tilesStartPosition.transform.localPosition.x + (i * GlobalSettings.tileWidthInRack);

                // Selected and charleston tiles keep their current z, so they stay raised; all
                // others drop back to half the tile height.
                if (selectedTileForDiscard == tiles[i] || charlestonTiles.Contains(tiles[i]))
                {
                    tiles[i].MoveLocal(new Vector3(tilePos_x, 0.0f, tiles[i].transform.localPosition.z), time);
                }
                else
                {
                    tiles[i].MoveLocal(new Vector3(tilePos_x, 0.0f, GlobalSettings.tileHeightInRack / 2.0f), time);
                }
                

                tiles[i].currentPositionInRack = i;
                tilePos = tilePos_x;
            }
			
		}
        
        // The sets start one tile width after the last tile moved. If the dragged tile is last,
        // they follow the tile before it.
        var tempSetsPos = setTilesStartPosition.localPosition;
        tempSetsPos.x = tilePos + GlobalSettings.tileWidthInRack;
        setTilesStartPosition.transform.localPosition = tempSetsPos;

        //sort sets
        sortedTiles = setTiles.OrderBy(tile => tile.suit).ThenBy(tile => tile.value).ToArray();
        setTiles.Clear();
        setTiles.AddRange(sortedTiles);


        int y;

        //Set positions of Sets
        float posOffset = setTilesStartPosition.transform.localPosition.x;
        // Each tile adds half its footprint before it is placed and half after, so it is centred
        // in its own slot. Called tiles are turned 90° and use tileHeightInRack as their
        // footprint: a normal tile followed by a called one gives centres at S + w/2 and S + w +
        // h/2.
        for (y = 0; y < setTiles.Count; y++)
        {
            if(setTiles[y].transform.parent != trans)
            {
                setTiles[y].transform.SetParent(trans);
            }

            Vector3 rot = Vector3.zero;

            if (setTiles[y].obtainedFromCall)
            {
                rot = new Vector3(0, 90, 0);
                posOffset += GlobalSettings.tileHeightInRack / 2.0f;
            }
            else
            {
                posOffset += GlobalSettings.tileWidthInRack / 2.0f;
            }


            // Set Call tiles to point the right direction on opposing players racks.

            if (PlayerManager.Instance.localPlayer != owner)
            {
                // On other players' racks these rotations replace the local ones, so called tiles
                // still face the right way from the local view.
                if (setTiles[y].obtainedFromCall)
                {
                    rot = new Vector3(180, 90, 90);
                }
                else
                {
                    rot = new Vector3(90, 0, 0);
                }
            }
            
            setTiles[y].MoveAndRotateLocal(new Vector3(posOffset, 0.0f, GlobalSettings.tileHeightInRack / 2.0f), rot, 0.2f);

            //Increment the posOffset
            if(setTiles[y].obtainedFromCall)
            {
                posOffset += GlobalSettings.tileHeightInRack / 2.0f;
            }
            else
            {
                posOffset += GlobalSettings.tileWidthInRack / 2.0f;
            }
        }
    }

    /// <summary>
    /// In singleplayer the RPC path is never used. On the RPC path _tileToDiscard is ignored and
    /// selectedTileForDiscard.tileId is sent, so the tile must already be selected.
    /// </summary>
    public void DiscardTile(Tile _tileToDiscard = null, bool _shouldSubmitToMultiplayer = true)
	{
        if (GlobalSettings.isSingleplayer)
        {
            _shouldSubmitToMultiplayer = false;
        }


        // The turn flag is cleared on both paths, before anything is sent or removed.
        owner.myTurn = false;

        if(_shouldSubmitToMultiplayer)
        {
            PhotonView punView = PhotonView.Get(MultiplayerManager.Instance);
            punView.RPC("PUNDiscardTile", PhotonTargets.All, owner.playerId, selectedTileForDiscard.tileId);
        }
        else
        {
            discardedTileThisTurn = true;
            
            // A tile passed in replaces the current selection.
            if(_tileToDiscard != null)
            {
                selectedTileForDiscard = _tileToDiscard;
            }

            // A joker loses its assigned identity before it goes to the discard pile.
            if(selectedTileForDiscard.isJoker)
            {
                selectedTileForDiscard.UnDefineJoker(true);
            }

            selectedTileForDiscard.gameObject.layer = LayerManager.tilesLayer;
            tiles.Remove(selectedTileForDiscard);
            DeckManager.Instance.DiscardTile(selectedTileForDiscard);
            // The selection is cleared after DeckManager has the tile, so the discard button
            // cannot fire twice on the same tile.
            selectedTileForDiscard = null;
            UIManagerMain.Instance.panelGameplay.HideDiscardButton();

            if (owner.isNpc)
            {
                SortTiles(0.5f, true);
            }
            else{
                SortTiles(0.5f);
            }

            owner.CheckIfHandHasJokers();

            if(owner.isNpc){
				int tilesLeftToGet = NPCHandManager.Instance.nTilesLeftToGet(tiles.ToArray(), owner.npcTargetHand);
                tilesLeftToGet = tilesLeftToGet - setTiles.Count;
            }

			// EndTurn runs last, after the rack has been re-laid and jokers rechecked.
			owner.EndTurn();
		}
	}

    public IEnumerator SelectTileForDiscardAfterDelay(float delay, Tile _tile)
    {
        yield return new WaitForSeconds(delay);

        SelectTileForDiscard(_tile);
    }

    /// <summary>
    /// Card obtained from wall
    /// </summary>
    public void SelectTileForDiscard(Tile _tile)
    {
        // Works as a toggle. Choosing the tile that is already selected only clears the selection;
        // choosing another tile moves the standout to it.
        bool canDiscard = true;

        // Highligh tile that will be discarded.
        if (selectedTileForDiscard)
        {
            if (selectedTileForDiscard == _tile)
            {
                canDiscard = false;
            }
            selectedTileForDiscard.Standout(false);
            selectedTileForDiscard = null;
        }

        if (canDiscard)
        {
            selectedTileForDiscard = _tile;
            selectedTileForDiscard.Standout(true);
        }


        // Only the local player's rack shows or hides the discard button.
        if (PlayerManager.Instance.localPlayer == owner)
        {
            if (selectedTileForDiscard)
            {
                UIManagerMain.Instance.panelGameplay.ShowDiscardButton();
            }
            else
            {
                UIManagerMain.Instance.panelGameplay.HideDiscardButton();
            }
        }
    }


    /// <summary>
    /// Removes and returns the first joker in the list, or null when the list is empty; the
    /// caller's list is shortened.
    /// </summary>
    Tile GetJokerFromList(ref List<Tile> jokerList)
    {
        Tile joker = null;

        if(jokerList.Count > 0)
        {
            joker = jokerList[0];
            jokerList.RemoveAt(0);
        }
        return joker;
    }

    /// <summary>
    /// Without autoSort the last tile is the one most recently added. On an empty rack, tiles[-1]
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void SelectEndTileForDiscard(float _delay)
    {
        StartCoroutine(SelectTileForDiscardAfterDelay(_delay, tiles[tiles.Count - 1]));
    }

    /// <summary>
    /// Stops running tweens, then after 0.1s drops the standout. After another 0.3s plus a 0.5s
    /// tween delay, it rotates each concealed tile to (90, 0, 0) over 0.5s.
    /// </summary>
    public void ShowTilesEndGame()
    {
        foreach(Tile tile in tiles)
        {
            tile.transform.DOKill();

            DOVirtual.DelayedCall(0.1f, delegate {
                tile.Standout(false);

                DOVirtual.DelayedCall(0.3f, delegate {
                    tile.transform.DOLocalRotate(new Vector3(90.0f, 0.0f, 0.0f), 0.5f).SetDelay(0.5f).SetEase(Ease.InOutQuad);
                });
            });
        }
    }
    #endregion


    public void ClearCharlestonTiles()
    {
        charlestonTiles.Clear();
    }
    
    /// <summary>
    /// Clears the standout of any earlier choice, then discards the rightmost tile through
    /// DiscardTile's default arguments, which use the RPC in multiplayer.
    /// </summary>
    public void DiscardEndTile()
    {
        if(selectedTileForDiscard != null){
            selectedTileForDiscard.Standout(false);
        }
        
        selectedTileForDiscard = tiles[tiles.Count - 1];
        DiscardTile();
    }

    /// <summary>
    /// Clears the selection and hides the button, but leaves the tile's standout as it is.
    /// </summary>
    public void DeselectTileIfSelected(Tile _tile)
    {
        if(selectedTileForDiscard != null && selectedTileForDiscard == _tile)
        {
            selectedTileForDiscard = null;
            UIManagerMain.Instance.panelGameplay.HideDiscardButton();
        }
    }
    
    /// <summary>
    /// With nothing selected, the last tile is selected after 0.75s, and SelectTileForDiscard then
    /// shows the button for the local player.
    /// </summary>
    public void CheckIfNeedDiscardTile()
    {
        if(selectedTileForDiscard == null)
        {
            Debug.Log("CheckIfNeedDiscardTile - selectedTileForDiscard == null");
            SelectEndTileForDiscard(0.75f);
        }
        else
        {
            Debug.Log("CheckIfNeedDiscardTile - selectedTileForDiscard != null");
            UIManagerMain.Instance.panelGameplay.ShowDiscardButton();
        }
    }
}
