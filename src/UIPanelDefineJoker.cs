/*
 * Runs the flow for choosing a joker tile and the tile it will stand for. Show resets the buttons
 * and sub-panels and tells the local player to start defining. On the next tween update it either
 * shows the sub-panel for picking a joker or, when given a joker, goes straight to
 * SelectJokerToDefine. While the component is enabled, Update raycasts clicks against the UITile
 * layer to pick the replacement tile and place the marker. OnDefineButton applies that choice and
 * OnUndefineButton clears the joker; each then calls Hide, which tells the local player to stop
 * defining.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDefineJoker : UIPanel
{
    #region VARIABLES

    public static UIPanelDefineJoker Instance;
    public GameObject selectedMarker;
    public GameObject defineJokerButton;
    public GameObject undefineJokerButton;

    public UIObject panelSelectTileToDefine;
    public UIObject panelSelectNewTileForJoker;

    public GameObject closeButton;
    public GameObject tilesHolder; // replacement tiles for joker
    /// <summary>
    /// Set only by SelectJokerToDefine; OnDefineButton and OnUndefineButton use it as it stands.
    /// </summary>
    private Tile jokerToDefine;
    /// <summary>
    /// The latest tile hit by Update's raycast. Show does not clear it, but Show hides
    /// selectedMarker, which OnDefineButton requires, so a new click is needed before it is used.
    /// </summary>
    private Tile tileSelected;

    #endregion VARIABLES

    #region UNITY_FUNCTIONS

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    #endregion UNITY_FUNCTIONS


    #region Animations

    public void Show(float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack, Tile _jokerToDefine = null)
    {
        base.Show(_time, _delay, _ease, false);
        Debug.Log("Started defining joker");
        // Every control starts hidden; the ones needed appear as the flow moves on.
        closeButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
        defineJokerButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
        undefineJokerButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
        selectedMarker.SetActive(false);
        panelSelectTileToDefine.HideImmediate();
        panelSelectNewTileForJoker.HideImmediate();
        PlayerManager.Instance.localPlayer.StartDefiningJoker();
        // A DelayedCall of 0 defers the rest until DOTween's next update, after
        // StartDefiningJoker; the final true makes it ignore Time.timeScale.
        DOVirtual.DelayedCall(0, () =>
        {
            AudioController.Play("DragStone-In");
            if (_jokerToDefine == null)
            {
                Debug.Log("Started selecting joker to define");
                panelSelectTileToDefine.Show(.35f, 0, Ease.OutBack, false);
            }
            else
            {
                SelectJokerToDefine(_jokerToDefine);
            }
        }, true);
    }

    public void SelectJokerToDefine(Tile _jokerToDefine)
    {
        // A tile that is not a joker is ignored, and the picking sub-panel stays as it was.
        if (_jokerToDefine.isJoker)
        {
            Debug.Log("Selected joker to define");
            jokerToDefine = _jokerToDefine;
            panelSelectTileToDefine.HideImmediate();
            panelSelectNewTileForJoker.Show(.4f, 0, Ease.OutQuad, false);
            // The scale is set to one at once instead of being left to the Show tween.
            panelSelectNewTileForJoker.transform.localScale = Vector3.one;
            tilesHolder.SetActive(true);
            defineJokerButton.GetOrAddComponent<UIMenuNavButton>().Show(.4f, 0, Ease.OutBack);
            undefineJokerButton.GetOrAddComponent<UIMenuNavButton>().Show(.4f, 0, Ease.OutBack);
            // The define button appears disabled until Update registers a click on a replacement
            // tile.
            defineJokerButton.GetOrAddComponent<Button>().interactable = false;
            closeButton.GetOrAddComponent<UIMenuNavButton>().Show(.4f, 0, Ease.OutBack);
        }
    }

    public void Hide(float _time = .35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
        panelSelectTileToDefine.Hide(.35f, 0, Ease.OutQuad, true);
        panelSelectNewTileForJoker.Hide(.35f, 0, Ease.OutQuad, true);
        tilesHolder.SetActive(false);
        closeButton.GetOrAddComponent<UIMenuNavButton>().Hide(.35f, 0, Ease.InBack);
        // Unity's boolean test is also false for destroyed objects, so Hide can run when either
        // the manager or its localPlayer is missing or destroyed.
        if (PlayerManager.Instance && PlayerManager.Instance.localPlayer)
            PlayerManager.Instance.localPlayer.StopDefiningJoker();
    }

    #endregion Animations

    public void OnCancelButton()
    {
        Hide();
    }

    public void OnDefineButton()
    {
        // The marker is shown only after a replacement tile is clicked, so it also serves as the
        // flag that a tile was chosen.
        if (!selectedMarker.activeSelf)
            return;
        Debug.Log("OnDefineButton");
        jokerToDefine.DefineJoker(tileSelected, true);
        Hide();
    }

    public void OnUndefineButton()
    {
        Debug.Log("OnUndefineButton");
        jokerToDefine.UnDefineJoker(true);
        Hide();
    }

    /// <summary>
    /// Runs every frame while the component is enabled, whichever sub-panel is showing.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Turns the layer index into a one-bit mask, so only UITile colliders within 100 units
            // along the UI camera's ray are hit.
            int mask = 1 << LayerMask.NameToLayer("UITile");
            Ray ray = UIManagerMain.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, mask))
            {
                Tile clicked = hit.collider.gameObject.GetComponent<Tile>();
                tileSelected = clicked;
                // A tileId of 0 is treated as unset, and the id is copied from the first
                // DeckManager tile with the same suit and value.
                if (tileSelected.tileId == 0)
                    tileSelected.tileId = DeckManager.Instance.allTiles
                        .FirstOrDefault(tile => tile.suit == tileSelected.suit && tile.value == tileSelected.value)
                        .tileId;
                AudioController.Play("MainBtn-Hit");
                selectedMarker.SetActive(true);
                // The marker takes the clicked tile's x and y but keeps its own z.
                selectedMarker.transform.position = new Vector3(clicked.transform.position.x,
                    clicked.transform.position.y, selectedMarker.transform.position.z);
                defineJokerButton.GetOrAddComponent<Button>().interactable = true;
                defineJokerButton.SetActive(true);
                Debug.Log("Selected replacement tile for joker");
            }
        }
    }
}
