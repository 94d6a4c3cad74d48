/*
 * Writes a name, hit points and damage through UEncryptPrefs, saves, reads them back and shows
 * them in whichever Text fields are assigned.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Example of UenryptPrefs usage.
/// </summary>

public class ExampleUEncryptPrefs : MonoBehaviour
{
	public Text NameText;

	public Text HitPointsText;

	public Text DamageText;

	public Text MagicText;



	void Start()
	{
		UEncryptPrefs.SetString("PlayerName", "Meldiriel");
		UEncryptPrefs.SetInt("HitPoints", 150);
		UEncryptPrefs.SetFloat("Damage", 10.05f);

		PlayerPrefs.Save();

		string name      = UEncryptPrefs.GetString("PlayerName");
		int hitPoints    = UEncryptPrefs.GetInt("HitPoints");
		float damage     = UEncryptPrefs.GetFloat("Damage");
		// When Magic is absent, 25.25 is stored and also shown.
		float magic      = UEncryptPrefs.GetFloat("Magic", 25.25f);

		// Unassigned Text fields test false, so their labels are skipped.
		if (NameText)
			NameText.text = "Name: " + name;

		if (HitPointsText)
			HitPointsText.text = "Hit Points: " + hitPoints.ToString();

		if (DamageText)
			DamageText.text = "Damage: " + damage.ToString();

		if (MagicText)
			MagicText.text = "Magic: " + magic.ToString();
	}
}
