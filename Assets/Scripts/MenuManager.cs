using UnityEngine;

public class MenuManager : SingeltonBase<MenuManager> {

	public GameObject[] menus;
	int currentMenu;

	/// <summary>
	/// Hides the menu now shown and shows the next one.
	/// </summary>
	public void SwitchNextMenu() {
		menus[currentMenu].SetActive(false);
		if (currentMenu < menus.Length - 1) {
			currentMenu++;
		}
		menus[currentMenu].SetActive(true);
	}
}
