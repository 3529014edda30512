/*
 * Checks menu, HUD and scene-decoration scripts one behavior per test. Each test resets the shared
 * static scene, seeds UserPrefs, PlayerPrefs or Resources, adds components with their fields
 * assigned, then steps frames so the scripts read those fields before the asserts. Message-driven
 * handlers are called with SendMessage, and console output is captured with Setup.Output to check
 * calls such as URL opening.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests
{
	[Fact]
	public void PromotionClickOpensTheStoredUrl()
	{
		Engine.Reset();
		PlayerPrefs.SetString("promotion0_click_url", "https://promo.test/a");
		GameObject prom1 = LevelScene.Add("Prom1"), prom2 = LevelScene.Add("Prom2");
		prom1.AddComponent<CrossPromotionListener>();
		prom2.AddComponent<CrossPromotionListener>();
		Engine.Frame();
		// Setup.Output captures what a click writes to the console; only the first listener prints
		// an OpenURL line with the stored address, and the second prints nothing.
		Assert.Contains("OpenURL: https://promo.test/a", Setup.Output(() => prom1.SendMessage("OnClick")));
		Assert.Equal("", Setup.Output(() => prom2.SendMessage("OnClick")));
	}

	[Fact]
	public void CrowdMembersWearTheirOwnRandomTextureAndAnimateLater()
	{
		Engine.Reset();
		Texture[] textures = { new Texture2D(1, 1), new Texture2D(2, 2) };
		CrowdHandler[] crowd = new CrowdHandler[2];
		for (int i = 0; i < 2; i++) {
			crowd[i] = LevelScene.Add<CrowdHandler>("Fan" + i);
			crowd[i].textures = textures;
			crowd[i].animator = crowd[i].gameObject.AddComponent<Animation>();
			LevelScene.Add<SkinnedMeshRenderer>("Mesh", crowd[i].transform);
		}
		Engine.Frame();
		// Each fan's renderer gets its own material instance, and each instance shows one of the
		// shared textures.
		Material[] materials = crowd.Select(c => c.GetComponentInChildren<SkinnedMeshRenderer>().materials[0]).ToArray();
		Assert.NotSame(materials[0], materials[1]);
		Assert.All(materials, m => Assert.Contains(m.mainTexture, textures));
		// Animation is checked only later; by 5.2 s every fan is playing.
		Engine.Run(5.2f);
		Assert.All(crowd, c => Assert.True(c.animator.isPlaying));
	}

	[Fact]
	public void DestroyTimerRemovesItsObjectAfterItsTime()
	{
		Engine.Reset();
		DestroyTimer timer = LevelScene.Add<DestroyTimer>("Smoke");
		timer.timer = 1f;
		Engine.Run(0.9f);
		// A destroyed Unity object converts to false, so these asserts check whether the object
		// still exists: it is there at 0.9 s and gone by 1.1 s.
		Assert.True(timer);
		Engine.Run(0.2f);
		Assert.False(timer);
	}

	[Fact]
	public void DirectionArrowsScrollEachFrame()
	{
		Engine.Reset();
		DirectionArrows arrows = LevelScene.Add<DirectionArrows>("Arrows");
		arrows.gameObject.AddComponent<MeshRenderer>();
		Engine.Run(0.5f);
		// The expected offset counts 0.01 per frame over the 30 frames run in 0.5 s.
		Assert.Equal(30 * 0.01f, arrows.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void ArrowHidesSixSecondsAfterEachEnable()
	{
		Engine.Reset();
		DisableArow arrow = LevelScene.Add<DisableArow>("Arrow"), kept = LevelScene.Add<DisableArow>("Kept");
		arrow.autoDisable = true;
		// With autoDisable set, the arrow deactivates its object 6 s after it starts.
		Engine.Run(6.1f);
		Assert.False(arrow.gameObject.activeSelf);
		// Re-enabling restarts the 6 s count, so the arrow is still active at 5.9 s and hidden by
		// 6.1 s; Kept, without autoDisable, is never hidden.
		arrow.gameObject.SetActive(true);
		Engine.Run(5.9f);
		Assert.True(arrow.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.False(arrow.gameObject.activeSelf);
		Assert.True(kept.gameObject.activeSelf);
	}

	[Fact]
	public void JoystickHintShowsOnlyOnTheFirstLevelUntilHeld()
	{
		Engine.Reset();
		UserPrefs.currentEpisode = UserPrefs.currentLevel = 1;
		DummyJoystick hint = LevelScene.Add<DummyJoystick>("Hint");
		Engine.Frame();
		// Holding the mouse leaves the hint visible for that frame and hides it on the next.
		Input.SetMouseButton(true);
		Engine.Frame();
		Assert.True(hint.gameObject.activeSelf);
		Engine.Frame();
		Assert.False(hint.gameObject.activeSelf);
		// On level 2, the hint object is removed during its first frame.
		UserPrefs.currentLevel = 2;
		LevelScene.Add<DummyJoystick>("Hint2");
		Engine.Frame();
		Assert.Null(GameObject.Find("Hint2"));
	}

	[Fact]
	public void HelpCameraShowsAndHidesItsChild()
	{
		Engine.Reset();
		EnableHelpCamera help = LevelScene.Add<EnableHelpCamera>("Help");
		help.child = LevelScene.Add("HelpCamera", help.transform);
		Engine.Frame();
		help.ShowChild(false);
		Assert.False(help.child.activeSelf);
		help.ShowChild(true);
		Assert.True(help.child.activeSelf);
	}

	[Fact]
	public void ExactlyOneRandomCarPositionIsUsed()
	{
		Engine.Reset();
		SetRandomCarPosition spots = LevelScene.Add<SetRandomCarPosition>("Spots");
		spots.carPositions = new GameObject[3];
		// All three spots start inactive, and the script activates exactly one.
		for (int i = 0; i < 3; i++) (spots.carPositions[i] = LevelScene.Add("Spot" + i)).SetActive(false);
		Engine.Frame();
		Assert.Single(spots.carPositions, p => p.activeSelf);
	}

	[Fact]
	public void ErrorMessageOpensTheMenuOfItsMarker()
	{
		// Each marker tag runs in a fresh scene, because the scene is shared and the marker is
		// destroyed during the test.
		foreach (string marker in new[] { "LevelOutOfFuel", "LevelSkip" }) {
			Engine.Reset();
			// The out-of-fuel marker opens the menu stored under LevelOutOfTime, while LevelSkip
			// opens the skip menu.
			Resources.Add("MenusNew/SubMenusNew/LevelOutOfTime", Engine.Prefab("OutOfTimeMenu"));
			Resources.Add("MenusNew/SubMenusNew/LevelSkip", Engine.Prefab("SkipMenu"));
			LevelScene.Add("Marker", null, marker);
			ErrorMsgController error = LevelScene.Add<ErrorMsgController>("Error");
			error.msg = "Out of fuel";
			error.label = LevelScene.Add<UILabel>("Label");
			Engine.Frame();
			Assert.Equal("Out of fuel", error.label.text);
			// The first frame copies msg to the label and removes the tagged marker object.
			Assert.Null(GameObject.FindGameObjectWithTag(marker));
			// Pressing OK destroys the controller, and the marker's menu is instantiated by the
			// next frame.
			error.OkPressed();
			Engine.Frame();
			Assert.False(error);
			Assert.NotNull(GameObject.Find(marker == "LevelSkip" ? "SkipMenu" : "OutOfTimeMenu"));
		}
	}

	[Fact]
	public void ControlManagerShowsTheChosenControlsAndSound()
	{
		Engine.Reset();
		// A factor of 2 selects button controls, so steering is hidden and both buttons are shown;
		// the same frame also turns on canRace and sound and re-enables audio.
		UserPrefs.accelerometerFactor = 2;
		UserPrefs.isSound = false;
		UserPrefs.isAudioDisabled = true;
		IRDSStatistics.canRace = false;
		GameControlManager controls = LevelScene.Add<GameControlManager>("Controls");
		controls.steering = LevelScene.Add("Steering");
		controls.buttons = new[] { LevelScene.Add("Left"), LevelScene.Add("Right") };
		Engine.Frame();
		Assert.True(IRDSStatistics.canRace && UserPrefs.isSound);
		Assert.False(UserPrefs.isAudioDisabled || controls.steering.activeSelf);
		Assert.All(controls.buttons, b => Assert.True(b.activeSelf));
	}

	[Fact]
	public void LevelButtonChoosesOnlyUnlockedLevels()
	{
		Engine.Reset();
		UserPrefs.currentEpisode = 1;
		// Episode 1 has 5 levels unlocked, and each button is named with its level number.
		UserPrefs.unlockLevelsArrays[0] = 5;
		MenuManager menus = LevelScene.Add<MenuManager>("Menus");
		menus.menus = new[] { LevelScene.Add("LevelSelection"), LevelScene.Add("Garage") };
		menus.menus[1].SetActive(false);
		GameObject locked = LevelScene.Add("7", null, "btnLevel"), open = LevelScene.Add("3", null, "btnLevel");
		locked.AddComponent<LevelSelectionMenuListnerNew>();
		open.AddComponent<LevelSelectionMenuListnerNew>();
		Engine.Frame();
		UserPrefs.currentLevel = 1;
		// Level 7 is locked, so the click changes nothing; level 3 then sets the current level and
		// swaps the level menu for the garage.
		locked.SendMessage("OnClick");
		Assert.Equal(1, UserPrefs.currentLevel);
		Assert.True(menus.menus[0].activeSelf);
		open.SendMessage("OnClick");
		Assert.Equal(3, UserPrefs.currentLevel);
		Assert.False(menus.menus[0].activeSelf);
		Assert.True(menus.menus[1].activeSelf);
	}

	[Fact]
	public void SettingsMenuShowsCoinsControlsAndSavesSound()
	{
		Engine.Reset();
		UserPrefs.totalCoins = 450;
		UserPrefs.isSound = true;
		// Factor 1 marks the tilt button as selected; touch is factor 2, as the saved pref shows
		// after ChangeControlToTouch.
		UserPrefs.accelerometerFactor = 1;
		GameManager game = LevelScene.Add<GameManager>("GameManager");
		SoundManager sound = LevelScene.Add<SoundManager>("SoundManager");
		GameObject root = LevelScene.Add("SettingsMenu");
		LevelSettingsMenuEventListner menu = LevelScene.Add<LevelSettingsMenuEventListner>("Panel", root.transform);
		menu.coinsLabel = LevelScene.Add<UILabel>("Coins", root.transform);
		UISprite[] sprites = new UISprite[4];
		GameObject[] buttons = new GameObject[4];
		for (int i = 0; i < 4; i++) sprites[i] = LevelScene.Add<UISprite>("Sprite", (buttons[i] = LevelScene.Add("Button" + i, root.transform)).transform);
		buttons[0].AddComponent<UIPlaySound>();
		menu.soundBtn = buttons[0];
		menu.steerControl = buttons[1];
		menu.tiltControl = buttons[2];
		menu.touchControl = buttons[3];
		Engine.Frame();
		Assert.Equal("450", menu.coinsLabel.text);
		Assert.Equal(new[] { "sound-on", "steering", "tilt-select", "touch" }, sprites.Select(s => s.spriteName));
		menu.gameObject.SendMessage("ChangeControlToTouch");
		Assert.Equal(new[] { "steering", "tilt", "touch-select" }, sprites.Skip(1).Select(s => s.spriteName));
		// Toggling sound mutes the SoundManager's AudioSource, leaves UIPlaySound enabled, and
		// saves both isSound and the control factor.
		menu.gameObject.SendMessage("ToggleSound");
		Assert.Equal("sound-off", sprites[0].spriteName);
		Assert.True(sound.GetComponent<AudioSource>().mute && buttons[0].GetComponent<UIPlaySound>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("isSound", 1));
		Assert.Equal(2, PlayerPrefs.GetInt("accelerometerFactor"));
		menu.gameObject.SendMessage("ToggleSound");
		Assert.False(sound.GetComponent<AudioSource>().mute);
		Assert.Equal(1, PlayerPrefs.GetInt("isSound"));
		// Opening the shop sets the STORE state; HideMenu destroys the root by the next frame and
		// returns the state to MAINMENU.
		menu.gameObject.SendMessage("ShowShopMenu");
		Assert.Equal(GameManager.GameState.STORE, game.GetCurrentGameState());
		menu.gameObject.SendMessage("HideMenu");
		Engine.Frame();
		Assert.False(root);
		Assert.Equal(GameManager.GameState.MAINMENU, game.GetCurrentGameState());
	}
}
