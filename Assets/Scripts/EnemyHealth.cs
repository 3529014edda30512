using UnityEngine;

/// <summary>
/// On the thief car's child "HealthBar", with the bar's sprite.
/// </summary>
public class EnemyHealth : MonoBehaviour {

	public float thiefCarCurrentHealth;
	public bool isDestroyed;

	void Awake () {
		thiefCarCurrentHealth = LevelHandler.thiefCarHealth;
	}

	public void UpdateHealth(float fraction) {
		GetComponent<UISprite>().fillAmount = fraction;
	}
}
