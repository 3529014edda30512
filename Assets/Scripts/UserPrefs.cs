using UnityEngine;

/// <summary>
/// The player's progress and settings. Save() writes them to PlayerPrefs; they are read back when
/// UserPrefs is first used.
/// </summary>
public static class UserPrefs {

	public static int currentEpisode = 1;
	public static int currentLevel = 1;
	// Highest unlocked level of each of the 2 episodes of 24 levels.
	public static int[] unlockLevelsArrays = { 1, 1 };
	public static bool[] episodeUnlockArray = { true, false };
	public static bool isNewEpisodeUnlocked;
	public static int unlockedEpisodeNumber;

	// 0 steering wheel, 1 tilt, 2 buttons.
	public static int accelerometerFactor;
	public static bool isSound = true;
	public static bool isAudioDisabled;
	public static int totalCoins;

	public static int LEVELCOMPLETE_TIMEBONUS;
	public static int LEVELCOMPLETE_TotalCoins;

	public static bool isCheckpointCollected;
	public static Vector3 respawnPosition;
	public static Quaternion respawnRotation;

	static UserPrefs() {
		for (int i = 0; i < unlockLevelsArrays.Length; i++) {
			unlockLevelsArrays[i] = PlayerPrefs.GetInt("unlockLevels" + i, unlockLevelsArrays[i]);
			episodeUnlockArray[i] = PlayerPrefs.GetInt("episodeUnlock" + i, episodeUnlockArray[i] ? 1 : 0) == 1;
		}
		accelerometerFactor = PlayerPrefs.GetInt("accelerometerFactor", accelerometerFactor);
		isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
		totalCoins = PlayerPrefs.GetInt("totalCoins", totalCoins);
	}

	public static void Save() {
		for (int i = 0; i < unlockLevelsArrays.Length; i++) {
			PlayerPrefs.SetInt("unlockLevels" + i, unlockLevelsArrays[i]);
			PlayerPrefs.SetInt("episodeUnlock" + i, episodeUnlockArray[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.Save();
	}
}
