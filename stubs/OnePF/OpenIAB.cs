// Stand-in for the OpenIAB billing plug-in (OnePF). No store is reached and nothing is paid: init answers that
// billing is supported, and a purchase answers unpaid through purchaseFailedEvent. Only a test sets
// payForTest; then a purchase of a mapped SKU succeeds, the inventory query returns it and consuming removes it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku;
	}

	public class Inventory
	{
		internal Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase> ();

		public bool HasPurchase (string sku)
		{
			return purchases.ContainsKey (sku);
		}

		public Purchase GetPurchase (string sku)
		{
			return purchases [sku];
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported () { billingSupportedEvent (); }
		internal static void QueryInventorySucceeded (Inventory inventory) { queryInventorySucceededEvent (inventory); }
		internal static void PurchaseSucceeded (Purchase purchase) { purchaseSucceededEvent (purchase); }
		internal static void PurchaseFailed (int code, string message) { purchaseFailedEvent (code, message); }
		internal static void ConsumePurchaseSucceeded (Purchase purchase) { consumePurchaseSucceededEvent (purchase); }
	}

	public static class OpenIAB
	{
		/// <summary>
		/// Only a test sets this, to see a paid purchase through.
		/// </summary>
		public static bool payForTest;
		static Dictionary<string, string> storeSkus = new Dictionary<string, string> ();
		static Inventory owned = new Inventory ();

		public static void mapSku (string sku, string storeName, string storeSku)
		{
			storeSkus [sku] = storeName + "/" + storeSku;
		}

		/// <summary>
		/// The options are ignored and billingSupportedEvent is raised during this call, whereas
		/// the OpenIAB plug-in answers through that event later, once the store service replies.
		/// </summary>
		public static void init (Options options)
		{
			OpenIABEventManager.BillingSupported ();
		}

		public static void purchaseProduct (string sku, string developerPayload)
		{
			if (!payForTest)
				OpenIABEventManager.PurchaseFailed (1, "the billing stand-in takes no payment");
			else if (!storeSkus.ContainsKey (sku))
				OpenIABEventManager.PurchaseFailed (4, "no such SKU: " + sku);
			else {
				owned.purchases [sku] = new Purchase { Sku = sku };
				OpenIABEventManager.PurchaseSucceeded (owned.purchases [sku]);
			}
		}

		/// <summary>
		/// The inventory is built at once from purchases made here, for the asked SKUs only,
		/// whereas the plug-in queries the store and replies later.
		/// </summary>
		public static void queryInventory (string[] skus)
		{
			Inventory inventory = new Inventory ();
			foreach (string sku in skus.Where (owned.HasPurchase))
				inventory.purchases [sku] = owned.purchases [sku];
			OpenIABEventManager.QueryInventorySucceeded (inventory);
		}

		public static void consumeProduct (Purchase purchase)
		{
			owned.purchases.Remove (purchase.Sku);
			OpenIABEventManager.ConsumePurchaseSucceeded (purchase);
		}
	}
}
