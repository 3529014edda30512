using UnityEngine;

/// <summary>
/// The game's state; sound states are handed to the SoundManager.
/// </summary>
public class GameManager : SingeltonBase<GameManager> {

	public enum GameState { MAINMENU, GAMEPLAY, PAUSED, STORE, TIMEOVER, CRASHED, LEVELCOMPLETE }
	public enum SoundState { BUTTONCLICKSOUND, MUTESOUND, UNMUTESOUND, PICKaTHING, LEVELFAILSOUND, LEVELSUCCESSSOUND }

	/// <summary>Set in the scene: GAMEPLAY in a level.</summary>
	public GameState gameState;

	public GameState GetCurrentGameState() {
		return gameState;
	}

	public void ChangeState(GameState state) {
		gameState = state;
	}

	public void ChangeState(SoundState state) {
		SingeltonBase<SoundManager>.Instance.ChangeState(state);
	}

	public void ChangeState(SoundState sound, GameState state) {
		ChangeState(sound);
		ChangeState(state);
	}
}
