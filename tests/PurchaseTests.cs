// Purchases and billing messages: the store dialog opened through PurchaseManager over a
// booted AppCore, and IABReceiver's messages as the billing stand-in sends them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GKJ1Purchase;
using jp.co.meldavel.inappbillingplugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

public class PurchaseTests
{
	/// <summary>
	/// Starts at -1 so a test can tell that no purchase callback ran, because the callbacks store a
	/// product index of 0 or more here; xUnit makes a new instance per test, so each test starts
	/// from -1.
	/// </summary>
	int bought = -1;
	/// <summary>
	/// Counts calls of the failure callback that Open passes to OpenPurchaseWindow.
	/// </summary>
	int purchaseFails;
	/// <summary>
	/// Collects, in order, the button type each close of the store reports through closed.Add, so a
	/// test can assert exactly one close and which button caused it.
	/// </summary>
	List<Dialog.ButtonTypes> closed = new List<Dialog.ButtonTypes>();

	// A fresh device with the receiver the billing plugin answers (the object IABReceiver makes once a process).
	static IABReceiver Fresh()
	{
		// The device is reset first, so the receiver is created on the new device and not on the
		// one a previous test left behind.
		Scene.Fresh();
		return new GameObject("IABReceiver").AddComponent<IABReceiver>();
	}

	// A booted AppCore (flags and SE live there) with the dialog prefabs its DialogDataHolder holds:
	// the system dialog, and the store dialog with one panel per BillingItemName.
	static void Setup()
	{
		// The receiver Fresh returns is dropped here, so a test that needs it after Setup finds it
		// with FindObjectOfType.
		Fresh();
		// With no product indexes, Boot marks nothing bought; it also asserts that the Logo scene
		// was reached and that AppCore.IsReady is set.
		Boot();
	}

	ScreenPurchase Open(Action<int> didPurchase)
	{
		// The fourth callback is an empty action.
		PurchaseManager.SharedInstance.OpenPurchaseWindow(didPurchase, closed.Add, () => purchaseFails++, () => { });
		// The lookup runs only after a frame has been advanced, giving the window opened above
		// that frame before FindObjectOfType searches for it.
		StandIn.Frame();
		return UnityEngine.Object.FindObjectOfType<ScreenPurchase>();
	}

	static PurchaseItemPanel[] Panels(ScreenPurchase store)
	{
		// Sorting by GetItemName makes the result independent of child order, which the tests rely
		// on when they index this array with (int)BillingItemName values.
		return store.GetComponentsInChildren<PurchaseItemPanel>().OrderBy(p => p.GetItemName()).ToArray();
	}

	/// <summary>
	/// The first UILabel under a panel is the one the tests read as its price text.
	/// </summary>
	static string Price(PurchaseItemPanel panel) { return panel.GetComponentInChildren<UILabel>().text; }

	/// <summary>
	/// Passing true also finds an inactive sprite, so a hidden purchased mark is found and reported
	/// as not shown instead of being missed.
	/// </summary>
	static bool ShowsPurchased(PurchaseItemPanel panel) { return panel.GetComponentInChildren<UISprite>(true).gameObject.activeSelf; }

	static string Receipt() { return AppCore.SharedInstance.OptionalData.GetLocalReceipt(); }

	// Five panels priced from the catalogue; the stand-in answers unpaid; nothing to restore.
	[Fact]
	public void StoreShowsCataloguePrices_UnpaidBuyFails_RestoreFindsNothing()
	{
		Setup();
		var store = Open(id => bought = id);
		var panels = Panels(store);
		// The prices come in enum order: the first product costs $ 9.99, then two at $ 2.99 and
		// two at $ 3.99.
		Assert.Equal(new[] { "$ 9.99", "$ 2.99", "$ 2.99", "$ 3.99", "$ 3.99" }, panels.Select(Price));
		Assert.DoesNotContain(panels, ShowsPurchased);

		// Nothing is marked paid, so this purchase fails: the failure dialog appears, the flag
		// stays off and bought stays -1.
		Tap(panels[(int)BillingItemName.Scenario_2], "OnPressPanel");
		var failed = Top();
		Assert.Equal(Localization.Get("DIALOG_PURCHASE_FAILED"), Message(failed));
		Assert.False(PurchaseManager.IsPurchased((int)BillingItemName.Scenario_2));
		Assert.Equal(-1, bought);
		Tap(failed, "OnTapButtonOK");
		Assert.Equal(1, purchaseFails);

		// A restore that finds nothing still shows the success message; the flags stay off, the
		// receipt stays empty and the store stays open.
		Tap(store, "OnTapRestoreButton");
		Assert.Equal(Localization.Get("DIALOG_RESTORE_SUCCESS"), Message(Top()));
		Assert.All(Enumerable.Range(0, 5), i => Assert.False(PurchaseManager.IsPurchased(i)));
		Assert.DoesNotContain(panels, ShowsPurchased);
		Assert.Equal(string.Empty, Receipt());
		Assert.True(ScreenPurchase.IsOpen);
	}

