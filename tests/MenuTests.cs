/*
 * Drives the main menu scene through its public button handlers and checks the results in saved
 * PlayerPrefs, panel visibility, sprites and loaded scenes. Each test gets a fresh menu from the
 * inherited Menu helper, which loads the scene and runs one frame so that its start-up code has
 * executed. The Play constructor empties the save first, so a test starts with no progress unless
 * it writes some.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstStartWritesProgressAndASavedOneIsShown()
	{
		var menu = Menu();
		// An empty save is filled with level 0, zero coins and the first train owned.
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("train0") });
		Assert.Equal("on", PlayerPrefs.GetString("sound"));
		Assert.All(menu.lockpanels, l => Assert.True(l.activeSelf));
		Assert.Same(menu.soundOnimage, menu.soundbtn.GetComponent<Image>().sprite);
		Assert.True(menu.menuMusic.activeSelf);

		PlayerPrefs.SetInt("level", 2);
		PlayerPrefs.SetInt("coins", 250);
		PlayerPrefs.SetString("sound", "off");
		// Reloading the menu makes it read the values just written instead of the defaults, so the
		// second half checks what a saved game shows.
		menu = Menu();
		// With saved level 2, the first two lock panels hide and only the third stays visible.
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(menu.lockpanels, l => l.activeSelf));
		Assert.Same(menu.soundOffimage, menu.soundbtn.GetComponent<Image>().sprite);
		Assert.False(menu.menuMusic.activeSelf);
		Assert.Equal("250", menu.coinstext.text);
	}

	[Fact]
	public void PlaySelectLevelAndBackMoveBetweenPanels()
	{
		var menu = Menu();
		// Calling back while already on the main menu leaves the main menu showing.
		menu.back();
		Assert.True(menu.mainmenu.activeSelf);
		menu.Play();
		Assert.Equal(new[] { false, true }, new[] { menu.mainmenu.activeSelf, menu.trainselection.activeSelf });
		menu.back();
		Assert.Equal(new[] { true, false }, new[] { menu.mainmenu.activeSelf, menu.trainselection.activeSelf });
		menu.Play();
		menu.selectLevel();
		Assert.Equal(new[] { false, true }, new[] { menu.trainselection.activeSelf, menu.levelpanel.activeSelf });
		// Back from the level panel returns straight to the main menu, not to the train selection.
		menu.back();
		Assert.Equal(new[] { true, false }, new[] { menu.mainmenu.activeSelf, menu.levelpanel.activeSelf });
	}

	[Fact]
	public void SoundSwitchFlipsTheSettingAndKeepsALevelSilent()
	{
		var menu = Menu();
		menu.sound();
		Assert.Equal("off", PlayerPrefs.GetString("sound"));
		Assert.Same(menu.soundOffimage, menu.soundbtn.GetComponent<Image>().sprite);
		Assert.False(menu.menuMusic.activeSelf);
		menu.sound();
		Assert.Equal("on", PlayerPrefs.GetString("sound"));
		Assert.Same(menu.soundOnimage, menu.soundbtn.GetComponent<Image>().sprite);
		Assert.True(menu.menuMusic.activeSelf);

		// This third switch leaves the setting at off, which Level then writes to the save before
		// it loads level 1.
		menu.sound();
		var controller = Level(0, PlayerPrefs.GetString("sound"));
		var sounds = Find<soundmanager1>();
		sounds.hornActive();
		controller.slider.value = 1;
		Run(1);
		controller.brakesYes();
		Run(Frame);
		// Horn, engine and brake sounds were all triggered, yet none of their objects turned on.
		Assert.All(new[] { sounds.hornsound, sounds.trainsound1, sounds.brakesound }, s => Assert.False(s.activeSelf));
	}

	[Fact]
	public void TrainPreviewStepsThroughFourTrainsWithTheirCostAndLock()
	{
		var menu = Menu();
		menu.Play();
		Run(Frame);
		var selection = Find<trainselection>();
		var costpanel = menu.costtext.transform.parent.gameObject;
		Assert.Equal(new[] { true, false, false, false }, new[] { selection.levelbtn.activeSelf, selection.lockimage.activeSelf, selection.buybtn.activeSelf, costpanel.activeSelf });

		selection.nexttrain();
		// The distance is taken before any time runs, so the later smaller distance shows the
		// camera moving toward the second train's position over time.
		float before = Vector3.Distance(selection.cam.transform.position, selection.campos[1].transform.position);
		Run(.5f);
		Assert.Equal("300", menu.costtext.text);
		Assert.Equal(new[] { false, true, true, true }, new[] { selection.levelbtn.activeSelf, selection.lockimage.activeSelf, selection.buybtn.activeSelf, costpanel.activeSelf });
		Assert.True(Vector3.Distance(selection.cam.transform.position, selection.campos[1].transform.position) < before);

		selection.nexttrain();
		Run(Frame);
		Assert.Equal("500", menu.costtext.text);
		selection.nexttrain();
		selection.nexttrain();
		Run(Frame);
		// The selected train index is static, so it outlives the menu object and is what Level
		// sets directly.
		Assert.Equal(3, trainselection.i);
		Assert.Equal("700", menu.costtext.text);
		// Four steps back from index 3 return to the first train, which has a cost of 0.
		for (int i = 0; i < 4; i++)
			selection.prevtrain();
		Run(Frame);
		Assert.Equal(0, trainselection.i);
		Assert.Equal("0", menu.costtext.text);
	}

	[Fact]
	public void BuyingTakesTheCostOnlyWhenTheCoinsCoverIt()
	{
		var menu = Menu();
		PlayerPrefs.SetInt("coins", 400);
		menu.Play();
		Run(Frame);
		var selection = Find<trainselection>();
		selection.nexttrain();
		selection.buyTrain();
		Run(Frame);
		// 400 coins minus the second train's 300 leaves 100, and that train is marked as owned.
		Assert.Equal(new[] { 100, 1 }, new[] { PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("train1") });
		Assert.True(selection.levelbtn.activeSelf);

		selection.nexttrain();
		selection.buyTrain();
		Run(Frame);
		// The third train costs 500, more than the 100 left, so neither the coins nor its flag
		// change and the buy button stays.
		Assert.Equal(new[] { 100, 0 }, new[] { PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("train2") });
		Assert.True(selection.buybtn.activeSelf);
	}

	[Fact]
	public void LoadLevelShowsTheLoadingPanelAndLoadsTheLevelScene()
	{
		var menu = Menu();
		menu.loadlevel(2);
		Assert.Equal(2, LevelManager.currlevel);
		Assert.True(menu.loadingpanel.activeSelf);
		// Right after the call the menu scene is still active; the level scene replaces it only
		// after a frame.
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		menu.loadingSlider.value = .5f;
		Run(Frame);
		Assert.Equal(0, menu.loadingSlider.value);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Find<LevelManager>());
	}

	[Fact]
	public void MoreRateUsAndExitOnlySayWhatTheyWouldDo()
	{
		var menu = Menu();
		var output = new StringWriter();
		var console = Console.Out;
		// Console output is captured because these handlers only print; it is restored before the
		// asserts run.
		Console.SetOut(output);
		menu.More();
		menu.RateUs();
		menu.exit();
		Console.SetOut(console);
		Assert.Contains("would open https://play.google.com/store/apps/developer?id=", output.ToString());
		Assert.Contains("would open https://play.google.com/store/apps/details?id=", output.ToString());
		Assert.Contains("would quit", output.ToString());
	}
}
