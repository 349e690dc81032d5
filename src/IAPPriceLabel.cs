/*
 * Shows the localized price of one purchasable item on a UILabel. It shows "???" when offline, and
 * "..." while the purchase system is not ready, which also asks NetworkManager to start it. The
 * real price is filled in once, as soon as NetworkManager.IAPReady turns true.
 */
using UnityEngine;

public class IAPPriceLabel : MonoBehaviour {

	private UILabel priceLabel;
	/// <summary>
	/// Index into Unibiller.AllPurchasableItems.
	/// </summary>
	public int IAPReferenceNumber;
	private bool updateText;
	
	// Use this for initialization
	void Start () {
		priceLabel = GetComponent<UILabel>();
		if(priceLabel == null){ return; }
		if(Application.internetReachability == NetworkReachability.NotReachable){
			priceLabel.text = "???";
		} else{
			if(NetworkManager.IAPReady){
				updateText = true;
				priceLabel.text = "" + Unibiller.AllPurchasableItems[IAPReferenceNumber].localizedPriceString;
			} else{
				updateText = false;
				if(!NetworkManager.IAPReady && NetworkManager.Instance != null){ NetworkManager.Instance.InitIAP(); }
				priceLabel.text = "...";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// updateText makes sure the price is written only once after readiness.
		if(NetworkManager.IAPReady && !updateText){
			updateText = true;
			priceLabel.text = "" + Unibiller.AllPurchasableItems[IAPReferenceNumber].localizedPriceString;
		}
	}
}
