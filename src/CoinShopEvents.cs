/*
 * Handles clicks on the coin shop's buttons, choosing the action from the clicked GameObject's
 * name, so one script can sit on every button. Purchase buttons map to display orders 0 to 3,
 * which MetaDataController turns into product ids for StoreKitHandler. Dialogs are driven only by
 * posted notifications.
 */
using System;
using UnityEngine;


[Serializable]
public class CoinShopEvents : MonoBehaviour
{

	public MetaDataController metaDataController;

	public virtual void Start()
	{
		metaDataController = MetaDataController.GetMetaDataController();
	}

	public virtual void OnClick()
	{
		string buttonName = gameObject.name;
		if (buttonName == "close-btn")
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		}
		else if (buttonName == "coin-tab")
		{
			// Labels are refreshed before the tab is shown.
			NotificationCenter.DefaultCenter().PostNotification(this, "UpdateLabels");
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowCoinTab");
		}
		else if (buttonName == "btn01")
		{
			PurchaseCoins(0);
		}
		else if (buttonName == "btn02" || buttonName == "btn02-untag")
		{
			// Each '-untag' variant buys the same item as its tagged button.
			PurchaseCoins(1);
		}
		else if (buttonName == "btn03" || buttonName == "btn03-untag")
		{
			PurchaseCoins(2);
		}
		else if (buttonName == "btn04" || buttonName == "btn04-untag")
		{
			PurchaseCoins(3);
		}
	}

	public virtual void PurchaseCoins(int displayOrderNumber)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowDialog");
		// With no network, the dialog just posted is closed and the internet dialog is shown
		// instead.
		if ( Application.internetReachability == NetworkReachability.NotReachable )  
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowInternetDialog");
			return;
		}
        // On the Amazon build the store-ready check is skipped, and only the payment check guards
        // the purchase.
        string plateform = Constants.ANDROID_PACKAGE_NAME;
        if(plateform == Constants.AMAZON_PACKAGE_NAME)
        {
            Debug.Log("Amazon--------------1");
            if (StoreKitHandler.CanMakePayment())
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowProgressDialog");
                StoreKitHandler.PurchaseProduct(metaDataController.GetProductIdForDisplayOrder(displayOrderNumber));
            }
            return;
        }
		if (StoreKitHandler.IsStoreReady())
		{
			if (StoreKitHandler.CanMakePayment())
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "ShowProgressDialog");
				StoreKitHandler.PurchaseProduct(metaDataController.GetProductIdForDisplayOrder(displayOrderNumber));
			}
			return;
		}
		// Reached only when the store is not ready. If it is ready but payment is not allowed, the
		// method returns without further notices.
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowItuneDialog");
	}
}
