using System;

namespace GKJ1Purchase {

	/// <summary>
	/// One product of the store dialog: the store's details and whether it is bought.
	/// </summary>
	public class ProductInfo {

		public ProductInfo (IabSkuDetail skuDetail) {
			ProductIdentifier	= skuDetail.ProductId;
			Price				= skuDetail.Price;
			CurrencySign		= skuDetail.PriceCurrencyCode;
			// The panel of the BillingItemName at the product's place in IDList shows it.
			DispOrder			= Array.IndexOf(IAPProduct.IDList, ProductIdentifier);
			UpdatePurchasedState ();
		}

		public string ProductIdentifier { get; private set; }
		public string Price { get; private set; }
		public string CurrencySign { get; private set; }
		public int DispOrder { get; private set; }
		public bool IsPurchased { get; private set; }

		public void SetPurchaseState (bool didPurchase) {
			IsPurchased = didPurchase;
		}

		public void UpdatePurchasedState () {
			IsPurchased = PurchaseManager.IsPurchased(DispOrder);
		}
	}
}