	// Paid: the all-episodes product marked paid by this test.
	[Fact]
	public void PaidAllEpisodes_FlagReceiptSuccess_EveryEpisodeUnlocked()
	{
		Setup();
		// Selectable episodes are set before the purchase, and after it every episode from 0 to 4
		// must be selectable.
		EpisodeSelect.SetSelectableEpisode();
		// Marking a product paid makes its next purchase succeed.
		InAppBillingPlugin.MarkPaid(IAPProduct.IDList[0]);
		var store = Open(id => EpisodeSelect.OpenEpisode(id));

		// Buying product 0 shows the purchased mark on all five panels, not only its own, and puts
		// "scenario_all" into the receipt.
		Tap(Panels(store)[0], "OnPressPanel");
		Assert.True(PurchaseManager.IsPurchased(0));
		Assert.Contains("scenario_all", Receipt());
		Assert.All(Panels(store), p => Assert.True(ShowsPurchased(p)));
		Assert.All(Enumerable.Range(0, 5), e => Assert.True(EpisodeSelect.IsSelectableEpisode(e)));

		var done = Top();
		Assert.Equal(Localization.Get("DIALOG_PURCHASE_SUCCESS_ALL_SCENARIO"), Message(done));
		Tap(done, "OnTapButtonOK");
		// After OK, 30 frames pass before the store is checked, so it has time to close; the close
		// then reports Back exactly once.
		StandIn.Frame(30);
		Assert.False(ScreenPurchase.IsOpen);
		Assert.Equal(new[] { Dialog.ButtonTypes.Back }, closed);
	}

	// One episode: its own index reaches the caller, and Yes starts that scenario.
	[Fact]
	public void PaidOneEpisode_YesStartsThatScenario()
	{
		Setup();
		InAppBillingPlugin.MarkPaid(IAPProduct.IDList[(int)BillingItemName.Scenario_4]);
		var store = Open(id => bought = id);

		Tap(Panels(store)[(int)BillingItemName.Scenario_4], "OnPressPanel");
		// Scenario_4 has enum value 3, so the caller receives the enum index and not a product
		// string.
		Assert.Equal(3, bought);
		Assert.Equal(new[] { false, false, false, true, false }, Panels(store).Select(ShowsPurchased));
		var ask = Top();
		Assert.Equal(Localization.Get("DIALOG_PURCHASE_SUCCESS_ONE_SCENARIO"), Message(ask));

		Tap(ask, "OnTapButtonYes");
		// Up to 60 frames are advanced, stopping as soon as the Game scene is active.
		for (int i = 0; i < 60 && SceneManager.GetActiveScene().name != "Game"; i++) StandIn.Frame();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Equal(3, SaveData.PlayData.GameFlag.ScenarioNum);
		// When Yes starts the game, the store's close reports Purchase instead of Back.
		Assert.Equal(new[] { Dialog.ButtonTypes.Purchase }, closed);
	}

	// Restore: owned products set their flags once each in the receipt; every single episode owned marks "All" too.
	[Fact]
	public void RestoreOwned_SetsFlags_ReceiptOncePerProduct()
	{
		Setup();
		// Products 1 to 4 are marked paid, and product 0, the all-episodes product, is not.
		for (int i = 1; i < 5; i++) InAppBillingPlugin.MarkPaid(IAPProduct.IDList[i]);
		var store = Open(id => bought = id);

		Tap(store, "OnTapRestoreButton");
		Assert.Equal(Localization.Get("DIALOG_RESTORE_SUCCESS"), Message(Top()));
		// Product 0's own flag stays off, yet IsPurchasedScenarioAll is true because every single
		// episode is owned.
		Assert.False(PurchaseManager.IsPurchased(0));
		Assert.True(PurchaseManager.IsPurchasedScenarioAll());
		Assert.All(Panels(store), p => Assert.True(ShowsPurchased(p)));
		string receipt = Receipt();
		// Four non-empty lines, one for each restored product.
		Assert.Equal(4, receipt.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);

		Tap(Top(), "OnTapButtonOK");
		// Running a second restore must leave the receipt unchanged, with no duplicate lines;
		// bought staying -1 shows that restore never calls the purchase callback.
		Tap(store, "OnTapRestoreButton");
		Assert.Equal(receipt, Receipt());
		Assert.Equal(-1, bought);
	}

