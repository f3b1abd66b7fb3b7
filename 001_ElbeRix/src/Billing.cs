using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Receives plugin results as single JSON strings and raises them as static events. The object's
/// name is handed to the plugin through setReceiver.
/// </summary>
public class IABReceiver : MonoBehaviour
{
	/// <summary>
	/// 結果取得系.
	/// </summary>
	static public event Action<bool> billingSupportedEvent;
	/// <summary>
	/// Each handler returns at once when nothing is subscribed, and the result is dropped unparsed.
	/// Subscribe before making the matching IABPlugin call.
	/// </summary>
	static public event Action<IabPurchase> purchaseSucceededEvent;
	static public event Action<IabResult> purchaseFailedEvent;
	static public event Action<IabSkuDetail[]> querySkuDetailsSucceededEvent;
	static public event Action<IabResult> querySkuDetailsFailedEvent;
	static public event Action<IabPurchase[]> queryInventorySucceededEvent;
	static public event Action<IabResult> queryInventoryFailedEvent;
	static public event Action<IabPurchase> consumePurchaseSucceededEvent;
	static public event Action<IabResult> consumePurchaseFailedEvent;

	//本インスタンス
	private static GameObject instance;

	//シーン上に自分が存在しない場合作る
	static IABReceiver()
	{
		// This runs on first use of the type, for example when subscribing to an event, so a
		// receiver exists even if the scene has none.
		IABReceiver obj = (IABReceiver)UnityEngine.Object.FindObjectOfType(typeof(IABReceiver));
		if (obj == null)
		{
			GameObject gameObject = new GameObject("IABReceiver");
			// Kept at the root because DontDestroyOnLoad only works on root objects.
			gameObject.transform.parent = null;
			gameObject.AddComponent<IABReceiver>();
		}
	}

	//インスタンス自体も重複チェック
	void Awake()
	{
		// Only the first instance stays, so the plugin gets one receiver name.
		if (instance != null)
		{
			MonoBehaviour.Destroy(gameObject);
			return;
		}

		//自分自体をインスタンスに
		instance = this.gameObject;

		// The name is whatever this object is called. An object placed in the scene by hand
		// registers its own name, not "IABReceiver".
		IABPlugin.setReceiver(gameObject.name);

		//一応無くならないように
		DontDestroyOnLoad(this.gameObject);
	}

	public void billingSupported(string enabled)
	{
		if (billingSupportedEvent != null) {
			// bool.Parse accepts "true" or "false" in any case and throws on anything else.
			billingSupportedEvent(bool.Parse(enabled));
		}
	}

	public void purchaseSucceeded(string json)
	{
		if (purchaseSucceededEvent == null) {
			return;
		}
		// The message must be a JSON object. The nested purchaseData is serialized back to text
		// because IabPurchase parses it again. Missing keys leave empty strings.
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		string purchaseData = string.Empty;
		string signature = string.Empty;

		if(result.ContainsKey("purchaseData")) {
			purchaseData = Json.Serialize(result["purchaseData"]);
		}
		if(result.ContainsKey("signature")) {
			signature = result["signature"].ToString();
		}

		purchaseSucceededEvent(new IabPurchase(purchaseData, signature));
	}

	public void purchaseFailed(string json)
	{
		if (purchaseFailedEvent == null) {
			return;
		}
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		// Without a "response" key the failure is reported as -1000, which is never a success.
		int response = (int)IabResult.ResultCode.IABHELPER_ERROR_BASE;
		string message = string.Empty;

		if(result.ContainsKey("response")) {
			// int.Parse throws when the value is not an integer.
			response = int.Parse(result["response"].ToString());
		}
		if(result.ContainsKey("message")) {
			message = result["message"].ToString();
		}

		purchaseFailedEvent(new IabResult(response, message));
	}

	public void querySkuDetailsSucceeded(string json)
	{
		if (querySkuDetailsSucceededEvent == null) {
			return;
		}
		List<IabSkuDetail> skuDetailList = new List<IabSkuDetail>();

		// The message must be a JSON array of objects. An element that is not an object makes the
		// foreach cast throw, and an empty array raises the event with an empty array.
		IList jsonArray = Json.Deserialize(json) as IList;

		foreach(Dictionary<string, object> row in jsonArray) {
			skuDetailList.Add(new IabSkuDetail(row));
		}

		querySkuDetailsSucceededEvent(skuDetailList.ToArray());
	}

