/*
 * Drives one bundle tile in a bundle panel, identified by id 0–5. On each enable it shows the
 * tile's store price, or a localized unavailable message when NetworkManager.IAPReady is false,
 * and blocks presses for half a second. Start finds the BundlePanelController and fills in the
 * title, life count, discount and badges. Every frame the tile shrinks with its horizontal
 * distance from the centre, and Pressed forwards the id to the panel controller once the block has
 * lapsed.
 */
using UnityEngine;

public class BundleObjectController : MonoBehaviour {

	public int id;
	public UILabel titleLabel, lifeLabel, priceLabel;
	public GameObject dealIcon;
	public UILabel dealLabel;
	public GameObject freeRefill;
	public GameObject maxLifeAdd;
	public UILabel maxLifeLabel;

	/// <summary>
	/// Found in Start; Pressed relies on it.
	/// </summary>
	private BundlePanelController controller;
	private int dotYads = 100;
	/// <summary>
	/// True from each enable until DelayMenu runs 0.5 s later; while set, Pressed ignores input.
	/// </summary>
	private bool menuMoving=true;

	void OnEnable () {
		menuMoving = true;
		// Each id reads a fixed store slot at id + 39, e.g. id 3 → AllPurchasableItems[42]; ids
		// outside 0–5 leave priceLabel unchanged.
		switch (id) {
			case 0:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[39].localizedPriceString;
					
				} else {
					priceLabel.text = string.Empty + LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
			case 1:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[40].localizedPriceString;
				} else {
					priceLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
			case 2:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[41].localizedPriceString;
				} else {
					priceLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
			case 3:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[42].localizedPriceString;
				} else {
					priceLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
			case 4:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[43].localizedPriceString;
				} else {
					priceLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
			case 5:
				if(NetworkManager.IAPReady) {
					priceLabel.text = string.Empty + Unibiller.AllPurchasableItems[44].localizedPriceString;
				} else {
					priceLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");
				}
				break;
		}
		
		// Invoke names the method by string, so renaming DelayMenu would leave menuMoving true and
		// no press would ever be accepted.
		Invoke ("DelayMenu", 0.5F);
	}

	void DelayMenu () {
		menuMoving = false;
	}

	void Start () {
		controller = FindObjectOfType(typeof(BundlePanelController)) as BundlePanelController;

		// Tile content is fixed per id: 0 is the plain 40-life tile, 1–3 add the deal badge and
		// free refill, and 4–5 also show a max-lives bonus.
		switch (id) {
			case 0:
				dealIcon.SetActive (false);
				freeRefill.SetActive (false);
				maxLifeAdd.SetActive (false);
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Tiny");
				lifeLabel.text = "40";
				break;
			case 1:
				dealIcon.SetActive (true);
				freeRefill.SetActive (true);
				maxLifeAdd.SetActive (false);
				dealLabel.text = "20% " + LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				lifeLabel.text = "100";
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Small");
				break;
			case 2:
				dealIcon.SetActive (true);
				freeRefill.SetActive (true);
				maxLifeAdd.SetActive (false);
				dealLabel.text = "20% " + LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				lifeLabel.text = "200";
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Med");
				break;
			case 3:
				dealIcon.SetActive (true);
				freeRefill.SetActive (true);
				maxLifeAdd.SetActive (false);
				dealLabel.text = "30% " + LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				lifeLabel.text = "400";
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Large");
				break;
			case 4:
				dealIcon.SetActive (true);
				freeRefill.SetActive (true);
				maxLifeAdd.SetActive (true);
				dealLabel.text = "40% " + LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				lifeLabel.text = "1,000";
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Huge");
				// The localized template carries a <MAX_AMOUNT> placeholder that is replaced with
				// the bonus, 100 here and 400 for id 5.
				maxLifeLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_MaxLives");
				maxLifeLabel.text = maxLifeLabel.text.Replace("<MAX_AMOUNT>","100");
				break;
			case 5:
				dealIcon.SetActive (true);
				freeRefill.SetActive (true);
				maxLifeAdd.SetActive (true);
				dealLabel.text = "67% " + LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				lifeLabel.text = "4,000";
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Mega");
				maxLifeLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_MaxLives");
				maxLifeLabel.text = maxLifeLabel.text.Replace("<MAX_AMOUNT>","400");
				break;
		}
		
	}
	
	void Update () {
		// Scale falls 0.25 per world unit from x = 0: x 0 → 1, x 2 → 0.5, x 4 → 0, and beyond |x|
		// = 4 it turns negative.
		float scale = 1.0F - Mathf.Abs(transform.position.x) * 0.25F;
		transform.localScale = new Vector3(scale, scale, scale);
	}

	public void Pressed () {
		// Presses during the half-second lockout after enabling are dropped.
		if(!menuMoving) {
			controller.PressedBundle(id);
		}
	}
}
