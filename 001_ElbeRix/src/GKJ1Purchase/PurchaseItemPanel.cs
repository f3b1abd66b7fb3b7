/*
 * Shows one purchasable item as either its price or a purchased mark, and passes taps on it to a
 * callback. Init stores the callback. SetProductInfo stores the product and picks SetPrice, which
 * enables buying, or SetPurchased, which disables it. OnPressPanel forwards the stored product
 * only while buying is enabled.
 */
using UnityEngine;
using System;

namespace GKJ1Purchase{
	public class PurchaseItemPanel : MonoBehaviour {

		[SerializeField]
		private BillingItemName itemName; // ここでItemを取得する
		[SerializeField]
		private UILabel priceLabel;
		[SerializeField]
		private UISprite purchasedSprite;
		[SerializeField]
		private UIButton purchaseButton;

		private Action<ProductInfo> m_didTapEvent;
		private ProductInfo m_productInfo;
		/// <summary>
		/// Starts false, so taps are ignored until SetPrice runs.
		/// </summary>
		private bool canPurchase = false;

		public BillingItemName GetItemName () {
			return itemName;
		}

		public ProductInfo GetProductInfo () {
			return m_productInfo;
		}

		public void Init (System.Action<ProductInfo> didTapEvent) {
			m_didTapEvent 	= didTapEvent;
		}

		public void SetProductInfo (ProductInfo productInfo) {
			m_productInfo = productInfo;
			if (productInfo.IsPurchased) {
				SetPurchased ();
			} else {
				SetPrice ();
			}
		}

		public void SetPrice () {
			var currencySign	= m_productInfo.CurrencySign;
            var price			= m_productInfo.Price;
			canPurchase = true;
            // Puts a space after the currency sign, so "¥120" becomes "¥ 120".
            price			= price.Replace("¥", "¥ ");
            price			= price.Replace("$", "$ ");
			priceLabel.text	= price;
			priceLabel.gameObject.SetActive(true);
			purchasedSprite.gameObject.SetActive(false);
		}

		public void SetPurchased () {
			canPurchase = false;
			priceLabel.gameObject.SetActive(false);
			purchasedSprite.gameObject.SetActive(true);
		}
		
		public void OnPressPanel ()
		{
			if(!canPurchase) {
				return;
			}
			// すでに課金している場合はイベント発火させない
			if (m_didTapEvent != null && !PurchaseManager.IsPurchased((int)itemName))
			{
				// Also needs a registered callback and PurchaseManager's answer for itemName cast
				// to int.
				m_didTapEvent (m_productInfo);
			}
		}
	}
}
