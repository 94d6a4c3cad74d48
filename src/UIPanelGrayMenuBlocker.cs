/*
 * Plain modal backdrop whose Show and Hide only forward to UIPanel with back eases, overshooting
 * in and pulling back out, passing false on show and true on hide as the last flag; a static
 * Instance holds the first panel to wake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelGrayMenuBlocker : UIPanel
{
	public static UIPanelGrayMenuBlocker Instance;

	//==============================================================================================
	//
	// Unity stuffs...
	//
	//==============================================================================================
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		};
	}

	//==============================================================================================
	//
	// Lets get some stuffs done...
	//
	//==============================================================================================
	public void Show(float _time = 0.4f, float _delay = 0.0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);
	}

	public void Hide(float _time = 0.35f, float _delay = 0.0f, Ease _ease = Ease.InBack)
	{
		base.Hide(_time, _delay, _ease, true);
	}
}
