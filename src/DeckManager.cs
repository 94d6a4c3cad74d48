/*
 * Runs a tile game's table setup and discard flow as a scene singleton. Tiles get ids from child
 * order and are reordered by a shuffled id list, which the master client broadcasts over Photon
 * and singleplayer applies directly. The tiles are then laid into four walls, and after a dice
 * roll the queue is rotated by that roll and dealt out to players. tilesToBeDealt is the shared
 * draw queue, read from the front by dealing and by GetNextTileInDeck. Each discard opens a call
 * window, and the collected TileCall entries resolve to one seat or -1, which hands the tile to
 * that player or parks it in a discard slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Linq;

public class DeckManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the last instance that wakes; other classes and DiceNetworking reach the
    /// deck through it.
    /// </summary>
    public static DeckManager Instance;

    public Tile[] allTiles;
    /// <summary>
    /// Draw queue whose index 0 is always the next tile; BuildWallCoroutine fills it in wall order
    /// and every draw removes from the front.
    /// </summary>
    public List<Tile> tilesToBeDealt = new List<Tile>();
    public Transform tileMarker;
    public Transform discardTileMarker;
    public Transform discardedTilesContainer;
    /// <summary>
    /// Discards in order. The last entry is the tile currently open to calls, and it leaves the
    /// list when a player claims it.
    /// </summary>
    public List<Tile> discardedTiles = new List<Tile>();
    public bool skipDeal;
    /// <summary>
    /// True from StartTileCallSequence until the call is resolved locally in EndTileCallCountdown.
    /// </summary>
    public bool waitingForTileCall;
    /// <summary>
    /// BuildWallCoroutine fills walls[0] to walls[3] in turn and DealCoroutine uses walls[4] for
    /// the wrapped-around tiles, so at least five entries are needed.
    /// </summary>
    public Transform[] walls;
    public Transform positionForDeckPostDeal;

    /// <summary>
    /// Calls submitted during the current discard window, at most one per player; cleared once the
    /// tile is assigned.
    /// </summary>
    List<TileCall> actualTileCallers = new List<TileCall>();
    /// <summary>
    /// Ends the countdown loop, whether set by the loop's own conditions or by
    /// EndTileCallCountdown.
    /// </summary>
    bool tileCallEnded = false;

    public TextMeshPro remainingTilesText;

    public Transform positionForDice;
    public DiceThrower wallBreakDiceThrower;
    public GameObject wallBreakDicePrefab;

    public Transform displayDiscardPos;
    public DiscardPosition[] discardTilePositions;

    public Material tileMaterial;
    public Texture tileTexturePhone;
    public Texture tileTextureTablet;

    /// <summary>
    /// Set to the discarder on every discard, before the call is resolved.
    /// </summary>
    public Player playerWhoDiscardedLastCalledTile;

    /// <summary>
    /// The digit keys 1 to 9 in Update index entries 0 to 8.
    /// </summary>
    public Tile[] debugReplicaTiles;

    /// <summary>
    /// Wall index of the front tile of tilesToBeDealt, as last recorded by CheckIfWallNeedsPushing.
    /// </summary>
    int currentWall = 0;

    /// <summary>
    /// Wall break dice result: that many tiles move from the front of the queue to its end before
    /// dealing.
    /// </summary>
    int dealingStartPosition = 0;

    /// <summary>
    /// True only during the one-second window after the remaining wall is collapsed, when the C key
    /// can skip the Charleston.
    /// </summary>
    bool readyForCharlestonShortcut = false;
    bool skipCharlestonShortcut = false;

    /// <summary>
    /// Ids must exist before any shuffled id list arrives. Discard slots are shuffled once here, so
    /// every later placement uses this same random order.
    /// </summary>
    void Awake()
    {
        Instance = this;
        AssignTileIds();
        discardTilePositions.Shuffle();
        SetTileTexturePerDevice();
        ShowHideDiscardedTilesHolder();
    }

    /// <summary>
    /// Ids equal each tile's index in GetComponentsInChildren order, so a valid shuffle is a
    /// permutation of 0 to Length-1.
    /// </summary>
    void AssignTileIds()
    {
        allTiles = GetComponentsInChildren<Tile>();
        for (int i = 0; i < allTiles.Length; i++)
        {
            allTiles[i].tileId = i;
        }
    }


    /// <summary>
    /// Entry point for the shared shuffle, whether it arrives by RPC or locally; the state change
    /// to GameSetup follows the reorder.
    /// </summary>
    public void SetShuffledTiles(int[] _shuffledTiles)
    {
        SortTilesBasedOnShuffle(_shuffledTiles);
        GameManager.Instance.SetGameState(GameState.GameSetup);
    }

    /// <summary>
    /// With Photon, the master client sends the permutation to all targets, itself included, so
    /// every client sorts the same order. Other clients do nothing here and wait for that RPC. In
    /// singleplayer the shuffle is applied at once.
    /// </summary>
    public void ShuffleTilesIds(bool shouldSumbitToMultiplayer = true)
    {
        if (GlobalSettings.isSingleplayer)
        {
            shouldSumbitToMultiplayer = false;
        }

        List<int> shuffledTiles = new List<int>();

        for (int i = 0; i < allTiles.Length; i++)
        {
            shuffledTiles.Add(i);
        }

        shuffledTiles.Shuffle();

        if (shouldSumbitToMultiplayer && PhotonNetwork.isMasterClient)
        {
            PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
            photonView.RPC("PUNSetShuffledTiles", PhotonTargets.All, shuffledTiles.ToArray());
        }
        else if (!shouldSumbitToMultiplayer)
        {
            UIManagerMain.Instance.panelGameplay.AnimOutSetupUI();
            SetShuffledTiles(shuffledTiles.ToArray());
        }
    }

    /// <summary>
    /// Rebuilds allTiles in the order of the id list by linear lookup. An unknown id is logged and
    /// skipped, so the array shrinks by one for each; a repeated id puts the same tile in twice.
    /// </summary>
    public void SortTilesBasedOnShuffle(int[] _tileIds)
    {
        List<Tile> sortedTiles = new List<Tile>();

        for (int i = 0; i < _tileIds.Length; i++)
        {
            var tileFromId = allTiles.FirstOrDefault(t => t.tileId == _tileIds[i]);
            if (tileFromId != null)
            {
                sortedTiles.Add(tileFromId);
            }
            else
            {
                Debug.LogError("Tile of id: " + _tileIds[i] + " does not exist");
            }
        }

        allTiles = sortedTiles.ToArray();

        sortedTiles.Clear();
    }

    public void BuildWall()
    {
        StartCoroutine(BuildWallCoroutine());
    }

    /// <summary>
    /// Stacks are two tiles high and allTiles.Length / 8 stacks long per wall, so four walls hold
    /// the deck: with 152 tiles that is 19 stacks, or 38 tiles, per wall. tileMarker walks the
    /// layout, going up one depth per tile, then along one width and back down two depths per
    /// stack, then making a quarter turn at each corner.
    /// </summary>
    IEnumerator BuildWallCoroutine()
    {
        InitTileSizes();

        int indexInDeck = 0;
        int indexInRow = 0;
        int indexInStack = 0;
        int wallCounter = 0;

        int stacksPerRow = allTiles.Length / 8;
        float halfStacksPerRow = (float)stacksPerRow / 2;

        // Starts the marker half a wall length out on x and z, one and a half tile depths up.
        tileMarker.position = new Vector3((halfStacksPerRow * GlobalSettings.tileWidthInWall) + (GlobalSettings.tileHeightInWall / 2), GlobalSettings.tileDepthInWall * 1.5f, (halfStacksPerRow * GlobalSettings.tileWidthInWall) - (GlobalSettings.tileWidthInRack / 2));

        while (indexInDeck < allTiles.Length)
        {
            // Each wall root takes the marker's pose at its first stack and is then offset along
            // its own axes; the tiles placed after it are parented to it.
            walls[wallCounter].rotation = tileMarker.rotation;
            walls[wallCounter].position = tileMarker.position;

            walls[wallCounter].Translate(4.7f, 0, GlobalSettings.halfTileHeight, Space.Self);

            while (indexInRow < stacksPerRow)
            {
                while (indexInStack < 2)
                {
					
					// Tiles enter tilesToBeDealt in build order, and each records its wall index,
					// which CheckIfWallNeedsPushing later compares.
					tilesToBeDealt.Add(allTiles[indexInDeck]);
					allTiles[indexInDeck].transform.position = tileMarker.position;
					allTiles[indexInDeck].transform.rotation = tileMarker.rotation;
					allTiles[indexInDeck].transform.parent = walls[wallCounter];
					allTiles[indexInDeck].wall = wallCounter;
					
                    indexInDeck++;
                    indexInStack++;

                    tileMarker.Translate(0, GlobalSettings.tileDepthInWall, 0, Space.Self); 
					

                    // With skipDeal set, no yield happens in the loop, so the whole wall is built
                    // and BuildingWallComplete runs within the StartCoroutine call.
                    if (!skipDeal)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }
                }

                indexInRow++;
                indexInStack = 0;
                tileMarker.Translate(GlobalSettings.tileWidthInWall, -GlobalSettings.tileDepthInWall * 2, 0, Space.Self);

                AudioController.Play("Tile-Click");
            }

            // To turn a corner, the marker advances half the difference of height and width, turns
            // -90 degrees about y, then advances half their sum so the next wall starts flush.
            tileMarker.Translate((GlobalSettings.tileHeightInWall - GlobalSettings.tileWidthInWall) / 2, 0, 0, Space.Self);
            tileMarker.Rotate(new Vector3(0, -90, 0));
            tileMarker.Translate((GlobalSettings.tileWidthInWall + GlobalSettings.tileHeightInWall) / 2, 0, 0, Space.Self);

            indexInRow = 0;
            wallCounter++;

        }

        // Moves the game on to the wall break dice roll.
        BuildingWallComplete();
    }

    public void Deal()
    {
        StartCoroutine(DealCoroutine(1));
    }

    /// <summary>
    /// Example with four players and dealingStartPosition 7: the first 7 queued tiles go to the end
    /// of the queue and onto walls[4], which takes walls[0]'s pose. Three rounds give each player 4
    /// tiles (12 each), one more round gives 1 each, and players[0] gets a final tile. players[0]
    /// ends with 14, the others with 13, for 53 tiles.
    /// </summary>
    IEnumerator DealCoroutine(float delay)
    {
        // Take and RemoveRange need dealingStartPosition to be no greater than the queue length.
        List<Tile> firstWallExtraTiles = tilesToBeDealt.Take(dealingStartPosition).ToList();
        tilesToBeDealt.RemoveRange(0, dealingStartPosition);
        tilesToBeDealt.AddRange(firstWallExtraTiles);

        walls[4].position = walls[0].position;
        walls[4].rotation = walls[0].rotation;

        foreach (var tile in firstWallExtraTiles)
        {
            tile.wall = 4;
            tile.transform.parent = walls[4];
        }

        yield return new WaitForSeconds(delay);

        wallBreakDiceThrower.HideDice();

        CameraManager.Instance.AnimInFirstPersonRack();
        currentWall = 0;

        PushOutWall(0.5f);

        yield return new WaitForSeconds(1f);

        int playerIndex = 0;

        for (int i = 0; i < 3; i++)
        {
            playerIndex = 0;

            foreach (Player player in PlayerManager.Instance.players)
            {
                for (int tilesDealt = 0; tilesDealt < 4; tilesDealt++)
                {
                    // Before each draw, if the front tile belongs to a different wall than the
                    // last one, that wall swings out and the deal pauses for a second.
                    if (CheckIfWallNeedsPushing())
                    {
                        PushOutWall(0.5f);
                        yield return new WaitForSeconds(1f);
                    }

                    if (PlayerManager.Instance.players.Length > playerIndex)
                    {
                        PlayerManager.Instance.players[playerIndex].AddTileToRack(tilesToBeDealt[0], true, true);
                    }

                    tilesToBeDealt.RemoveAt(0);

                    yield return new WaitForSeconds(0.02f);
                }

                playerIndex++;
            }
        }

        playerIndex = 0;

        foreach (Player player in PlayerManager.Instance.players)
        {
            if (CheckIfWallNeedsPushing())
            {
                PushOutWall(0.5f);
                yield return new WaitForSeconds(1f);
            }

            PlayerManager.Instance.players[playerIndex].AddTileToRack(tilesToBeDealt[0], true, true);
            tilesToBeDealt.RemoveAt(0);

            yield return new WaitForSeconds(0.01f);

            playerIndex++;
        }

        if (CheckIfWallNeedsPushing())
        {
            PushOutWall(0.5f);
            yield return new WaitForSeconds(1f);
        }

        if (PlayerManager.Instance.players.Length > 0)
        {
            PlayerManager.Instance.players[0].AddTileToRack(tilesToBeDealt[0], true, true);
        }

        tilesToBeDealt.RemoveAt(0);

        // NPC hand choice runs only after all racks are filled.
        PlayerManager.Instance.NpcPlayersChooseHands();

        UIManagerMain.Instance.panelGameplay.DealComplete();

        StartCoroutine(RemoveWallsCoroutine());
    }

    /// <summary>
    /// Slides every undealt tile to positionForDeckPostDeal, one every 0.01 seconds, while the
    /// counter text counts up, so it ends showing the queue size. Only the first tile keeps its
    /// mesh renderer after its tween; the rest pass true to turn theirs off. Then comes a
    /// one-second window in which pressing C, read in Update, switches to Playing instead of
    /// Charleston.
    /// </summary>
    IEnumerator RemoveWallsCoroutine()
    {
        yield return new WaitForSeconds(1f);

        remainingTilesText.gameObject.SetActive(true);

        int counter = 0;
        bool turnOffMeshRendAfterTween = false;
        foreach (Tile tile in tilesToBeDealt)
        {
            tile.transform.SetParent(positionForDeckPostDeal);
            tile.MoveLocalAndRotateLocal(Vector3.zero, Vector3.zero, GlobalSettings.tileScaleInRack, 0.25f, turnOffMeshRendAfterTween);
            counter++;
            if (counter > 0)
            {
                turnOffMeshRendAfterTween = true;
            }
            remainingTilesText.text = counter.ToString();
            yield return new WaitForSeconds(0.01f);
        }

        skipCharlestonShortcut = false;
        readyForCharlestonShortcut = true;

        // Counted down with Time.deltaTime after each end of frame, so the window is about one
        // second of frames.
        float timer = 1;

        while (!skipCharlestonShortcut && timer > 0)
        {
            yield return new WaitForEndOfFrame();
            timer -= Time.deltaTime;
        }

        readyForCharlestonShortcut = false;

        if (skipCharlestonShortcut)
        {
            GameManager.Instance.SetGameState(GameState.Playing);
            yield break;
        }

        GameManager.Instance.SetGameState(GameState.Charleston);
    }

    /// <summary>
    /// The digit keys are read every frame, whatever the game state.
    /// </summary>
    void Update()
    {
        if (readyForCharlestonShortcut)
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                skipCharlestonShortcut = true;
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            FudgeNextTile(debugReplicaTiles[0]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            FudgeNextTile(debugReplicaTiles[1]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            FudgeNextTile(debugReplicaTiles[2]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            FudgeNextTile(debugReplicaTiles[3]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            FudgeNextTile(debugReplicaTiles[4]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            FudgeNextTile(debugReplicaTiles[5]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            FudgeNextTile(debugReplicaTiles[6]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            FudgeNextTile(debugReplicaTiles[7]);
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            FudgeNextTile(debugReplicaTiles[8]);
        }
    }

    /// <summary>
    /// Restyles the next tile to be drawn with the replica's visuals through DuplicateVisuals; it
    /// throws if the queue is empty.
    /// </summary>
    void FudgeNextTile(Tile _replicaTile)
    {
        tilesToBeDealt[0].DuplicateVisuals(_replicaTile, true);
    }

    /// <summary>
    /// Returns true only when the front tile's wall differs from currentWall, recording the new
    /// wall at the same time, so one change gives one true. An empty queue returns false.
    /// </summary>
    public bool CheckIfWallNeedsPushing()
    {
        if (tilesToBeDealt.Count > 0)
        {
            if (tilesToBeDealt[0].wall != currentWall)
            {
                currentWall = tilesToBeDealt[0].wall;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds 45 degrees about local y to walls[currentWall] over _time seconds with an in-out ease,
    /// so currentWall must already be updated.
    /// </summary>
    public void PushOutWall(float _time)
    {
        AudioController.Play("DragStone-In");

        walls[currentWall].transform.DOLocalRotate(new Vector3(0, 45, 0), _time, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Pops the front tile and refreshes the counter; an empty queue throws on the index, and
    /// WallContainsTiles reports whether a draw is possible. The new front tile gets
    /// TurnOnOffMeshRend, to match the renderers turned off in RemoveWallsCoroutine.
    /// </summary>
    public Tile GetNextTileInDeck()
    {
        Tile dealtTile = tilesToBeDealt[0];
        tilesToBeDealt.RemoveAt(0);

        Debug.Log("Tile dealt: " + dealtTile.value + " " + dealtTile.suit);

        if (tilesToBeDealt.Count > 0)
        {
            tilesToBeDealt[0].TurnOnOffMeshRend();
        }

        remainingTilesText.text = tilesToBeDealt.Count.ToString();

        return dealtTile;
    }

    public bool WallContainsTiles()
    {
        if (tilesToBeDealt.Count > 0)
        {
            return true;
        }

        return false;
    }

    public void ShowHideDiscardedTilesHolder(bool _show = true)
    {
        discardedTilesContainer.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Staggers each tile's shrink to zero by 0.01 seconds times its list position; the list itself
    /// is left as it is.
    /// </summary>
    public void ScaleOutDiscardedTiles()
    {
        int count = 0;

        foreach (Tile tile in discardedTiles)
        {
            tile.transform.DOScale(Vector3.zero, 0.25f).SetDelay(0.01f * count);
            count++;
        }
    }

    /// <summary>
    /// Plays a sound chosen by suit and value: dragons 0 to 2 as White, Green and Red, winds 0 to 3
    /// as North, East, West and South, and other values of those suits play nothing. It then shows
    /// the tile at double its initial scale at the display point, records it as the last discard
    /// and opens the call window.
    /// </summary>
    public void DiscardTile(Tile _tile)
    {
        Debug.Log("Tile discarded - " + _tile.value + " " + _tile.suit);

        switch (_tile.suit)
        {
            case Suit.Crak:
                AudioController.Play("Crak-" + _tile.value);
                break;

            case Suit.Bam:
                AudioController.Play("Bam-" + _tile.value);
                break;

            case Suit.Dot:
                AudioController.Play("Dot-" + _tile.value);
                break;

            case Suit.Dragon:
                switch (_tile.value)
                {
                    case 0:
                        AudioController.Play("Dragon-White");
                        break;

                    case 1:
                        AudioController.Play("Dragon-Green");
                        break;

                    case 2:
                        AudioController.Play("Dragon-Red");
                        break;
                }
                break;

            case Suit.Wind:
                switch (_tile.value)
                {
                    case 0:
                        AudioController.Play("Wind-North");
                        break;

                    case 1:
                        AudioController.Play("Wind-East");
                        break;

                    case 2:
                        AudioController.Play("Wind-West");
                        break;

                    case 3:
                        AudioController.Play("Wind-South");
                        break;
                }
                break;

            case Suit.Flower:
                AudioController.Play("Flower");
                break;

            case Suit.Joker:
                AudioController.Play("Joker");
                break;
        }

        Vector3 displayDiscardPosition = displayDiscardPos.localPosition;
        // The display point drops to -0.2 local y while the hands panel is open.
        displayDiscardPosition.y = UIManagerMain.Instance.panelHands.open ? -0.2f : 0;
        displayDiscardPos.localPosition = displayDiscardPosition;

        playerWhoDiscardedLastCalledTile = _tile.owner;

        _tile.transform.SetParent(discardedTilesContainer);

        _tile.MoveRotateAndScale(displayDiscardPos.position, displayDiscardPos.rotation.eulerAngles, _tile.initialScale * 2, 0.4f, true);

        discardedTiles.Add(_tile);

        StartTileCallSequence();
    }

    /// <summary>
    /// Clears every slot's flag, then puts each discard in the first free slot in array order,
    /// snapping position, rotation and rack scale without a tween. There must be at least as many
    /// slots as discards, or FirstOrDefault yields null.
    /// </summary>
    public void SortDiscardedTiles()
    {
        foreach (DiscardPosition discardPosition in discardTilePositions)
        {
            discardPosition.isOccupied = false;
        }

        for (int i = 0; i < discardedTiles.Count; i++)
        {
            var discardPosition = discardTilePositions.FirstOrDefault(dp => !dp.isOccupied);

            discardPosition.isOccupied = true;

            discardedTiles[i].transform.position = discardPosition.transform.position;
            discardedTiles[i].transform.rotation = discardPosition.transform.rotation;
            discardedTiles[i].transform.localScale = GlobalSettings.tileScaleInRack;
        }
    }

    /// <summary>
    /// Resets the end flag before the countdown coroutine starts; the coroutine waits out the same
    /// 0.4 seconds as the marker move.
    /// </summary>
    public void StartTileCallSequence()
    {
        waitingForTileCall = true;

        tileCallEnded = false;

        UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerPos(new Vector2(60, 80), 0.4f);

        StartCoroutine(StartTileCallCountdown(0.4f));
    }

    IEnumerator StartTileCallCountdown(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Only the newest discard is checked. If no player could call it, the marker animates out
        // and the countdown ends after one second without waiting.
        bool allowCountdownTimer = PlayerManager.Instance.CheckIfAnyPlayersCouldCallTile(discardedTiles[discardedTiles.Count - 1]);
        if (allowCountdownTimer)
        {
            UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerValue(1);
            var timerForCalling = GlobalSettings.discardTileTime;

            var timer = timerForCalling;

            while (!tileCallEnded)
            {
                // Ends early once three callers have registered and at least one second of the
                // window has passed.
                if (actualTileCallers.Count == 3 && timer < timerForCalling - 1)
                {
                    tileCallEnded = true;
                }

                // In singleplayer the timer alone never ends the loop; it needs three callers or
                // tileCallEnded set elsewhere, as EndTileCallCountdown does.
                if (timer <= 0 && !GlobalSettings.isSingleplayer)
                {
                    tileCallEnded = true;
                }

                yield return new WaitForEndOfFrame();
                timer -= Time.deltaTime;
                UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerValue(timer / timerForCalling);
            }

            // In multiplayer only the master client resolves the call; other clients wait for its
            // RPC.
            if (GlobalSettings.isSingleplayer)
            {
                EndTileCallCountdown(true);
            }
            else
            {

                if (PhotonNetwork.isMasterClient)
                {
                    EndTileCallCountdown(true);
                }
            }
        }
        else
        {
            UIManagerMain.Instance.panelGameplay.AnimOutPlayMarker();
            DOVirtual.DelayedCall(1, delegate
            {
                EndTileCallCountdown(true);
            });
        }
    }

    /// <summary>
    /// Uses _callDecisionFromRPC as the seat when it is given, or else computes the seat with
    /// MakeCallDecision. The master client broadcasts that seat through PUNEndTileCallCountdown. In
    /// singleplayer, or when not submitting, the tile is assigned and, during Playing, the turn
    /// moves on: to nextPlayersTurn with readyForNextTileCall true when nobody called, or to the
    /// caller with it false.
    /// </summary>
    public void EndTileCallCountdown(bool _shouldSubmitToMultiplayer, int _callDecisionFromRPC = -1)
    {
        tileCallEnded = true;

        int calledPlayer = 0;

        if (_callDecisionFromRPC == -1)
        {
            calledPlayer = MakeCallDecision();
        }
        else
        {
            calledPlayer = _callDecisionFromRPC;
        }

        if (GlobalSettings.isSingleplayer)
        {
            _shouldSubmitToMultiplayer = false;
        }

        if (_shouldSubmitToMultiplayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
                photonView.RPC("PUNEndTileCallCountdown", PhotonTargets.All, calledPlayer);
            }
        }
        else
        {
            AssignTileToCaller(calledPlayer);

            waitingForTileCall = false;

            if (GameManager.Instance.gameState == GameState.Playing)
            {
                bool readyForNextTileCall = true;
                if (calledPlayer == -1)
                {
                    calledPlayer = PlayerManager.Instance.nextPlayersTurn;
                }
                else
                {
                    readyForNextTileCall = false;
                }

                PlayerManager.Instance.ReadyForNextTurn(calledPlayer, readyForNextTileCall);
            }
        }
    }

    /// <summary>
    /// Keeps a player's first submission in each window and ignores later ones.
    /// </summary>
    public void RegisterCall(TileCall tileCall)
    {
        if (!HasPlayerSubmittedCall(tileCall.playerCalling))
        {
            actualTileCallers.Add(tileCall);
        }
    }

    public bool HasPlayerSubmittedCall(Player _player)
    {
        TileCall actualCall = actualTileCallers.FirstOrDefault(tc => tc.playerCalling == _player);
        if (actualCall != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Drops Pass calls, sorts the rest by callType enum value ascending and then by turnOrder, and
    /// returns the first call's seat as an int, or -1 when none remain. A call with a lower enum
    /// value wins whatever the turn order.
    /// </summary>
    int MakeCallDecision()
    {
        if (actualTileCallers.Count == 0)
        {
            return -1;
        }

        var validTileCallers = actualTileCallers
            .Where(call => call.callType != TileCallType.Pass)
            .ToArray();

        var sortedTileCalls = validTileCallers
            .OrderBy(call => call.callType)
            .ThenBy(call => call.turnOrder)
            .ToArray();

        if (sortedTileCalls.Length == 0)
        {
            return -1;
        }

        Debug.Log("MakeCallDecision - NPC tile call " + sortedTileCalls[0].playerCalling.seat.seatPosition + " - " + sortedTileCalls[0].nTilesInSet);

        return (int)sortedTileCalls[0].playerCalling.seat.seatPosition;
    }

    /// <summary>
    /// With -1, the newest discard goes to the first free slot at rack scale, and the tile's own
    /// discardPosition is also marked occupied if it has one. Otherwise the winning call is found
    /// by seat, its player gets the tile, and the tile leaves discardedTiles. Either way the
    /// callers list is cleared for the next discard.
    /// </summary>
    void AssignTileToCaller(int _calledPlayer)
    {
        Tile tileToAssign = discardedTiles[discardedTiles.Count - 1];

        UIManagerMain.Instance.panelGameplay.AnimOutPlayMarker();

        if (_calledPlayer == -1)
        {
            var discardPosition = discardTilePositions.FirstOrDefault(dp => !dp.isOccupied);
            discardPosition.isOccupied = true;
            tileToAssign.MoveRotateAndScale(discardPosition.transform.position, discardPosition.transform.rotation.eulerAngles, GlobalSettings.tileScaleInRack, 0.4f, false);
            if (tileToAssign.discardPosition != null)
            {
                tileToAssign.discardPosition.isOccupied = true;
            }
        }
        else
        {
            var winningCall = actualTileCallers.FirstOrDefault(call => (int)call.playerCalling.seat.seatPosition == _calledPlayer);
            winningCall.playerCalling.AddTileFromCall(discardedTiles[discardedTiles.Count - 1], winningCall);

            discardedTiles.RemoveAt(discardedTiles.Count - 1);
        }

        actualTileCallers.Clear();
    }

    /// <summary>
    /// Linear search through the singleton's allTiles; an unknown id returns null.
    /// </summary>
    public Tile GetTileFromId(int _tileId)
    {
        return Instance.allTiles.FirstOrDefault(tile => tile.tileId == _tileId);
    }

    /// <summary>
    /// Measures the first tile's collider bounds at its current scale for the wall sizes and at
    /// tileScaleInRack for the rack sizes, then sets it back to tileScaleInWall. Bounds y gives
    /// depth and z gives height.
    /// </summary>
    void InitTileSizes()
    {
        GlobalSettings.tileWidthInWall = allTiles[0].GetComponent<BoxCollider>().bounds.size.x;
        GlobalSettings.tileHeightInWall = allTiles[0].GetComponent<BoxCollider>().bounds.size.z;
        GlobalSettings.tileDepthInWall = allTiles[0].GetComponent<BoxCollider>().bounds.size.y;

        GlobalSettings.halfTileWidth = GlobalSettings.tileWidthInRack / 2;
        GlobalSettings.halfTileHeight = GlobalSettings.tileHeightInRack / 2;
        GlobalSettings.halfTileDepth = GlobalSettings.tileDepthInRack / 2;

        allTiles[0].transform.localScale = GlobalSettings.tileScaleInRack;

        GlobalSettings.tileWidthInRack = allTiles[0].GetComponent<BoxCollider>().bounds.size.x;
        GlobalSettings.tileHeightInRack = allTiles[0].GetComponent<BoxCollider>().bounds.size.z;
        GlobalSettings.tileDepthInRack = allTiles[0].GetComponent<BoxCollider>().bounds.size.y;

        allTiles[0].transform.localScale = GlobalSettings.tileScaleInWall;
    }

    void BuildingWallComplete()
    {
        GameManager.Instance.SetGameState(GameState.DiceRollWallBreak);
    }

    /// <summary>
    /// In multiplayer only the master spawns the dice, through Photon, and DiceNetworking throws it
    /// when it arrives.
    /// </summary>
    public void RollDiceForWallBreak()
    {

        if (GlobalSettings.isSingleplayer)
        {
            GameObject diceGO = Instantiate(wallBreakDicePrefab);
            diceGO.transform.position = positionForDice.position;
            wallBreakDiceThrower.SetDice(diceGO);

            wallBreakDiceThrower.ThrowDice(PlayerManager.Instance.localPlayer, false);
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Instantiate(wallBreakDicePrefab.name, positionForDice.position, positionForDice.rotation, 0);
            }
        }
    }

    /// <summary>
    /// The master broadcasts the roll through PUNRollDiceForWallBreak. The local branch stores it
    /// as dealingStartPosition, so a roll of 7 moves seven tiles to the back of the queue, and then
    /// switches to Dealing.
    /// </summary>
    public void ReceivedWallBreakRoll(int _result, bool shouldSubmitToMultiplayer = true)
    {
        if (GlobalSettings.isSingleplayer)
        {
            shouldSubmitToMultiplayer = false;
        }

        if (shouldSubmitToMultiplayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
                photonView.RPC("PUNRollDiceForWallBreak", PhotonTargets.All, _result);
            }
        }
        else
        {
            dealingStartPosition = _result;
            GameManager.Instance.SetGameState(GameState.Dealing);
        }
    }

    /// <summary>
    /// Picks the texture by the screen diagonal in inches: 1536 by 2048 at 264 dpi is about 5.8 by
    /// 7.8 inches, a diagonal of 9.7, so tablet. A dpi of 0 gives infinity, which also picks
    /// tablet. The change applies to every renderer using tileMaterial.
    /// </summary>
    void SetTileTexturePerDevice()
    {
        var actualWidthInInch = Screen.width / Screen.dpi;
        var actualHeightInInch = Screen.height / Screen.dpi;
        var actualDiagonalInInch = Mathf.Sqrt(Mathf.Pow(actualWidthInInch, 2) + Mathf.Pow(actualHeightInInch, 2));

        if (actualDiagonalInInch >= 7)
        {
            tileMaterial.mainTexture = tileTextureTablet;
        }
        else
        {
            tileMaterial.mainTexture = tileTexturePhone;
        }
    }

}
