using UnityEngine;
using DG.Tweening;

/// <summary>
/// One tile of the deck, of a UI tile set or of the hand evaluation test. A joker keeps isJoker
/// for good; while defined it reports the suit and value it stands for, undefined its suit is
/// Joker.
/// </summary>
public class Tile : MonoBehaviour
{
	/// <summary>
	/// Network identity: the tile's index among the deck's children.
	/// </summary>
	public int tileId;
	public Suit suit;
	public int value;
	public bool isJoker;

	/// <summary>
	/// The wall the tile was built into; 4 is the extra segment.
	/// </summary>
	public int wall;
	public Player owner;
	public bool obtainedFromCall;
	public int currentPositionInRack;
	public DiscardPosition discardPosition;
	public Vector3 initialScale;

	/// <summary>
	/// HandEvaluationTest only: 1 selected (blue marker), 2 marked (red marker).
	/// </summary>
	public int selectedState;
	public GameObject selectedMarker;

	Texture jokerFace;

	void Awake()
	{
		initialScale = transform.localScale;
	}

	/// <summary>
	/// A tile from a call goes into a set; otherwise the local player's tiles go on the layer the
	/// rack input raycasts, everyone else's on the plain tile layer.
	/// </summary>
	public void SetNewOwner(Player _owner, bool _fromCall = false)
	{
		owner = _owner;
		obtainedFromCall = _fromCall;
		if (_fromCall) {
			gameObject.layer = LayerManager.setTilesLayer;
		} else if (PlayerManager.Instance && PlayerManager.Instance.localPlayer == _owner) {
			gameObject.layer = LayerManager.playerTilesLayer;
		} else {
			gameObject.layer = LayerManager.tilesLayer;
		}
	}

	#region Movement
	public void MoveLocal(Vector3 _localPosition, float _time)
	{
		transform.DOKill();
		transform.DOLocalMove(_localPosition, _time).SetEase(Ease.OutQuad);
	}

	public void MoveAndRotateLocal(Vector3 _localPosition, Vector3 _localEuler, float _time)
	{
		transform.DOKill();
		transform.DOLocalMove(_localPosition, _time).SetEase(Ease.OutQuad);
		transform.DOLocalRotate(_localEuler, _time).SetEase(Ease.OutQuad);
	}

	public void MoveLocalAndRotateLocal(Vector3 _localPosition, Vector3 _localEuler, Vector3 _localScale, float _time, bool _turnOffMeshRendAfterTween)
	{
		transform.DOKill();
		transform.DOLocalRotate(_localEuler, _time).SetEase(Ease.OutQuad);
		transform.DOScale(_localScale, _time).SetEase(Ease.OutQuad);
		transform.DOLocalMove(_localPosition, _time).SetEase(Ease.OutQuad).OnComplete(() => {
			if (_turnOffMeshRendAfterTween) {
				SetMeshRendOn(false);
			}
		});
	}

	/// <summary>
	/// Moves to a world position and rotation; _emphasise pops the tile in, as for the enlarged
	/// display of a fresh discard.
	/// </summary>
	public void MoveRotateAndScale(Vector3 _position, Vector3 _euler, Vector3 _scale, float _time, bool _emphasise)
	{
		Ease ease = _emphasise ? Ease.OutBack : Ease.OutQuad;
		Vector3 localPosition = transform.parent ? transform.parent.InverseTransformPoint(_position) : _position;
		transform.DOKill();
		transform.DOLocalMove(localPosition, _time).SetEase(ease);
		transform.DORotate(_euler, _time).SetEase(ease);
		transform.DOScale(_scale, _time).SetEase(ease);
	}

	/// <summary>
	/// Lifts the tile out of the rack row (chosen for discard or passing) or sets it back.
	/// </summary>
	public void Standout(bool _standout)
	{
		Vector3 position = transform.localPosition;
		position.z = GlobalSettings.tileHeightInRack / 2.0f;
		if (_standout) {
			position.z += GlobalSettings.tileHeightInRack / 4.0f;
		}
		transform.DOLocalMove(position, 0.15f).SetEase(Ease.OutQuad);
	}
	#endregion

	#region Visuals
	/// <summary>
	/// Shows the top tile of the deck stack again.
	/// </summary>
	public void TurnOnOffMeshRend()
	{
		SetMeshRendOn(true);
	}

	void SetMeshRendOn(bool _on)
	{
		Renderer meshRend = GetComponent<Renderer>();
		if (meshRend) {
			meshRend.enabled = _on;
		}
	}

	public void HighLight()
	{
		SetTint(new Color(1f, 1f, 0.6f));
	}

	public void CancelHighlight()
	{
		SetTint(Color.white);
	}

	void SetTint(Color _color)
	{
		Renderer meshRend = GetComponent<Renderer>();
		if (meshRend) {
			meshRend.material.color = _color;
		}
	}

	Texture Face
	{
		get {
			Renderer meshRend = GetComponent<Renderer>();
			return meshRend ? meshRend.material.mainTexture : null;
		}
		set {
			Renderer meshRend = GetComponent<Renderer>();
			if (meshRend) {
				meshRend.material.mainTexture = value;
			}
		}
	}

	/// <summary>
	/// Takes on the face of _source; _copyIdentity also makes this tile the same tile (suit, value,
	/// joker), as the debug keys do to the next tile of the wall.
	/// </summary>
	public void DuplicateVisuals(Tile _source, bool _copyIdentity)
	{
		Face = _source.Face;
		if (_copyIdentity) {
			suit = _source.suit;
			value = _source.value;
			isJoker = _source.isJoker;
		}
	}
	#endregion

	#region Jokers
	/// <summary>
	/// Makes the joker stand for _newTile. With _submit in a multiplayer game the definition goes
	/// through the PUNDefineJoker RPC to every client, which applies it locally.
	/// </summary>
	public void DefineJoker(Tile _newTile, bool _submit = false)
	{
		if (_submit && !GlobalSettings.isSingleplayer) {
			PhotonView.Get(MultiplayerManager.Instance).RPC("PUNDefineJoker", PhotonTargets.All, tileId, _newTile.tileId);
			return;
		}
		DefineJoker(_newTile.value, _newTile.suit);
		Face = _newTile.Face;
	}

	public void DefineJoker(int _value, Suit _suit)
	{
		if (suit == Suit.Joker) {
			jokerFace = Face;
		}
		suit = _suit;
		value = _value;
	}

	public void UnDefineJoker(bool _submit = false)
	{
		if (_submit && !GlobalSettings.isSingleplayer) {
			PhotonView.Get(MultiplayerManager.Instance).RPC("PUNDefineJoker", PhotonTargets.All, tileId, -1);
			return;
		}
		if (suit != Suit.Joker) {
			Face = jokerFace;
		}
		suit = Suit.Joker;
		value = 0;
	}
	#endregion
}
