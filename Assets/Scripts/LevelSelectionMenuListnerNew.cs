using UnityEngine;

/*******************************************************************
 * Menu handler for Level selection menu.
 * This will hold the actions to the button and it's triger.
 * *****************************************************************/

public class LevelSelectionMenuListnerNew : MonoBehaviour {
		// Use this for initialization
		void Start () {
		}

		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// The button's object name must be its level number. Otherwise int.Parse throws.
		/// </summary>
		void OnClick (){ 
				if(gameObject.CompareTag("btnLevel")) {
						int levelChoosed = int.Parse(gameObject.name);
						// A level can be chosen only if it is within the unlocked count for the
						// current episode.
						if(levelChoosed <= UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1]) {
								UserPrefs.currentLevel = int.Parse(gameObject.name);
								UserPrefs.currentEpisode =  UserPrefs.currentLevel <= 24 ? 1 : 2;
								// This wraps to 1..24: 24 stays 24 and 25 becomes 1.
								UserPrefs.currentLevel = UserPrefs.currentLevel % 24;
								UserPrefs.currentLevel = UserPrefs.currentLevel == 0 ? 24 : UserPrefs.currentLevel;
								SingeltonBase<GAManager>.Instance.LogDesignEvent("LevelSelectionMenu::Level" + UserPrefs.currentLevel + "::Selected");
								SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
						} else {

						}
				}
		}
}
