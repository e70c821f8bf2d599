/*
 * Checks the menu scene's scripts through the built scene. Each test starts with PlayerPrefs and
 * the interstitial counters cleared and a fresh menu built, because xUnit makes a new instance of
 * the class, and so runs the constructor, for every test. The engine host, the stored settings and
 * the ad counters are all static, so parallel runs are turned off for the whole assembly. A test
 * sets stored values before the first frame, or rebuilds the menu when the values must be read as
 * the scripts wake. It then steps at least one frame before it acts and asserts.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	readonly Scenes.Menu built;
	readonly MenuScene menu;

	public MenuTests()
	{
		// PlayerPrefs outlive scenes, so without this one test's stored values would leak into the
		// next.
		PlayerPrefs.DeleteAll();
		InterstitialAd.requests = InterstitialAd.shows = 0;
		built = Scenes.BuildMenu();
		menu = built.scene;
	}
	void Click(Toggle toggle) => toggle.isOn = !toggle.isOn;
	static bool Sound(MenuScene m) => m.myAudio.enabled && m.BtnClickSound.enabled;

	[Fact]
	public void FirstRunStoresAndShowsDefaultSpeedsAndAsksToBuy()
	{
		Host.Step(0.02f);
		// By the end of the first frame the default speeds are stored: 5 for run and 1.3 for
		// rotation.
		Assert.Equal((5f, 1.3f), (PlayerPrefs.GetFloat("run"), PlayerPrefs.GetFloat("rotation")));
		Assert.Equal(new[] { "5.0", "1.3" }, menu.speedText.Select(t => t.text));
		Assert.True(menu.buyPopup.activeSelf);
		Assert.True(menu.audioToggle.isOn && Sound(menu));
	}

	[Fact]
	public void StoredSoundOffIsShownWithoutTheToggleEventFlippingItBack()
	{
		PlayerPrefs.SetInt("sound", 1);
		var again = Scenes.BuildMenu().scene;
		Host.Step(0.02f);
		// A stored 1 means sound off, as the next test shows: one click from on stores 1.
		Assert.False(again.audioToggle.isOn || again.myAudio.enabled || again.BtnClickSound.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Click(again.audioToggle);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.True(Sound(again));
	}

	[Fact]
	public void EachToggleClickFlipsSoundSettingAndBothSources()
	{
		Host.Step(0.02f);
		Click(menu.audioToggle);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.False(menu.myAudio.enabled || menu.BtnClickSound.enabled);
		Click(menu.audioToggle);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.True(Sound(menu));
	}

	[Fact]
	public void SpeedsStepByOneDecimalAndStopAtZero()
	{
		Host.Step(0.02f);
		menu.IncreaseSpeed();
		menu.IncreaseRotation();
		Assert.Equal((5.1f, 1.4f), (PlayerPrefs.GetFloat("run"), PlayerPrefs.GetFloat("rotation")));
		Assert.Equal("5.1", menu.speedText[0].text);
		// Sixty steps of 0.1 from 5.1 would reach zero after 51, and twenty from 1.4 after 14, so
		// both readings are expected to stop at 0.0.
		for (int i = 0; i < 60; i++) menu.DecreseSpeed();
		for (int i = 0; i < 20; i++) menu.DecreseRotation();
		Assert.Equal(new[] { "0.0", "0.0" }, menu.speedText.Select(t => t.text));
		Assert.Equal(0f, PlayerPrefs.GetFloat("run"));
		Assert.False(menu.decressBtn[0].interactable || menu.decressBtn[1].interactable);
		menu.IncreaseSpeed();
		Assert.True(menu.decressBtn[0].interactable);
		Assert.Equal("0.1", menu.speedText[0].text);
	}

	[Fact]
	public void PlayOpensChooseScreenThenStartsTheLoaderWithTheChosenMonster()
	{
		Host.Step(0.02f);
		menu.SceneChanger();
		Assert.Single(menu.BtnClickSound.played);
		Assert.True(menu.chooseScreen.activeSelf);
		PlayerPrefs.SetInt("enemyIndex", 1);
		menu.OpenPlayScene();
		// The stored 1 is expected to be replaced by 0, the monster shown on the choose screen,
		// since no other was chosen.
		Assert.Equal(0, PlayerPrefs.GetInt("enemyIndex"));
		Assert.True(menu.sceneLoader.activeSelf);
	}

	[Fact]
	public void TheLockedMonsterOpensTheBuyPopupAndCyclingWaitsForIt()
	{
		Host.Step(0.02f);
		menu.closePopup(menu.buyPopup);
		// Christy is not owned once the prefs are cleared. Choosing it is expected to open the buy
		// popup, and monster 0 stays shown through Next and Prev.
		menu.setCharacter(1);
		menu.NextBtn();
		menu.PrevBtn();
		Assert.True(menu.buyPopup.activeSelf);
		Assert.True(menu.enemyies[0].activeSelf && !menu.enemyies[1].activeSelf);
		Assert.Equal("Patient 404", menu.enemyNameText.text);
	}

	[Fact]
	public void ChoosingAndCyclingOwnedMonsters()
	{
		PlayerPrefs.SetInt("christy", 1);
		Host.Step(0.02f);
		Assert.False(menu.buyPopup.activeSelf);
		menu.setCharacter(1);
		Assert.True(menu.enemyies[1].activeSelf && !menu.enemyies[0].activeSelf);
		Assert.True(menu.enemyiesCard[1].GetComponent<Image>().enabled && !menu.enemyiesCard[0].GetComponent<Image>().enabled);
		Assert.False(menu.enemyiesCard[1].transform.parent.gameObject.GetComponent<Button>().enabled);
		Assert.Equal("Christy: Undead Cheerleader Captain", menu.enemyNameText.text);
		menu.NextBtn();
		Assert.True(menu.enemyies[0].activeSelf && menu.enemyiesCard[0].GetComponent<Image>().enabled);
		Assert.Equal("Patient 404", menu.enemyNameText.text);
		menu.PrevBtn();
		Assert.True(menu.enemyies[1].activeSelf && !menu.enemyies[0].activeSelf);
	}

	[Fact]
	public void StoreViewShowsTheCameraOrTheDummy()
	{
		Host.Step(0.02f);
		menu.onSelectCharacter(0);
		// The chosen store tab is expected at full alpha and the other at 0.1.
		Assert.Equal(new[] { 1f, 0.1f }, menu.storeBtns.Select(i => i.color.a));
		Assert.True(menu.storeCam.activeSelf && !built.mainCam.activeSelf && !menu.storeDummy.activeSelf);
		Assert.Equal("Christy", menu.enemyNameTexts[0].text);
		menu.onSelectCharacter(1);
		Assert.Equal(new[] { 0.1f, 1f }, menu.storeBtns.Select(i => i.color.a));
		Assert.True(menu.storeDummy.activeSelf && built.mainCam.activeSelf && !menu.storeCam.activeSelf && !menu.moreInfoBtn.activeSelf);
		Assert.Equal(("\nNo User", ""), (menu.enemyNameTexts[0].text, menu.enemyNameTexts[1].text));
	}

	[Fact]
	public void PopupsAskForAnAdThenOpenAndClose()
	{
		// After five seconds the menu's own interstitial has shown once, so opening a popup shows
		// the second.
		Host.Run(5);
		menu.openPopup(menu.buyPopup);
		Assert.Equal(2, InterstitialAd.shows);
		menu.closePopup(menu.buyPopup);
		Assert.False(menu.buyPopup.activeSelf);
		built.achievements.openAchievementPopup(built.achievementPopup);
		Assert.True(built.achievementPopup.activeSelf);
		built.achievements.closeAchievementPopup(built.achievementPopup);
		Assert.False(built.achievementPopup.activeSelf);
	}

	[Fact]
	public void TheMenuShowsTheRequestedInterstitialFourSecondsLater()
	{
		// 195 frames reach 3.9 s, before the four-second delay; 10 more reach 4.1 s, after it.
		Host.Run(3.9f);
		Assert.Equal((1, 0), (InterstitialAd.requests, InterstitialAd.shows));
		Host.Run(0.2f);
		Assert.Equal(1, InterstitialAd.shows);
	}

	[Fact]
	public void WithAdsRemovedTheMenuHidesTheButtonAndRequestsNone()
	{
		PlayerPrefs.SetInt("ad", 1);
		var again = Scenes.BuildMenu().scene;
		Host.Run(5);
		again.openPopup(again.buyPopup);
		Assert.False(again.adMobObject.removeAdBtn.activeSelf);
		Assert.Equal((0, 0), (InterstitialAd.requests, InterstitialAd.shows));
		Assert.True(again.buyPopup.activeSelf);
	}

	[Fact]
	public void StoreEntriesShowOwnershipAndSelection()
	{
		PlayerPrefs.SetInt("christy", 1);
		PlayerPrefs.SetInt("enemyIndex", 1);
		Host.Step(0.02f);
		menu.setCharacter(1);
		Host.Step(0.02f);
		// Each entry's buttons come back in creation order, Select at 0 and Buy at 1.
		Button[] free = menu.enemyies[0].GetComponentsInChildren<Button>(), christy = menu.enemyies[1].GetComponentsInChildren<Button>();
		// The free monster patient is expected to be marked owned without a purchase. Neither
		// owned entry should show its buy button.
		Assert.Equal(1, PlayerPrefs.GetInt("patient"));
		Assert.False(free[1].gameObject.activeSelf || christy[1].gameObject.activeSelf);
		Assert.Equal(("Selected", Color.green), (christy[0].gameObject.GetComponentInChildren<Text>().text, christy[0].image.color));
		Assert.Equal("Select", free[0].gameObject.GetComponentInChildren<Text>().text);
		// Pressing select on the entry already selected keeps it selected and turns the other
		// entry's button blue.
		menu.enemyies[1].GetComponent<enemyBuyInfo>().OnSelectPressed();
		Assert.Equal(("Selected", Color.green), (christy[0].gameObject.GetComponentInChildren<Text>().text, christy[0].image.color));
		Assert.Equal(("Select", Color.blue), (free[0].gameObject.GetComponentInChildren<Text>().text, free[0].image.color));
	}

	[Fact]
	public void TheAchievementsScreenUnlocksTheFirstStoredCount()
	{
		PlayerPrefs.SetInt("achIndex", 2);
		Host.Step(0.02f);
		menu.openPopup(built.achievements.gameObject);
		var buttons = built.achievements.achievementsImages;
		// An achIndex of 2 unlocks the first two buttons, while the third keeps its grey label and
		// stays not interactable.
		Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.interactable));
		Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.gameObject.GetComponentInChildren<Text>().color == Color.white));
	}
}