	public void querySkuDetailsFailed(string json)
	{
		if (querySkuDetailsFailedEvent == null) {
			return;
		}
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		int response = (int)IabResult.ResultCode.IABHELPER_ERROR_BASE;
		string message = string.Empty;

		if(result.ContainsKey("response")) {
			response = int.Parse(result["response"].ToString());
		}
		if(result.ContainsKey("message")) {
			message = result["message"].ToString();
		}

		querySkuDetailsFailedEvent(new IabResult(response, message));
	}

	public void queryInventorySucceeded(string json)
	{
		if (queryInventorySucceededEvent == null) {
			return;
		}
		List<IabPurchase> purchaseList = new List<IabPurchase>();

		IList jsonArray = Json.Deserialize(json) as IList;

		foreach(Dictionary<string, object> row in jsonArray) {
			string purchaseData = string.Empty;
			string signature = string.Empty;

			if(row.ContainsKey("purchaseData")) {
				purchaseData = Json.Serialize(row["purchaseData"]);
			}
			if(row.ContainsKey("signature")) {
				signature = row["signature"].ToString();
			}

			purchaseList.Add(new IabPurchase(purchaseData, signature));
		}

		queryInventorySucceededEvent(purchaseList.ToArray());
	}

	public void queryInventoryFailed(string json)
	{
		if (queryInventoryFailedEvent == null) {
			return;
		}
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		int response = (int)IabResult.ResultCode.IABHELPER_ERROR_BASE;
		string message = string.Empty;

		if(result.ContainsKey("response")) {
			response = int.Parse(result["response"].ToString());
		}
		if(result.ContainsKey("message")) {
			message = result["message"].ToString();
		}

		queryInventoryFailedEvent(new IabResult(response, message));
	}

	public void consumePurchaseSucceeded(string json)
	{
		if (consumePurchaseSucceededEvent == null) {
			return;
		}
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		string purchaseData = string.Empty;
		string signature = string.Empty;

		if(result.ContainsKey("purchaseData")) {
			purchaseData = Json.Serialize(result["purchaseData"]);
		}
		if(result.ContainsKey("signature")) {
			signature = result["signature"].ToString();
		}

		consumePurchaseSucceededEvent(new IabPurchase(purchaseData, signature));
	}

	public void consumePurchaseFailed(string json)
	{
		if (consumePurchaseFailedEvent == null) {
			return;
		}
		Dictionary<string, object> result = Json.Deserialize(json) as Dictionary<string, object>;

		int response = (int)IabResult.ResultCode.IABHELPER_ERROR_BASE;
		string message = string.Empty;

		if(result.ContainsKey("response")) {
			response = int.Parse(result["response"].ToString());
		}
		if(result.ContainsKey("message")) {
			message = result["message"].ToString();
		}

		consumePurchaseFailedEvent(new IabResult(response, message));
	}
}

/// <summary>
/// 初期化系.
/// </summary>
public class IABPlugin
{
	/// <summary>
	/// Obtained once in the static constructor and shared by every call.
	/// </summary>
	private static AndroidJavaObject _plugin;

	static IABPlugin()
	{
		using (var pluginClass = new AndroidJavaClass("jp.co.meldavel.inappbillingplugin.InAppBillingPlugin"))
		{
			_plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
		}
	}

	// 初期化する sharedPrefsを書くのでAwakeなどではなく、Startあたりから呼ぶ
	public static void init()
	{
		_plugin.Call("init");
	}

	// 破棄する
	public static void unbindService()
	{
		_plugin.Call("unbindService");
	}

	// ヘルパークラスログ出力
	public static void enableLogging(bool flag)
	{
		_plugin.Call("enableLogging", flag);
	}

	// 商品情報取得 User recoverable errorsは起こしません
	public static void querySkuDetails(string[] skus)
	{
		// The array is wrapped so it reaches Java as one argument. Passed bare, a string[] would
		// be taken as the whole argument list and each SKU sent separately.
		_plugin.Call("querySkuDetails", new object[] { skus });
	}

	// 商品購入状況照会 User recoverable errorsは起こしません
	// foodなどのconsumableアイテムの取得は購入したものか取得していないのかの区別がつかない
	public static void queryInventory(string[] skus)
	{
		_plugin.Call("queryInventory", new object[] { skus });
	}

	// 商品購入
	public static void purchaseProduct(string sku)
	{
		// Buys with an empty developer payload.
		purchaseProduct(sku, string.Empty);
	}
	
	// developerPayloadをつけて商品購入...googleの推奨する不正対策の一手段
	public static void purchaseProduct(string sku, string developerPayload)
	{
		_plugin.Call("purchaseProduct", new object[] { sku, developerPayload });
	}

