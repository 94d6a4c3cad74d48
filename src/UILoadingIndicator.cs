/*
 * Spins the child named "Img" without end while this object is shown through UIObject. When the
 * object is hidden, the spin is killed 0.35 seconds later, which is the length of the hide.
 */
using UnityEngine;

using DG.Tweening;

public class UILoadingIndicator : MonoBehaviour
{
    public void SetLoadingIndicator(bool _active)
    {
        if (_active)
        {
            // A spin or stop still pending is killed first, so spins never stack.
            transform.Find("Img").DOKill();
            transform.Find("Img").DOLocalRotate(new Vector3(0,0,-360),1,RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(gameObject).Show(0.25f, 0f, Ease.OutQuad);
        } 
        else 
        {
            ComponentUtils.GetOrAddComponent<UIObject>(gameObject).Hide(0.35f, 0f, Ease.OutQuad, true);

            // The delayed stop targets "Img", so a new spin's DOKill cancels it.
            DOVirtual.DelayedCall(0.35f, () => { transform.Find("Img").DOKill(); } ).SetTarget(transform.Find("Img"));
        }
    }
}
