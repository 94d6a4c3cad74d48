/*
 * Declares an account-creation panel that adds nothing to UIPanel's behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIPanelCreateAccount : UIPanel
{
}