	// Restore: of the plug-in's answer, only a purchase in state Purchased sets its flag and enters the receipt.
	[Fact]
	public void RestoreAnswer_RefundedPurchaseNotKept()
	{
		Setup();
		var store = Open(id => bought = id);
		var receiver = UnityEngine.Object.FindObjectOfType<IABReceiver>();
		receiver.gameObject.SetActive(false);   // the plug-in's answer is still on its way
		Tap(store, "OnTapRestoreButton");
		// The receiver is active again before queryInventorySucceeded is called directly with an
		// answer built by hand.
		receiver.gameObject.SetActive(true);
		// Builds one purchase entry for product i with the given purchaseState and an empty
		// signature.
		Func<int, int, string> owned = (i, state) => "{\"purchaseData\":{\"productId\":\"" + IAPProduct.IDList[i] +
			"\",\"purchaseState\":" + state + "},\"signature\":\"\"}";
		// Product 1 is sent with state 0 and product 2 with state 2, which another test shows is
		// read as Refunded.
		receiver.queryInventorySucceeded("[" + owned(1, 0) + "," + owned(2, 2) + "]");

		Assert.Equal(Localization.Get("DIALOG_RESTORE_SUCCESS"), Message(Top()));
		Assert.True(PurchaseManager.IsPurchased(1));
		Assert.False(PurchaseManager.IsPurchased(2));
		Assert.Contains(IAPProduct.IDList[1], Receipt());
		Assert.DoesNotContain(IAPProduct.IDList[2], Receipt());
	}

	// The stand-in's JSON through IABReceiver to the sku, result, purchase and inventory events.
	[Fact]
	public void PluginJson_ReachesSkuResultPurchaseAndInventoryEvents()
	{
		// There is no Boot here, only the device and the receiver, so the plugin calls below go
		// straight to IABReceiver's static events.
		Fresh();
		IabSkuDetail[] skus = null;
		IabResult failed = null;
		IabPurchase purchase = null;
		IabPurchase[] owned = null;
		Action<IabSkuDetail[]> onSkus = d => skus = d;
		Action<IabResult> onFailed = r => failed = r;
		Action<IabPurchase> onBought = p => purchase = p;
		Action<IabPurchase[]> onOwned = p => owned = p;
		// These events are static, so they are removed in finally; otherwise they would stay
		// subscribed and catch messages from later tests.
		IABReceiver.querySkuDetailsSucceededEvent += onSkus;
		IABReceiver.purchaseFailedEvent += onFailed;
		IABReceiver.purchaseSucceededEvent += onBought;
		IABReceiver.queryInventorySucceededEvent += onOwned;
		try
		{
			IABPlugin.init();
			IABPlugin.querySkuDetails(IAPProduct.IDList);
			// The product is not yet paid, so this purchase raises the failure event with
			// USER_CANCELED, and purchase stays null.
			IABPlugin.purchaseProduct(IAPProduct.IDList[3], "payload");
			Assert.Null(purchase);
			InAppBillingPlugin.MarkPaid(IAPProduct.IDList[3]);
			IABPlugin.purchaseProduct(IAPProduct.IDList[3], "payload");
			IABPlugin.queryInventory(IAPProduct.IDList);
		}
		finally
		{
			IABReceiver.querySkuDetailsSucceededEvent -= onSkus;
			IABReceiver.purchaseFailedEvent -= onFailed;
			IABReceiver.purchaseSucceededEvent -= onBought;
			IABReceiver.queryInventorySucceededEvent -= onOwned;
		}
		// The sku details come back in IDList order; their price text "$3.99" has no space, unlike
		// the store's label "$ 3.99".
		Assert.Equal(IAPProduct.IDList, skus.Select(s => s.ProductId));
		Assert.Equal("$3.99", skus[3].Price);
		Assert.Equal("USD", skus[3].PriceCurrencyCode);
		Assert.Equal((int)IabResult.ResultCode.BILLING_RESPONSE_RESULT_USER_CANCELED, failed.Response);
		Assert.False(failed.IsSuccess);
		// IDList[3] is "scenario_4", and the payload given to purchaseProduct comes back as
		// DeveloperPayload.
		Assert.Equal("scenario_4", purchase.ProductId);
		Assert.Equal("payload", purchase.DeveloperPayload);
		Assert.Equal(IabPurchase.PurchaseStateKind.Purchased, purchase.PurchaseState);
		Assert.NotEqual(0, purchase.PurchaseTime);
		Assert.Equal("scenario_4", Assert.Single(owned).ProductId);
	}

