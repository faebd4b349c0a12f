using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Forwards purchase and restore button clicks to IAPPlugin and logs each click as an analytics
/// design event.
/// </summary>
public class MyIAP : MonoBehaviour
{
	#region Public Methods

	/// <summary>
	/// Call this method to buy the user Product under the specific id
	/// </summary>
	/// <param name="prod">Product ID</param>

	public void MyBuyProduct(string prod){
	
		IAPPlugin.BuyProduct (prod);
        // The event is logged after the purchase call regardless of which product id was passed.
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:RemoveAds_BtnClick", 0f);
	}
	/// <summary>
	/// Call this method to restore any non-consumables 
	/// </summary>
	public void Restore(){
	
		IAPPlugin.RestorePurchases ();
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Restore_BtnClick", 0f);
	}

	#endregion

}
