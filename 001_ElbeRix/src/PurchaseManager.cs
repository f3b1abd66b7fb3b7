using ElbeRix.Unity;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GKJ1Purchase;

/// <summary>
/// 課金マネージャ. Asks the billing plugin through IABPlugin, hears its answers through IABReceiver
/// and hands them to the store dialog it opened. Bought and restored products set their
/// OptionalDataManager flags and are kept in the local receipt.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	static PurchaseManager instance;

	ScreenPurchase screenPurchase;
	Action<int> didPurchase;
	Action<Dialog.ButtonTypes> didClose;
	Action didPurchaseFail;
	Action didRestoreFail;

	//シーン上に存在しない場合作る
	public static PurchaseManager SharedInstance
	{
		get { return MCService.Get(ref instance); }
	}

	/// <summary>
	/// i is a BillingItemName.
	/// </summary>
	public static bool IsPurchased(int i)
	{
		return AppCore.SharedInstance.OptionalData.GetFlagFromId(IAPProduct.IDList[i]);
	}

	/// <summary>
	/// True when every single-episode item is bought.
	/// </summary>
	public static bool IsPurchasedScenarioAll()
	{
		for (int i = (int)BillingItemName.Scenario_2; i < (int)BillingItemName.Max; i++)
		{
			if (!IsPurchased(i))
				return false;
		}
		return true;
	}

	void Awake()
	{
		// Made on first use, well after the first scene's Awake, so the plugin can write its prefs.
		IABPlugin.init();
	}

	/// <summary>
	/// Asks the store for the products' details, then opens the store dialog with them. didPurchase
	/// gets the bought item's BillingItemName; the fail callbacks run when their message is closed.
	/// </summary>
	public void OpenPurchaseWindow(Action<int> didPurchase, Action<Dialog.ButtonTypes> didClose, Action didPurchaseFail, Action didRestoreFail)
	{
		this.didPurchase = didPurchase;
		this.didClose = didClose;
		this.didPurchaseFail = didPurchaseFail;
		this.didRestoreFail = didRestoreFail;

		Listen(true);
		IABPlugin.querySkuDetails(IAPProduct.IDList);
	}

	public void PurchaseRequest(ProductInfo productInfo)
	{
		Listen(true);
		IABPlugin.purchaseProduct(productInfo.ProductIdentifier);
	}

	/// <summary>
	/// 購入済みアイテムの復元: every product the store says is owned.
	/// </summary>
	public void Restore()
	{
		Listen(true);
		IABPlugin.queryInventory(IAPProduct.IDList);
	}

	void OnQuerySkuDetailsSucceeded(IabSkuDetail[] skuDetails)
	{
		Listen(false);
		List<ProductInfo> productInfoList = skuDetails.Select(skuDetail => new ProductInfo(skuDetail)).ToList();
		screenPurchase = ScreenPurchase.Open(productInfoList, didClose, didPurchase);
	}

	void OnQuerySkuDetailsFailed(IabResult result)
	{
		Listen(false);
		// Without the store's details there is nothing to sell, so no dialog opens.
		SystemDialog.OpenSimpleOkDialog(Localization.Get("DIALOG_PURCHASE_FAILED"), didPurchaseFail);
	}

	void OnPurchaseSucceeded(IabPurchase purchase)
	{
		Listen(false);
		Keep(purchase);
		screenPurchase.PurchaseSuccess(purchase.ProductId);
	}

	void OnPurchaseFailed(IabResult result)
	{
		Listen(false);
		screenPurchase.PurchaseFail(StoreKitEventListener.ErrorType.PurchaseFailed, didPurchaseFail);
	}

	void OnQueryInventorySucceeded(IabPurchase[] purchases)
	{
		Listen(false);
		foreach (IabPurchase purchase in purchases)
		{
			Keep(purchase);
		}
		screenPurchase.RestoreSuccess();
	}

	void OnQueryInventoryFailed(IabResult result)
	{
		Listen(false);
		screenPurchase.RestoreFail(result.ToString(), didRestoreFail);
	}

	/// <summary>
	/// The receiver's events are static: they are heard from a request until its answer.
	/// </summary>
	void Listen(bool listen)
	{
		IABReceiver.querySkuDetailsSucceededEvent -= OnQuerySkuDetailsSucceeded;
		IABReceiver.querySkuDetailsFailedEvent -= OnQuerySkuDetailsFailed;
		IABReceiver.purchaseSucceededEvent -= OnPurchaseSucceeded;
		IABReceiver.purchaseFailedEvent -= OnPurchaseFailed;
		IABReceiver.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		IABReceiver.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		if (!listen)
			return;
		IABReceiver.querySkuDetailsSucceededEvent += OnQuerySkuDetailsSucceeded;
		IABReceiver.querySkuDetailsFailedEvent += OnQuerySkuDetailsFailed;
		IABReceiver.purchaseSucceededEvent += OnPurchaseSucceeded;
		IABReceiver.purchaseFailedEvent += OnPurchaseFailed;
		IABReceiver.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		IABReceiver.queryInventoryFailedEvent += OnQueryInventoryFailed;
	}

	/// <summary>
	/// Sets the product's flag and adds its purchase data to the receipt, one line per purchase.
	/// A canceled or refunded purchase is not kept.
	/// </summary>
	static void Keep(IabPurchase purchase)
	{
		if (purchase.PurchaseState != IabPurchase.PurchaseStateKind.Purchased)
			return;
		OptionalDataManager optionalData = AppCore.SharedInstance.OptionalData;
		optionalData.GetDataFromId(purchase.ProductId).SetFlag(true);

		string receipt = optionalData.GetLocalReceipt();
		if (!receipt.Contains(purchase.OriginalJson))
		{
			optionalData.SaveLocalReceipt(receipt + purchase.OriginalJson + "\n");
		}
	}
}
