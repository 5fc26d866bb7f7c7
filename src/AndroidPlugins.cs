/*
 * Bridges to Android through the current activity of Unity's UnityPlayer class. Analytics events
 * and payment requests are forwarded as Java method calls, and billingPointCB receives the payment
 * result and reports a success to SystemControl according to the item ID.
 */
using UnityEngine;

public class AndroidPlugins : MonoBehaviour {
	
	public const string ReviveID		 = "1";
	public const string BuyGoldID		 = "2";
	public const string ActiveGameID 	 = "3";
	public const string BuyDragID		 = "4";
	
	void Start () {
	}
	
	void Update () {
		
	}
	
	public void quit() {
		Application.Quit();
	}
	
	public void logEventData(string eventid, string label) {
		using ( AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ){
			using ( AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity") ){
				activity.Call("logTalkingData", eventid, label);
			}
		}
	}
	
	public void MoneyPay(int money, string daojutitle, string daojuID) {
		using ( AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ){
			using ( AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity") ){
				activity.Call("billingPointUp", money.ToString(), daojutitle, daojuID);
			}
		}
	}
	
	/// <summary>
	/// The last character of result is a status digit and the rest is the item ID. Only status 2
	/// triggers a success call, so "22" runs BuyGoldSuccess. A non-digit last character makes
	/// int.Parse throw, and an empty string makes Substring throw.
	/// </summary>
	public void billingPointCB(string result) {
		string daojuID = result.Substring(0, result.Length-1);
		int danguoID = int.Parse(result.Substring(result.Length-1));
		if ( danguoID == 2 ) {
			if (daojuID == BuyGoldID ) {
				SystemControl.Instance.BuyGoldSuccess();
			}else if ( daojuID == ReviveID ){
				SystemControl.Instance.ReviveSuccess();
			}else if ( daojuID == ActiveGameID) {
				SystemControl.Instance.ActiveGameSucess();
			}else if ( daojuID == BuyDragID ) {
				SystemControl.Instance.BuyDragSucess();
			}
		}
	}
}
