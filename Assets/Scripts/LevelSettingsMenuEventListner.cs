/*
 * Drives the level settings screen. It shows the coin total every frame, toggles sound and saves
 * that choice, and lets the player pick one of three steering modes stored in
 * UserPrefs.accelerometerFactor (0 wheel, 1 tilt, 2 touch buttons), which the HUD reads when a
 * level starts. Each mode picker writes the value and then redraws all three icons through
 * InitializeControls, so exactly one icon shows its selected sprite.
 */
using UnityEngine;

public class LevelSettingsMenuEventListner : MonoBehaviour {

		public UILabel coinsLabel;

		public GameObject soundBtn;


		public GameObject touchControl;
		public GameObject steerControl;
		public GameObject tiltControl;

		void Start () {
				SetSoundButtonState();
				InitializeControls();
		}

		void OnDestroy() {
				if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()== GameManager.GameState.MAINMENU) {

				}
		}

		// Update is called once per frame
		void Update () {
			coinsLabel.text = UserPrefs.totalCoins.ToString();		
		}

		public void ShowShopMenu() {
				SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu::Shop");
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}

		public void HideMenu() {
			// Destroys the whole root hierarchy of this menu before unloading unused assets, so
			// its textures can be freed, then returns to the main menu state.
			Destroy(gameObject.transform.root.gameObject);
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND , GameManager.GameState.MAINMENU);
		}

		public void ChangeControlToSteer() {
				UserPrefs.accelerometerFactor = 0;
				InitializeControls();
		}

		public void ChangeControlToTilt() {
				UserPrefs.accelerometerFactor = 1;
				InitializeControls();
		}

		public void ChangeControlToTouch() {
				UserPrefs.accelerometerFactor = 2;
				InitializeControls();
		}

		/// <summary>
		/// Flips UserPrefs.isSound, tells GameManager to mute or unmute, swaps the icon, and
		/// persists the choice with UserPrefs.Save.
		/// </summary>
		public void ToggleSound() {
				if(UserPrefs.isSound) {
						SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND );
						soundBtn.GetComponent<UIPlaySound>().enabled = true;
						UserPrefs.isSound = false;
						soundBtn.GetComponentInChildren<UISprite>().spriteName = "sound-off";
				}
				else {
						SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND );
						UserPrefs.isSound = true;
						soundBtn.GetComponent<UIPlaySound>().enabled = false;
						soundBtn.GetComponentInChildren<UISprite>().spriteName = "sound-on";
				}
				UserPrefs.Save();
				
		}

		/// <summary>
		/// Only reflects the stored setting when the screen opens; it does not change or save
		/// anything.
		/// </summary>
		void SetSoundButtonState () {
				if(UserPrefs.isSound) {
					soundBtn.GetComponentInChildren<UISprite>().spriteName = "sound-on";
				}
				else {
					soundBtn.GetComponentInChildren<UISprite>().spriteName = "sound-off";
				}
		}

		/// <summary>
		/// A value other than 0, 1 or 2 leaves all three icons unchanged.
		/// </summary>
		public void InitializeControls() {
				if(UserPrefs.accelerometerFactor == 0) {
						steerControl.GetComponentInChildren<UISprite>().spriteName = "steering-select";
						tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt";
						touchControl.GetComponentInChildren<UISprite>().spriteName = "touch";		
				}else if (UserPrefs.accelerometerFactor == 1) {
						tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt-select";
						touchControl.GetComponentInChildren<UISprite>().spriteName = "touch";
						steerControl.GetComponentInChildren<UISprite>().spriteName = "steering";
				} else if (UserPrefs.accelerometerFactor == 2) {
						touchControl.GetComponentInChildren<UISprite>().spriteName = "touch-select";
						steerControl.GetComponentInChildren<UISprite>().spriteName = "steering";
						tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt";
				}
		}

}
