/*
 * Gives a panel an open/closed flag and passes Show and Hide on to a UIObject on the same
 * GameObject, adding and initializing one if it is missing. Show and Hide are virtual so
 * subclasses can extend them. ShowOnButton and HideOnButton take no arguments, so UI button events
 * can call them.
 */
using UnityEngine;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

[RequireComponent(typeof(UIObject))]
public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Only the first panel to run Awake is stored here.
    /// </summary>
    public static UIPanel Instance;

    UIObject uiObject;

    public bool open;

    private void OnEnable(){}
    private void OnDisable(){}

    private void Awake()
    {
        if(Instance == null){ Instance = this; }
        
        if(!uiObject)
        {
            uiObject = ComponentUtils.GetOrAddComponent<UIObject>(this.gameObject);

            uiObject.Init();
        }
    }

    public void ShowOnButton()
    {
        Show(0.4f);
    }

    public virtual void Show(float _time = 0.4f, float _delay = 0f, Ease _easeType = Ease.OutQuad, bool _shouldPulseScale = false)
    {
        if(open){return;}

        if(!uiObject)
        {
            uiObject = ComponentUtils.GetOrAddComponent<UIObject>(this.gameObject);
            uiObject.Init();
        }

        if(uiObject)
        {
            open = true;
            // Activated before UIObject.Show runs, and UIObject.Show also activates the object.
            this.gameObject.SetActive(true);

            uiObject.Show(_time, _delay, _easeType, _shouldPulseScale);
        }
    }

    public void HideOnButton()
    {
        Hide(0.35f);
    }

    public virtual void Hide(float _time = 0.35f, float _delay = 0f, DG.Tweening.Ease _ease = Ease.OutQuad, bool _deactivateOnComplete = true)
    {
        if(open)
        {
            if(uiObject)
            {
                uiObject.Hide(_time, _delay, _ease, _deactivateOnComplete);
            }
            else
            {
                Debug.Log(gameObject.name + " does not have a UIObject attached");
            }

            // The flag is cleared even when there is no UIObject, so a later Show can try again.
            open = false;
        }        
    }

    public virtual void UpdatePlayMarkerValue(float _percent = 1f){}
}
