/*
 * Shows the purchase dialog, with one panel per product, and reacts to store results. Open builds
 * the dialog, binds each ProductInfo to a panel and keeps the instance in a static field until a
 * close fade ends. PurchaseSuccess, PurchaseFail, RestoreSuccess and RestoreFail are public entry
 * points for results. Each of them refreshes panel states from PurchaseManager or opens a result
 * dialog. Closing either fades back or, after an episode purchase, stores the scenario number and
 * enters it.
 */
using static GKJ1;
using ElbeRix.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Widget;
using UnityEngine;

namespace GKJ1Purchase
{
	public class ScreenPurchase : Dialog
	{
		[SerializeField] PurchaseItemPanel[] purchasePanels;
		[SerializeField] GameObject tapCollider;
		[SerializeField] UIPanel ScrolGridPanel;

		/// <summary>
		/// Set in Open and cleared only when a close fade finishes, so IsOpen stays true during
		/// that fade.
		/// </summary>
		static ScreenPurchase m_screenPurchase;
		System.Action<int> m_purchase_success;

		public static bool IsOpen{ get{ return m_screenPurchase != null; }}

		public static ScreenPurchase Open(List<ProductInfo> productInfoList, System.Action<Dialog.ButtonTypes> closeEvent, System.Action<int> purchase_success)
		{
			ScreenPurchase screenPurchase = Dialog.Open<ScreenPurchase>((int)Depth.PurchaseWindow, true, true, 0.5f);

			screenPurchase.Init(productInfoList,purchase_success);
			screenPurchase.OnCloseEvent += closeEvent;

			m_screenPurchase = screenPurchase;	

			return screenPurchase;
		}

		void Init(List<ProductInfo> productInfoList, System.Action<int> purchase_success)
		{
			tapCollider.SetActive(false);

			// Draws the scroll panel one depth above the dialog panel.
			ScrolGridPanel.depth = base.uiPanel.depth + 1;

			foreach(ProductInfo item in productInfoList)
			{
				// Matches on DispOrder; First throws InvalidOperationException if no panel's item
				// name value equals it.
				var panel = purchasePanels.First(p => (int)p.GetItemName() == item.DispOrder);
				panel.Init(DidTapPurchaseItemEvent);
				panel.SetProductInfo(item);
			}

			UpdatePurchasePanel();

			m_purchase_success = purchase_success;
		}

		void UpdatePurchasePanel()
		{
			for (int i = 0; i < purchasePanels.Length; i++)
			{
				var productInfo = purchasePanels[i].GetProductInfo();

				if (productInfo == null)
					continue;

				// The panel index serves as the purchase item ID.
				bool isPurchased = PurchaseManager.IsPurchased(i);

				// Item 0 covers all episodes. Panel 0 also counts as bought via
				// IsPurchasedScenarioAll, and any other panel counts as bought once item 0 is
				// owned; e.g. buying item 0 marks every panel purchased.
				if (i == 0)
					isPurchased |= PurchaseManager.IsPurchasedScenarioAll();
				else
					isPurchased |= PurchaseManager.IsPurchased(0);

				if (isPurchased)
					purchasePanels[i].SetPurchased();
				else
					purchasePanels[i].SetPrice();
			}

		}
			
		public void PurchaseSuccess(string id)
		{
			var item = purchasePanels.First(p => p.GetProductInfo().ProductIdentifier == id);
			ProductInfo productInfo = item != null ? item.GetProductInfo() : null;

			if (item != null &&  productInfo != null)
			{
				item.GetProductInfo().SetPurchaseState(didPurchase: true);
			}

			UpdatePurchasePanel();

			// Index of the product ID in IAPProduct.IDList, or -1 if absent; 0 means the
			// all-episodes item.
			int purchasedScenarioNum = Array.FindIndex(IAPProduct.IDList, i => i == id);

			if (purchasedScenarioNum == 0)
			{
				SystemDialog.OpenSimpleOkDialog(Localization.Get("DIALOG_PURCHASE_SUCCESS_ALL_SCENARIO"), () =>
				{
					Close(Dialog.ButtonTypes.Back, 0);
				});
			}
			else
			{
				// Yes closes and jumps into the purchased episode; No leaves the dialog open.
				SystemDialog.OpenSimpleYesNoDialog(Localization.Get("DIALOG_PURCHASE_SUCCESS_ONE_SCENARIO"), () =>
				{
					Close(ButtonTypes.Purchase, (byte)purchasedScenarioNum);
				}, () =>
				{
				});
			}

			// The callback fires as soon as the result dialog opens, before the user answers it.
			if(m_purchase_success != null)
				m_purchase_success (purchasedScenarioNum);

		}

		public void PurchaseFail(StoreKitEventListener.ErrorType errorType, System.Action didEnd = null)
		{
			SystemDialog.OpenSimpleOkDialog(Localization.Get("DIALOG_PURCHASE_FAILED"), didEnd);
		}

		public void RestoreSuccess()
		{
			// Each bound product re-reads its purchased state before the panels are redrawn.
			for(int i =0; i<purchasePanels.Length;i++)
			{
				var productInfo = purchasePanels[i].GetProductInfo();

				if (productInfo != null)
				{
					productInfo.UpdatePurchasedState();
				}
			}

			UpdatePurchasePanel();

			SystemDialog.OpenSimpleOkDialog(Localization.Get("DIALOG_RESTORE_SUCCESS"), () =>
			{
			});
		}


		public void RestoreFail(string error, System.Action didEnd)
		{
			// The failure dialog opens first; states are still refreshed, since a restore may have
			// partly succeeded.
			SystemDialog.OpenSimpleOkDialog (Localization.Get("DIALOG_RESTORE_FAILED"), didEnd);

			for (int i = 0; i < purchasePanels.Length; i++)
			{
				var productInfo = purchasePanels[i].GetProductInfo();

				if (productInfo != null)
				{
					productInfo.UpdatePurchasedState();
				}
			}

			UpdatePurchasePanel();
		}

		void Close(Dialog.ButtonTypes tapButton, byte purchasedScenarioNum = 0)
		{
			if(tapButton == Dialog.ButtonTypes.Back)
			{
				// Blocks taps while the fade runs.
				tapCollider.SetActive(true);

				StepFade.Out(Color.black, 2).FadeEndEvent += () =>
				{
					base.Close(tapButton);
					m_screenPurchase = null;
					StepFade.In(fadeTime: 2);
				};
			}

			if(tapButton == Dialog.ButtonTypes.Purchase)
			{
				// The scenario number is stored before the fade so GotoScenario uses it; the
				// dialog closes only after that.
				AppCore.SharedInstance.Gkj1.SetScenarioNum(purchasedScenarioNum);

				StepFade.Out(Color.black, 2).FadeEndEvent += () =>
				{
					AppCore.SharedInstance.Gkj1.GotoScenario();

					base.Close(tapButton);
					m_screenPurchase = null;
				};
			}
		}

		public void OnTapBackButton()
		{
			AppCore.PlaySE(SE.GameSe.BackButton);
			Close(Dialog.ButtonTypes.Back);
		}

		public void OnTapRestoreButton()
		{
			AppCore.PlaySE(SE.GameSe.DefaultButton);
			PurchaseManager.SharedInstance.Restore();
		}

		void DidTapPurchaseItemEvent(ProductInfo productInfo)
		{
			AppCore.PlaySE(SE.GameSe.DefaultButton);

			// Results return through the public success and failure methods above.
			PurchaseManager.SharedInstance.PurchaseRequest(productInfo);
		}


	}
}