	/// <summary>
	/// Each failure message is paired with the static event it raises. An empty object gives
	/// Response -1000 with an empty Message, while response 7 with message "owned" formats as
	/// "response=7 message=owned".
	/// </summary>
	[Theory]
	[InlineData("purchaseFailed", "purchaseFailedEvent")]
	[InlineData("querySkuDetailsFailed", "querySkuDetailsFailedEvent")]
	[InlineData("queryInventoryFailed", "queryInventoryFailedEvent")]
	[InlineData("consumePurchaseFailed", "consumePurchaseFailedEvent")]
	public void FailureWithoutKeys_IsMinus1000WithEmptyMessage(string method, string eventName)
	{
		var receiver = Fresh();
		var results = new List<IabResult>();
		Action<IabResult> handler = results.Add;
		// Each event is found by name through reflection and given a null target because it is
		// static.
		EventInfo e = typeof(IABReceiver).GetEvent(eventName);
		e.AddEventHandler(null, handler);
		try
		{
			// SendMessage delivers by method name, which is how the receiver is reached here.
			receiver.SendMessage(method, "{}");
			receiver.SendMessage(method, "{\"response\":7,\"message\":\"owned\"}");
		}
		finally
		{
			e.RemoveEventHandler(null, handler);
		}
		Assert.Equal(-1000, results[0].Response);
		Assert.Equal(string.Empty, results[0].Message);
		Assert.False(results[0].IsSuccess);
		Assert.Equal("response=7 message=owned", results[1].ToString());
	}

	// Purchase data: missing keys keep defaults, "token" wins over "purchaseToken"; unheard messages are dropped unparsed.
	[Fact]
	public void PurchaseData_MissingKeysKeepDefaults_TokenWins()
	{
		var receiver = Fresh();
		receiver.purchaseSucceeded("not json");
		IabPurchase empty = null;
		IabPurchase[] owned = null;
		Action<IabPurchase> onBought = p => empty = p;
		Action<IabPurchase[]> onOwned = p => owned = p;
		IABReceiver.purchaseSucceededEvent += onBought;
		IABReceiver.queryInventorySucceededEvent += onOwned;
		try
		{
			// An empty object still raises the event, with every field left at its default.
			receiver.purchaseSucceeded("{}");
			// Both purchaseToken "a" and token "b" are present, and the test expects "b"; the
			// signature is read from the outer object, not from purchaseData.
			receiver.queryInventorySucceeded("[{\"purchaseData\":{\"productId\":\"p\",\"purchaseState\":2,\"purchaseTime\":5," +
				"\"purchaseToken\":\"a\",\"token\":\"b\"},\"signature\":\"s\"}]");
		}
		finally
		{
			IABReceiver.purchaseSucceededEvent -= onBought;
			IABReceiver.queryInventorySucceededEvent -= onOwned;
		}
		Assert.Equal(string.Empty, empty.OriginalJson);
		Assert.Equal(string.Empty, empty.Signature);
		Assert.Null(empty.ProductId);
		Assert.Equal(0, empty.PurchaseTime);
		var restored = Assert.Single(owned);
		Assert.Equal("p", restored.ProductId);
		Assert.Equal(IabPurchase.PurchaseStateKind.Refunded, restored.PurchaseState);
		Assert.Equal(5, restored.PurchaseTime);
		Assert.Equal("b", restored.PurchaseToken);
		Assert.Equal("s", restored.Signature);
	}
}
