// Stand-in for the in-app billing plugin (the Java class jp.co.meldavel.inappbillingplugin.InAppBillingPlugin
// over Google Play billing; not to be had here). It answers as the plugin does: through the receiver
// object's SendMessage, with the JSON that IABReceiver parses. Product details come from the catalogue
// stubdata/billing_catalogue.json. Nothing can be paid here: a purchase fails and the inventory is
// empty, unless a test's own call to MarkPaid says the product is paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace jp.co.meldavel.inappbillingplugin
{
	public class InAppBillingPlugin
	{
		static InAppBillingPlugin s_instance;
		static string s_receiver;
		// Product id -> purchase time (ms). Paid marks belong to one device: a new persistent folder
		// (StandIn.Reset) starts with nothing paid.
		static readonly Dictionary<string, long> s_paid = new Dictionary<string, long>();
		static string s_paidDevice;

		JsonArray m_catalogue;

		public static InAppBillingPlugin getInstance()
		{
			if (s_instance == null) s_instance = new InAppBillingPlugin();
			return s_instance;
		}

		public static void setReceiver(string receiver)
		{
			s_receiver = receiver;
		}

		// Tests only: the product counts as paid on this device from now on.
		public static void MarkPaid(string sku)
		{
			Paid[sku] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		static Dictionary<string, long> Paid
		{
			get
			{
				if (s_paidDevice != Application.persistentDataPath)
				{
					s_paid.Clear();
					s_paidDevice = Application.persistentDataPath;
				}
				return s_paid;
			}
		}

		public void init()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "stubdata", "billing_catalogue.json");
			m_catalogue = JsonNode.Parse(File.ReadAllText(path)).AsArray();
		}

		public void querySkuDetails(string[] skus)
		{
			var details = new JsonArray();
			foreach (JsonNode row in m_catalogue)
			{
				if (skus.Contains((string)row["productId"])) details.Add(row.DeepClone());
			}
			Send("querySkuDetailsSucceeded", details);
		}

		public void queryInventory(string[] skus)
		{
			var owned = new JsonArray();
			foreach (string sku in skus)
			{
				if (Paid.ContainsKey(sku)) owned.Add(Purchase(sku, string.Empty));
			}
			Send("queryInventorySucceeded", owned);
		}

		public void purchaseProduct(string sku, string developerPayload)
		{
			if (Paid.ContainsKey(sku))
			{
				Send("purchaseSucceeded", Purchase(sku, developerPayload));
				return;
			}
			// BILLING_RESPONSE_RESULT_USER_CANCELED: the payment was not made.
			Send("purchaseFailed", new JsonObject { ["response"] = 1, ["message"] = "Not paid." });
		}

		// A purchase as the plugin reports it: Google Play's purchase data and its signature.
		static JsonObject Purchase(string sku, string developerPayload)
		{
			return new JsonObject
			{
				["purchaseData"] = new JsonObject
				{
					["orderId"] = "GPA.standin." + sku,
					["productId"] = sku,
					["purchaseTime"] = Paid[sku],
					["purchaseState"] = 0,
					["developerPayload"] = developerPayload,
					["purchaseToken"] = "token." + sku,
				},
				["signature"] = string.Empty,
			};
		}

		static void Send(string method, JsonNode json)
		{
			// As UnitySendMessage: an answer to a receiver that is not in the scene is dropped.
			GameObject receiver = GameObject.Find(s_receiver);
			if (receiver != null) receiver.SendMessage(method, json.ToJsonString());
		}
	}
}
