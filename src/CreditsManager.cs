// The game's own class: the credits panel opened from the settings (MenuController
// CreditsButtonPressed). Closing it goes back to the settings.
using UnityEngine;

public class CreditsManager : MonoBehaviour {

	public void ClosePressed ()
	{
		MenuController controller = FindObjectOfType(typeof(MenuController)) as MenuController;
		if (controller != null) {
			controller.currentMenuShowing = "Settings";
			controller.settingsPanel.SetActive(true);
		}
		gameObject.SetActive(false);
	}
}
