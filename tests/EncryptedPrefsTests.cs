/*
 * Checks the encrypted preference wrapper: a string and an int written through it and saved come
 * back after an engine reset, and numbers never stored read as zero. The saved preferences file
 * must hold neither the plain key nor the plain value. A second test adds the example component
 * with four text fields, steps the engine once, and reads what it wrote into them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class EncryptedPrefsTests : GameTest
	{
		[Fact]
		public void ValuesSurviveAReloadFromTheFileWithKeysHashedAndValuesHidden()
		{
			UEncryptPrefs.SetString("PlayFab-email", "ann@mail.example");
			UEncryptPrefs.SetInt("Points", 10250);
			// Saving before the reset puts the values in the file, so the reads after the reset
			// must come back from disk rather than from memory.
			PlayerPrefs.Save();
			Engine.Reset();

			Assert.Equal("ann@mail.example", UEncryptPrefs.GetString("PlayFab-email"));
			Assert.Equal(10250, UEncryptPrefs.GetInt("Points"));
			// A number never stored reads as 0, as the engine's own preferences give it.
			Assert.Equal(0, UEncryptPrefs.GetInt("Feathers"));
			Assert.Equal(0f, UEncryptPrefs.GetFloat("Damage"));
			Assert.False(PlayerPrefs.HasKey("PlayFab-email"));
			string file = File.ReadAllText(Path.Combine(dataFolder, "prefs.json"));
			Assert.DoesNotContain("ann@mail.example", file);
			Assert.DoesNotContain("PlayFab-email", file);
		}

		[Fact]
		public void TheExampleComponentShowsItsFourValues()
		{
			var go = new GameObject("Example");
			var texts = new Text[4];
			for (int i = 0; i < 4; i++) texts[i] = new GameObject("Text" + i).AddComponent<Text>();
			var example = go.AddComponent<ExampleUEncryptPrefs>();
			example.NameText = texts[0];
			example.HitPointsText = texts[1];
			example.DamageText = texts[2];
			example.MagicText = texts[3];
			Engine.Step();

			Assert.Equal("Name: Meldiriel", texts[0].text);
			Assert.Equal("Hit Points: 150", texts[1].text);
			Assert.Equal("Damage: 10.05", texts[2].text);
			Assert.Equal("Magic: 25.25", texts[3].text);
		}
	}
}