	// 消費型商品消費
	public static void consumeProduct(string sku)
	{
		_plugin.Call("consumeProduct", new object[] { sku });
	}
	
	public static void setReceiver(string receiver)
	{
		// CallStatic on the instance calls the static method of the instance's Java class.
		_plugin.CallStatic("setReceiver", new object[] { receiver });
	}
}

/// <summary>
/// This class encapsulates the result of an in-app billing operation. It contains a response code
/// which codifies the result of the operation as per Product Purchasing API specifications.
/// <see cref="https://developer.android.com/distribute/google-play/billing/billing_reference.html"/>
/// </summary>
public class IabResult
{
	//================================================
	// public
	//================================================
	// 戻り値をまとめたもの
	public enum ResultCode
	{
		// Success
		BILLING_RESPONSE_RESULT_OK						= 0, 

		// User pressed back or canceled a dialog
		BILLING_RESPONSE_RESULT_USER_CANCELED			= 1, 

		// Network connection is down
		BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE		= 3, 

		// Requested product is not available for purchase
		BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE		= 4, 

		// Invalid arguments provided to the API
		BILLING_RESPONSE_RESULT_DEVELOPER_ERROR			= 5, 

		// Fatal error during the API action
		BILLING_RESPONSE_RESULT_ERROR					= 6, 

		// Failure to purchase since item is already owned
		BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED		= 7, 

		// Failure to consume since item is not owned
		BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED			= 8,

		/************************************************************************/

		// Error base for generic IAB errors
		IABHELPER_ERROR_BASE							= -1000,

		// Remote exception explicitly thrown by API or exceptions during communication
		IABHELPER_REMOTE_EXCEPTION						= -1001,

		// Problem communicating with Google Play.
		// purchase() is when trying to launch the purchase flow,
		// querySkuDetails is when querying for product details, and
		// queryInventory() is when querying for purchased items.
		IABHELPER_BAD_RESPONSE							= -1002,

		// Purchase signature verification failed
		IABHELPER_VERIFICATION_FAILED					= -1003,

		// Failure to send an Intent.
		IABHELPER_SEND_INTENT_FAILED					= -1004,

		// Failed to complete the purchase operation because the user cancelled
		IABHELPER_USER_CANCELLED						= -1005,

		// Purchase response was not what was expected
		IABHELPER_UNKNOWN_PURCHASE_RESPONSE				= -1006,

		// Failed to find token of purchased items. This usually doesn't happen
		IABHELPER_MISSING_TOKEN							= -1007,

		// Generic error.
		IABHELPER_UNKNOWN_ERROR							= -1008,

		// Unable to buy item, Error response from server. Or cannot check subscription setup
		IABHELPER_SUBSCRIPTIONS_NOT_AVAILABLE			= -1009,

		// Attempt to consume SKU that is not currently purchased.
		IABHELPER_INVALID_CONSUMPTION					= -1010,
		
	}
	
	/// <param name="response">
	/// <see cref="https://developer.android.com/distribute/google-play/billing/billing_reference.html"/>
	///  or ResultCode Enumeration
	/// </param>
	public IabResult(int response, string message)
	{
		Response = response;
		Message = message;
	}

	public int Response { get; private set; }
	public string Message { get; private set; }

	/// <summary>
	/// Only 0 counts as success. Every helper code from -1000 to -1010 is a failure.
	/// </summary>
	public bool IsSuccess { get { return Response == (int)ResultCode.BILLING_RESPONSE_RESULT_OK; } }

	/// <summary>
	/// そのままfaildなどで返す
	/// </summary>
	public override string ToString()
	{
		// For example, IabResult(1, "x") gives "response=1 message=x".
		return "response=" + Response.ToString() + " message=" + Message;
    }
}

