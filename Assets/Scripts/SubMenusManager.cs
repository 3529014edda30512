/*
 * Stores the HUD object passed to SetHud, reached through SingeltonBase's Instance.
 */
using UnityEngine;

public class SubMenusManager : SingeltonBase<SubMenusManager> {

	public GameObject hud;

	public void SetHud(GameObject hud) {
		this.hud = hud;
	}
}
