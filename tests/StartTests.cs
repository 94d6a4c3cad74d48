/*
 * Drives the main menu, settings, hands card and hand evaluation scenes end to end: each test
 * starts a scene through host, feeds text commands to Run, then checks screen text from
 * CommandInterpreter.Show, audio state, opened URLs or component fields. Every test ends by
 * asserting that Engine.Errors is empty. The settings test calls Engine.Reset and starts the scene
 * again, which checks that the toggles outlive a restart.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start, the settings, the hands card and the hand evaluation test scene.
	/// </summary>
	public class StartTests : GameTest
	{
		[Fact]
		public void TheIntroEndsOnTheMainMenuForAGuest()
		{
			host.Start(MainMenuScene.Name);
			Run("wait 5");

			string screen = CommandInterpreter.Show();
			Assert.Contains("panelMainMenu/usernameText: Guest Player", screen);
			Assert.Contains("panelMainMenu/VersionNumber: v1.0.0", screen);
			// With no settings changed, the main menu loop is expected to start playing on its
			// own.
			Assert.Equal("MainMenuLoop-1", AudioController.CurrentMusic);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MusicAndSoundTogglesAreKeptAndAppliedAndTheLinksOpen()
		{
			host.Start(MainMenuScene.Name);
			// Only the FAQ link is called while the network is on. The website link is called
			// after "net off".
			Run("wait 5", "call UIPanelMainMenu.ShowSettingsPanel", "wait 1",
				"call musicToggleButton/UIToggleNavButton.OnToggleClick", "wait 1",
				"call sfxToggleButton/UIToggleNavButton.OnToggleClick", "wait 1",
				"call UIPanelSettings.GoToFAQ", "net off", "call UIPanelSettings.GoToBBWebsite", "quit");
			// One click on each toggle takes its category volume from on to 0.
			Assert.Equal(0, AudioController.GetCategoryVolume("Music"));
			Assert.Equal(0, AudioController.GetCategoryVolume("SFX"));
			// The music toggle's slider moved from the On side to the Off side.
			var music = UIManagerMain.Instance.panelSettings.musicToggleButton.GetComponent<UIToggleNavButton>();
			Assert.Equal(music.m_ToggleSliderPositions.x, music.transform.Find("Button-Toggle").Find("ToggleSlider").localPosition.x);
			// Only the FAQ address is recorded, so the website link opened with the network off
			// adds nothing to OpenedUrls.
			Assert.Equal(new[] { "http://www.gamesite.example#faq" }, Application.OpenedUrls);
			host.Quit();

			// After the reset and restart, music volume is still 0 and no track starts. Clicking
			// the toggle again sets the volume back to 1 and starts the menu loop.
			Engine.Reset();
			host.Start(MainMenuScene.Name);
			Run("wait 5");
			Assert.Equal(0, AudioController.GetCategoryVolume("Music"));
			Assert.Null(AudioController.CurrentMusic);
			Run("call UIPanelMainMenu.ShowSettingsPanel", "wait 1", "call musicToggleButton/UIToggleNavButton.OnToggleClick", "wait 1");
			Assert.Equal(1, AudioController.GetCategoryVolume("Music"));
			Assert.Equal("MainMenuLoop-1", AudioController.CurrentMusic);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AHandPickedOnTheHandsCardBecomesTheTargetOnTheGameScreen()
		{
			host.Start(MainMenuScene.Name);
			Run("wait 5", "call UIPanelMainMenu.InitSinglePlayerGame", "wait 60", "call QuickHand.OnButton", "wait 1", "call UIPanelHands.OnCloseButton", "wait 2");
			// The card opened again while it closes stays open.
			var hands = UIManagerMain.Instance.panelHands;
			Run("call UIPanelGameplay.OnHandsBtnClick", "wait 1", "call UIPanelHands.OnCloseButton", "call UIPanelGameplay.OnHandsBtnClick", "wait 1");
			// Both the active flag and full alpha are checked, because a close that kept running
			// would leave the panel faded.
			Assert.True(hands.gameObject.activeSelf && hands.GetComponent<CanvasGroup>().alpha == 1);
			Run("call UIPanelHands.OnCloseButton", "wait 1");

			string screen = CommandInterpreter.Show();
			Assert.Contains("panelGameplay/quickHandNameDescription: 1. The Queen's Choice", screen);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheTestSceneListsTheHandsClickedTilesMakeAndTheClosestHand()
		{
			host.Start(HandEvaluationTestScene.Name);
			string[] pandaLove = { "Bam-1-0", "Bam-2-4", "Bam-3-8", "Bam-3-9", "Bam-4-12", "Bam-5-16", "Bam-5-17", "Bam-6-20",
				"Bam-7-24", "Bam-7-25", "Bam-8-28", "Bam-9-32", "Dragon-1-128", "Dragon-1-129" };
			// After the fourteen tiles, Dragon-1-129 is clicked a second time before submitting.
			// The assertions below hold for that exact sequence.
			Run(pandaLove.Select(tile => "click " + tile).Append("click Dragon-1-129").Append("call HandEvaluationTest.SubmitTiles").ToArray());

			var test = Find<HandEvaluationTest>();
			Assert.Equal("Possible hands: Panda Love, ", test.handsMadeText.text);
			// The generated line indexes the hands list at 30, while the closest-hand report below
			// numbers Panda Love as 31.
			Assert.StartsWith("HandManager.Instance.hands [30].exampleHands.Add(new SimpleTile[] { new SimpleTile(Suit.Bam, 1), ", test.exampleHandsText);
			Assert.EndsWith("new SimpleTile(Suit.Dragon, 1, false)});", test.exampleHandsText);

			string printed = Printed("click Dragon-1-129", "click Dot-1-72", "call HandEvaluationTest.FindClosest");
			Assert.Contains("Closest hand: #31 Panda Love, 1 tiles to get", printed);
			Assert.Empty(Engine.Errors);
		}
	}
}