/// <summary>
/// Represents an in-app billing purchase.
/// </summary>
public class IabPurchase
{
	/// <summary>
	/// ネイティブで暗号化されている json と signature で初期化
	/// </summary>
	public IabPurchase(string jsonPurchaseData, string signature)
	{
		// Stored before parsing, so the text and signature are kept even when parsing fails.
		OriginalJson = jsonPurchaseData;
		Dictionary<string, object> purchaseData = Json.Deserialize(OriginalJson) as Dictionary<string, object>;
		Signature = signature;

		// On empty or non-object JSON every field keeps its default: null strings, PurchaseTime 0,
		// and PurchaseState Purchased, because Purchased is 0.
		if(string.IsNullOrEmpty(OriginalJson) || purchaseData == null) {
            UnityEngine.Debug.Log("OriginalJson NullOrEmpty || purchaseData == null");
            return;
        }

		if(purchaseData.ContainsKey("packageName")) {
            //パッケージ名（たとえば、com.example.app）
            PackageName = purchaseData["packageName"].ToString();
        }
		if(purchaseData.ContainsKey("orderId")) {
            //ユーザーに表示される、売上伝票用注文番号。 払戻し処理を行うトランザクションを特定するために使用できます。
            OrderId = purchaseData["orderId"].ToString();
        }
		if(purchaseData.ContainsKey("productId")) {
            //アプリケーションで既に構成されている製品 ID。 処理済みのトランザクションが製品に関連付けられている製品とトランザクションが実行された Google Play Store アプリケーションを特定するために使用できます。
            ProductId = purchaseData["productId"].ToString();
        }
		if(purchaseData.ContainsKey("purchaseTime")) {
            //サーバーのタイムゾーンにおける購入が行われた時刻（ミリ秒単位エポック+ ）
            PurchaseTime = long.Parse(purchaseData["purchaseTime"].ToString());
        }
		if(purchaseData.ContainsKey("purchaseState")) {
            //トランザクションの状態を表示する PurchaseState （PURCHASED=0 | CANCELED=1 | REFUNDED=2）
            PurchaseState = (IabPurchase.PurchaseStateKind)int.Parse(purchaseData["purchaseState"].ToString());
        }
		if(purchaseData.ContainsKey("developerPayload")) {
            //アプリケーションによって購入リクエストに添付される文字列。 払戻し、サブスクリプションを取得するおよび／またはアプリケーションでユーザーの権限を保護するために使用できます。
            DeveloperPayload = purchaseData["developerPayload"].ToString();
        }
		if(purchaseData.ContainsKey("purchaseToken")) {
            //トランザクションに関連付けられているトークン ここではパッケージ＋商品ID＋ユーザーアカウント（= 擬似デバイスID）
            PurchaseToken = purchaseData["purchaseToken"].ToString();
        }
		// Checked last, so "token" wins when both keys are present.
		if(purchaseData.ContainsKey("token")) {
			//消費用アイテムのトークンを取得したい
			PurchaseToken = purchaseData["token"].ToString();
		}
	}

	//元データと証明書の保護
	public string OriginalJson{ get; private set; }
	public string Signature{ get; private set; }

	//パッケージ名（たとえば、com.example.app）
	public string PackageName{ get; private set; }
	//ユーザーに表示される、売上伝票用注文番号。 払戻し処理を行うトランザクションを特定するために使用できます。
	public string OrderId{ get; private set; }
	//アプリケーションで既に構成されている製品 ID。 処理済みのトランザクションが製品に関連付けられている製品とトランザクションが実行された Google Play Store アプリケーションを特定するために使用できます。
	public string ProductId{ get; private set; }
	//アプリケーションによって購入リクエストに添付される文字列。 払戻し、サブスクリプションを取得するおよび／またはアプリケーションでユーザーの権限を保護するために使用できます。
	public string DeveloperPayload{ get; private set; }
	//トランザクションに関連付けられているトークン ここではパッケージ＋商品ID＋ユーザーアカウント（= 擬似デバイスID）
	public string PurchaseToken{ get; private set; }
	//サーバーのタイムゾーンにおける購入が行われた時刻（ミリ秒単位エポック+ ）
	public long PurchaseTime{ get; private set; }

	//トランザクションの状態を表示する PurchaseState （PURCHASED=0 | CANCELED=1 | REFUNDED=2）
	public PurchaseStateKind PurchaseState{ get; private set; }
	/// <summary>
	/// The order sets the values 0, 1 and 2 that purchaseState is cast from. Reordering changes the
	/// meaning.
	/// </summary>
	public enum PurchaseStateKind
	{
		Purchased,
		Canceled,
		Refunded
	}
}


/// <summary>
/// One product's details as the store lists them.
/// </summary>
public class IabSkuDetail
{
	public IabSkuDetail(Dictionary<string, object> row)
	{
		ProductId = row["productId"].ToString();
		//通貨記号付きの表示用価格（たとえば、¥120）
		Price = row["price"].ToString();
		PriceCurrencyCode = row["price_currency_code"].ToString();
	}

	public string ProductId{ get; private set; }
	public string Price{ get; private set; }
	public string PriceCurrencyCode{ get; private set; }
}
