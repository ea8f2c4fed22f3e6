/*
 * Bridges Unity to a Java in-app billing manager through AndroidJavaClass static calls, and checks
 * purchases with a remote server over WWW requests. Requests store their callback in the single
 * _onResult field, and the On... methods at the end are the reply entry points that pass the item
 * and a success flag to it. Because the field is shared, starting a new request before the last
 * one answers sends the earlier reply to the newer callback. When the manager is not initialized,
 * each request starts initialization and reports failure at once instead of waiting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoogleInappBillingHelper : SingletonMonoBehaviour<GoogleInappBillingHelper> {
	private static readonly string BASE64_PUBLIC_KEY = "YOUR_BASE64_PUBLIC_KEY";
	private static readonly string CHECK_VERIFI_SERVER_URL = "http://billing.example:6013/serverInfo/ping";
	private static readonly string VERIFY_PURCHASE_SERVER_URL = "http://billing.example:6013/payment/verifyGoogle";
		
	/// <summary>
	/// Cached singleton, created on first access of instance through NewInstance(true).
	/// </summary>
	private static GoogleInappBillingHelper _instance;
	private AndroidJavaClass _class;
	/// <summary>
	/// Shared by every request; whichever callback was stored last receives the next reply.
	/// </summary>
	private Action<string, bool> _onResult;
	
	public static GoogleInappBillingHelper instance {
		get {
			if (_instance == null) {
				_instance = SingletonMonoBehaviour<GoogleInappBillingHelper>.NewInstance(true);
			}
			return _instance;
		}
	}

	/// <summary>
	/// Asked of the Java class on each read rather than cached, so it always reflects the Java-side
	/// state.
	/// </summary>
	public bool isInitialize {
		get { return _class.CallStatic<bool>("isInitialize"); }
	}

	/// <summary>
	/// Creates the Java class handle that every other call in this class goes through.
	/// </summary>
	protected override void OnInstance() {
		_class = new AndroidJavaClass("com.Ralrivia.GoogleInappBilling.Manager");
	}

	public void Initialize() {
		// Skips a second initialize when the Java side already reports ready.
		if (isInitialize) return;

		_class.CallStatic("initialize", BASE64_PUBLIC_KEY, false, false);
	}
	public void Dispose() {
		_class.CallStatic("dispose");
	}
	public void SearchInventory(string item, Action<string, bool> onResult) {
		_onResult = onResult;

		// Not ready: start initialization and fail this request now, so the callback fires once
		// with false instead of waiting for setup.
		if (!isInitialize) {
			Initialize();
			OnQueryInventoryFail(item);
			return;
		}

		_class.CallStatic("searchInventory", item);
	}
	public void Purchase(string item, Action<string, bool> onResult) {
		_onResult = onResult;

		if (!isInitialize) {
			Initialize();
			OnPurchaseFail(item);
			return;
		}
		
		_class.CallStatic("purchase", item);
	}
	public void Consume(string item, Action<string, bool> onResult) {
		_onResult = onResult;

		if (!isInitialize) {
			Initialize();
			OnConsumeFail(item);
			return;
		}
		
		_class.CallStatic("consume", item);
	}
	public void ConsumePurchase(Action<string, bool> onResult) {
		_onResult = onResult;

		if (!isInitialize) {
			Initialize();
			// This call has no item name, so the failure reports null as the item.
			OnConsumeFail(null);
			return;
		}
		
		_class.CallStatic("consumePurchase");
	}
	/// <summary>
	/// Returns null only when not initialized; if a Java call throws, the catch returns the object
	/// with fields filled so far and the rest left at defaults.
	/// </summary>
	public PurchaseData GetPurchaseData() {
		if (!isInitialize) {
			Initialize();
			return null;
		}

		PurchaseData d = new PurchaseData();
		try {
			// The using block releases the Java object reference once the fields are copied.
			using (var _d = _class.CallStatic<AndroidJavaObject>("getPurchase")) {
				d.itemType = _d.Call<string>("getItemType");
				d.orderId = _d.Call<string>("getOrderId");
				d.packageName = _d.Call<string>("getPackageName");
				d.sku = _d.Call<string>("getSku");
				d.purchaseTime = _d.Call<long>("getPurchaseTime");
				d.purchaseState = _d.Call<int>("getPurchaseState");
				d.developerPayload = _d.Call<string>("getDeveloperPayload");
				d.token = _d.Call<string>("getToken");
				d.originalJson = _d.Call<string>("getOriginalJson");
				d.signature = _d.Call<string>("getSignature");
			}
		}
		catch {}
		return d;
	}
	public class PurchaseData {
		public string itemType;
		public string orderId;
		public string packageName;
		public string sku;
		public long purchaseTime;
		public int purchaseState;
		public string developerPayload;
		public string token;
		public string originalJson;
		public string signature;

		/// <summary>
		/// Lists every field in brackets, one per line, for display or logging.
		/// </summary>
		public string ToAllString() {
			return "itemType [" + itemType + "]" +
				"\norderId [" + orderId + "]" +
				"\npackageName [" + packageName + "]" +
				"\nsku [" + sku + "]" +
				"\npurchaseTime [" + purchaseTime + "]" +
				"\npurchaseState [" + purchaseState + "]" +
				"\ndeveloperPayload [" + developerPayload + "]" +
				"\ntoken [" + token + "]" +
				"\noriginalJson [" + originalJson + "]" +
				"\nsignature [" + signature + "]";
		}
	}

	/// <summary>
	/// Pings the verification server; the reply handler reports true only when the response has a
	/// status of 0.
	/// </summary>
	public void CheckVerifiServer(Action<string, bool> onResult) {
		try {
			_onResult = onResult;
			StartCoroutine(CheckVerifiServerProcess(new WWW(CHECK_VERIFI_SERVER_URL)));
		}
		catch {
			onResult("Cannot connect to payment server, please try again in a few minutes.", false);
		}
	}
	/// <summary>
	/// Waits for the request, then succeeds only if the JSON object has a status key whose value
	/// prints as 0. A network error, any other status, or a body that does not parse to an object
	/// (the null cast makes the foreach throw, which is caught) all fall through to the failure
	/// message.
	/// </summary>
	private IEnumerator CheckVerifiServerProcess(WWW www) {
		yield return www;

		try {
			if (www.error != null) {
				_onResult("Cannot connect to payment server, please try again in a few minutes.", false);
				yield break;
			}
			foreach (KeyValuePair<string, object> kvp in MiniJSONV.Json.Deserialize(www.text) as Dictionary<string, object>) {
				if (kvp.Key == "status" && kvp.Value.ToString() == "0") {
					_onResult(null, true);
					yield break;
				}
			}
		}
		catch {}

		_onResult("Cannot connect to payment server, please try again in a few minutes.", false);
	}

	/// <summary>
	/// Posts the purchase's signed JSON and signature with the device ID; missing purchase data
	/// fails at once through onResult without replacing _onResult.
	/// </summary>
	public void VerifyPurchase(Action<string, bool> onResult) {
		PurchaseData purchaseData = GetPurchaseData();
		if (purchaseData == null) {
			onResult(null, false);
			return;
		}

		try {
			_onResult = onResult;
			WWWForm form = new WWWForm();
			form.AddField("userId", GameData.deviceUniqueID);
			form.AddField("signedData", purchaseData.originalJson);
			form.AddField("signature", purchaseData.signature);
			StartCoroutine(VerifyPurchaseProcess(purchaseData, new WWW(VERIFY_PURCHASE_SERVER_URL, form)));
		}
		catch {
			onResult(null, false);
		}
	}
	/// <summary>
	/// Same status check as the ping, but the callback receives the purchase SKU on both success
	/// and failure.
	/// </summary>
	private IEnumerator VerifyPurchaseProcess(PurchaseData purchaseData, WWW www) {
		yield return www;

		try {
			if (www.error != null) {
				_onResult(purchaseData.sku, false);
				yield break;
			}
			foreach (KeyValuePair<string, object> kvp in MiniJSONV.Json.Deserialize(www.text) as Dictionary<string, object>) {
				if (kvp.Key == "status" && kvp.Value.ToString() == "0") {
					_onResult(purchaseData.sku, true);
					yield break;
				}
			}
		}
		catch {}

		_onResult(purchaseData.sku, false);
	}

	/// <summary>
	/// Initialization replies need no handling; the request methods check isInitialize themselves.
	/// </summary>
	protected void OnInitializeSuccess(string temp) {
	}
	protected void OnInitializeFail(string temp) {
	}
	/// <summary>
	/// These reply handlers forward the item and outcome to whatever callback is stored at that
	/// moment.
	/// </summary>
	protected void OnQueryInventorySuccess(string item) {
		_onResult(item, true);
	}
	protected void OnQueryInventoryFail(string item) {
		_onResult(item, false);
	}
	protected void OnPurchaseSuccess(string item) {
		_onResult(item, true);
	}
	protected void OnPurchaseFail(string item) {
		_onResult(item, false);
	}
	protected void OnConsumeSuccess(string item) {
		_onResult(item, true);
	}
	protected void OnConsumeFail(string item) {
		_onResult(item, false);
	}
	/// <summary>
	/// Releases the Java-side manager when this object is destroyed.
	/// </summary>
	protected void OnDestroy() {
		Dispose();
	}
}
