/*
 * Runs an OpenIAB billing flow for Google Play consumables. Start maps the configured SKUs and
 * starts OpenIAB. PurchaseItem records the SKU and an optional callback, then starts a purchase.
 * When the purchase succeeds, the inventory is queried for that SKU. When the inventory arrives,
 * the purchase is consumed and the callback is told. The pending SKU, callback and inventory are
 * static, so every instance shares them.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;
using OnePF;

namespace TorlaRa{
	public class AndroidInAppPurchases : MonoBehaviour{
		public string[] SKUs;
		bool _isInitialized = false;
        public string googlePublicKey;

		/// <summary>
		/// Each handler is removed before it is added again, so it stays subscribed only once even
		/// if OnEnable runs twice without OnDisable in between.
		/// </summary>
		void OnEnable() {
			Debug.Log("InAppPurchases::Removing Events..");

			// Remove all event handlers 
			OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

			// Add all event handlers 
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
			
			Debug.Log("InAppPurchases::Adding Events..");
		}

		/// <summary>
		/// Unsubscribing keeps the static event manager from calling into a disabled component.
		/// </summary>
		void OnDisable() {
			// Remove all event handlers 
			OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

			Debug.Log("InAppPurchases::Removing Events..");
		}
		
		/// <summary>
		/// Stays null until the first inventory query succeeds, then holds the latest inventory for
		/// later consumes.
		/// </summary>
		static Inventory _inventory = null;	

		// Use this for initialization
		void Start () {
			for(int i = 0; i < SKUs.Length; i++){
				// Each SKU maps to the same name on the Google store.
				OpenIAB.mapSku(SKUs[i], OpenIAB_Android.STORE_GOOGLE, SKUs[i]);
			}
			
			var options = new Options();
            // Times are in milliseconds: 20 * 1000 gives 20 seconds for inventory checks and 10 *
            // 1000 gives 10 seconds for store discovery.
            options.checkInventoryTimeoutMs = 20 * 1000;
            options.discoveryTimeoutMs = 10 * 1000;
            // Inventory is not loaded at startup; it is queried only after a purchase succeeds.
            options.checkInventory = false;

            // Verify purchase signatures against the store keys below.
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;

            // Store keys for verification. If no keys specified, you can only use Android Market billing.
            // Format: {OpenIAB.STORE_GOOGLE, publicKey}, {OpenIAB.STORE_AMAZON, ""}
            options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, googlePublicKey } };

            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

			// Runs only after every option is set; the billing events below report the result.
			OpenIAB.init(options);
		}

		/// <summary>
		/// Asks for a single SKU; the answer comes through queryInventorySucceededEvent or
		/// queryInventoryFailedEvent.
		/// </summary>
		private static void QueryInventory(string sku){
			Debug.Log("InAppPurchases::QueryInventory");
			OpenIAB.queryInventory(new string[] { sku });
		}

		/// <summary>
		/// Only one pending purchase is tracked, so a second PurchaseItem call before the first
		/// completes replaces the SKU.
		/// </summary>
		private static string mCurrentPurchasedItem;
		private static IinAppPurchaseEvents callbackObj = null;

		public static void PurchaseItem(string sku, MonoBehaviour context){
			
			Debug.Log("InAppPurchases::PurchaseItem");
			
			// A null context keeps the previous callback; a context that does not implement
			// IinAppPurchaseEvents clears it through the as cast.
			if(context != null){
				callbackObj = context as IinAppPurchaseEvents;
			}

			mCurrentPurchasedItem = sku;
			OpenIAB.purchaseProduct(sku, string.Empty);
		}

		private static void mConsumeProduct(string sku){

			// Does nothing until an inventory holding a purchase of sku has arrived; success is
			// reported as soon as the consume request is sent, before
			// consumePurchaseSucceededEvent.
			if(_inventory != null && _inventory.HasPurchase(sku)){
				OpenIAB.consumeProduct(_inventory.GetPurchase(sku));

				Debug.Log("InAppPurchases::consumeProduct");
				if(callbackObj != null){
					callbackObj.PurchaseSuccessful(sku);
					Debug.Log("InAppPurchases::callbackObj.PurchaseSuccessful");
				}
			}
		}

		void billingSupportedEvent() {
			_isInitialized = true;
		}

		void billingNotSupportedEvent(string error) {
			Debug.Log("Billing not Supported. With Error::" + error);
		}

		static void queryInventorySucceededEvent(Inventory inventory) {

			// A null inventory is ignored, which keeps the old inventory and consumes nothing.
			if(inventory != null){
				_inventory = inventory;
                mConsumeProduct(mCurrentPurchasedItem);
			}
		}

		void queryInventoryFailedEvent(string error) {
			Debug.Log("queryInventoryFailedEvent Failed. With Error::"+error);
		}

		static void purchaseSucceededEvent(Purchase purchase) {
			// The SKU comes from mCurrentPurchasedItem, not from purchase; the inventory is
			// refreshed so that mConsumeProduct can find the new purchase.
			QueryInventory(mCurrentPurchasedItem);
		}

		void purchaseFailedEvent(int errorCode, string errorMessage) {
			Debug.Log("purchaseFailedEvent Failed. With Error::"+errorMessage);
		}

		/// <summary>
		/// Left empty because mConsumeProduct has already reported success.
		/// </summary>
		void consumePurchaseSucceededEvent(Purchase purchase) {
		}

		void consumePurchaseFailedEvent(string error) {
			Debug.Log("consumePurchaseFailedEvent Failed. With Error::"+error);
		}
	}

}
