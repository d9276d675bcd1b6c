/*
 * Wraps Unity IAP for a single in-app product whose id comes from the game manager's app
 * definition. Start registers that product and initializes purchasing with this component as
 * listener; OnInitialized stores the controller and extension provider in static fields and marks
 * the store available, which gates buying, pricing and restoring. Purchases flow from AskToBuy
 * through a parental gate to BuyProductID, and the store's ProcessPurchase callback validates the
 * receipt locally before OnPurchaseSuccess persists the unlock, sets the full-version flag and
 * raises onStorePurchaseSuccess. Restores use Apple's restore call on Apple platforms and local
 * receipt validation on Android.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System;
using UnityEngine.Purchasing.Security;

namespace ZenraNia {

	public class StoreKit : MonoBehaviour, IStoreListener {
		/// <summary>
		/// Becomes true only in OnInitialized; nothing in this class sets it back to false.
		/// </summary>
		public bool isStoreAvailable { get; private set; }
		public bool debugStoreKit;
		public Action onStorePurchaseSuccess;
		public Action onStoreRefund;

		[Header (" --- Text Localizations --- ")]
		[Space (8)]
		public LocalizedTextCollection thankYouText;
		public LocalizedTextCollection messageText;
		public LocalizedTextCollection onlyForParentsText;
		public LocalizedTextCollection askToBuyText;
		public LocalizedTextCollection errorValidatingText;
		public LocalizedTextCollection storeNotAvailableText;
		public LocalizedTextCollection noText;
		public LocalizedTextCollection yesText;

		/// <summary>
		/// Static, so the controller is shared by every StoreKit instance; Start skips
		/// initialization once it is set.
		/// </summary>
		private static IStoreController storeController;
		private static IExtensionProvider storeExtensionProvider;

		private bool storeKitInitalized;
		/// <summary>
		/// Cleared when an Apple restore starts and set by ProcessPurchase; CheckIfRestoreSuccess
		/// reads it after the timeout.
		/// </summary>
		private bool isPurchaseFound;

		/// <summary>
		/// The restore callback below only logs, so a five-second timeout decides the outcome: if
		/// ProcessPurchase has not run by then, the loading window closes and a not-found message
		/// appears.
		/// </summary>
		IEnumerator CheckIfRestoreSuccess() {
			yield return new WaitForSeconds (5);

			if (!isPurchaseFound) {
				Singleton<UIController>.instance.loadingWindow.Close ();
				Singleton<UIController>.instance.infoTextWindow.Show (messageText.localizedText, "Purchases not found", null, null, null, null);
			}
		}

		/// <summary>
		/// Restores the purchases.
		/// </summary>
		public void RestorePurchases() {
			if (!isStoreAvailable) {
				if (debugStoreKit) {
					Debug.Log ("<color=green>StoreKit: Restore purchased failed. Not Initialized</color>");
				}
				return;
			}
			// On Apple platforms each restored transaction arrives through ProcessPurchase, which
			// sets isPurchaseFound and closes the loading window.
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (debugStoreKit) {
					Debug.Log ("<color=green>StoreKit: Restoring purchases</color>");
				}
				
				Singleton<UIController>.instance.loadingWindow.Show ();

				IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions> ();
				isPurchaseFound = false;
				// The timeout starts before RestoreTransactions so that it covers the whole
				// restore.
				StartCoroutine (CheckIfRestoreSuccess ());
				apple.RestoreTransactions ((result) => {
					if (debugStoreKit) {
						Debug.Log ("<color=green>StoreKit: Purchases retrieved, if this is the last message, no purchases found.</color>");
					}
				});
			} else if (Application.platform == RuntimePlatform.Android) {
				//Only purchase type non-consumable
				Product product = storeController.products.WithID (Singleton<GameManager>.instance.appDefinition.inAppId);
				// Android restore checks the receipt already held by the controller; a valid entry
				// for the app's in-app id unlocks directly, without ProcessPurchase or the loading
				// window.
				if (product.hasReceipt && HasValidReceipt (product.receipt)) {
					OnPurchaseSuccess ();
				} else {
					if (debugStoreKit) {
						Debug.Log ("<color=green>StoreKit: Restore purchased failed. No purchases found</color>");
					}
					Singleton<UIController>.instance.infoTextWindow.Show ("Error", "Not purchases found", null, null, null, null);
				}
			} else {
				if (debugStoreKit) {
					Debug.Log ("<color=green>StoreKit: Restore purchased failed. Not Supported</color>");
				}
			}
		}

		/// <summary>
		/// "No" leads to OnUserRefusedToBuy (more apps popup); "Yes" leads to OnUserAgreedToBuy,
		/// which shows the parental gate before buying.
		/// </summary>
		public void AskToBuy() {
			Singleton<UIController>.instance.infoTextWindow.Show(onlyForParentsText.localizedText, askToBuyText.localizedText, noText.localizedText,
				OnUserRefusedToBuy,
				yesText.localizedText,
				OnUserAgreedToBuy);
		}

		/// <summary>
		/// When the store is available but the product is missing or not purchasable, only a debug
		/// log is written and the user sees nothing.
		/// </summary>
		public void BuyProductID(string productId) {
			if (isStoreAvailable) {
				Product product = storeController.products.WithID (productId);
				if (product != null && product.availableToPurchase) {
					Singleton<UIController>.instance.loadingWindow.Show ();
					// The loading window opened above is closed later by ProcessPurchase or
					// OnPurchaseFailed.
					storeController.InitiatePurchase (product);
					if (debugStoreKit) {
						Debug.Log ("<color=green>StoreKit: Initializing Purchase</color>");
					}
				} else {
					if (debugStoreKit) {
						Debug.Log ("<color=green>StoreKit: Product not found / not available</color>");
					}
				}
			} else {
				Singleton<GameManager>.instance.analyticsKit.Post ("PurchaseProcess_StoreNoteAvailable");
				Singleton<UIController>.instance.infoTextWindow.Show (messageText.localizedText, storeNotAvailableText.localizedText, null, null, null, null);
				if (debugStoreKit) {
					Debug.Log ("<color=green>StoreKit: Buying product with Store not available</color>");
				}
			}
		}

		/// <summary>
		/// Returns the store's localized price string once initialized, otherwise the fallback
		/// label "Buy".
		/// </summary>
		public string GetProductPrice(string productID) {
			if (isStoreAvailable) {
				Product product = storeController.products.WithID (Singleton<GameManager>.instance.appDefinition.inAppId);
				return product.metadata.localizedPriceString;
			}
			return "Buy";
		}

		/// <summary>
		/// A receipt may list several purchases; any entry with the app's in-app id returns true.
		/// Validate throws IAPSecurityException for receipts that fail validation, and that case
		/// returns false.
		/// </summary>
		private bool HasValidReceipt(string receipt) {
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
			try {
				IPurchaseReceipt[] result = validator.Validate (receipt);
				foreach (IPurchaseReceipt pr in result) {
					if (pr.productID == Singleton<GameManager>.instance.appDefinition.inAppId) {
						return true;
					}
				}
			} catch (IAPSecurityException) {
				return false;
			}
			return false;
		}

		private void OnUserAgreedToBuy() {
			Singleton<GameManager>.instance.analyticsKit.Post ("BuyFullVersion_Agreed");
			// BuyProductID runs only from the parental gate's success callback.
			Singleton<UIController>.instance.parentalGate.Show ("BuyFullVersion", () => {
				BuyProductID(Singleton<GameManager>.instance.appDefinition.inAppId);
			});
		}

		private void OnUserRefusedToBuy() {
			Singleton<GameManager>.instance.analyticsKit.Post ("BuyFullVersion_Refused");
			Singleton<UIController>.instance.moreAppsPopup.Show ();
		}

		/// <summary>
		/// Overwrites the "Bundle" key with "refunded" and clears the full-version flag before
		/// raising onStoreRefund.
		/// </summary>
		private void OnPurchaseRefund() {
			Singleton<GameManager>.instance.analyticsKit.Post ("PurchaseProcess_Refunded");
			PlayerPrefs.SetString ("Bundle", "refunded");
			Singleton<GameManager>.instance.appDefinition.isFullVersion = false;
			if (onStoreRefund != null) {
				onStoreRefund ();
				if(debugStoreKit) {
					string log = "<color=green>StoreKit Refund Event Raised</color>\n";
					log += "List of Delegates Listening:\n";
					for (int i = 0; i < onStoreRefund.GetInvocationList().Length; i++) {
						log += " ---> " + onStoreRefund.GetInvocationList() [i].Target.ToString () + "\n";
					}
					log += "End of Delegates List";
					Debug.Log(log);
				}
			}
		}

		private void OnPurchaseSuccess() {
			Singleton<GameManager>.instance.analyticsKit.Post ("PurchaseProcess_Success");
			// Stores the app definition's protection key under "Bundle"; PlayerPrefs.Save writes
			// it to disk immediately rather than waiting for application quit.
			PlayerPrefs.SetString ("Bundle", Singleton<GameManager>.instance.appDefinition.fullVersionProtectionKey);
			PlayerPrefs.Save ();
			Singleton<GameManager>.instance.appDefinition.isFullVersion = true;
			// As with the refund event, the listener dump only runs when at least one listener
			// exists.
			if (onStorePurchaseSuccess != null) {
				onStorePurchaseSuccess ();
				if(debugStoreKit) {
					string log = "<color=green>StoreKit Purchase Success Event Raised</color>\n";
					log += "List of Delegates Listening:\n";
					for (int i = 0; i < onStorePurchaseSuccess.GetInvocationList().Length; i++) {
						log += " ---> " + onStorePurchaseSuccess.GetInvocationList() [i].Target.ToString () + "\n";
					}
					log += "End of Delegates List";
					Debug.Log(log);
				}
			}
		}

		/// <summary>
		/// Method called when a purchased completed.
		/// </summary>
		/// <returns>The purchase.</returns>
		PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
		{
			// Becomes true if any receipt entry has the app's in-app id; a validation exception
			// forces it back to false.
			bool validPurchase = false;
		
			// Set before validation, so even an invalid receipt stops a pending restore timeout
			// from showing "Purchases not found".
			isPurchaseFound = true;

			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

			// Closed only when open, because ProcessPurchase also runs for restores and for
			// purchases the store delivers without BuyProductID.
			if (Singleton<UIController>.instance.loadingWindow.isLoading) {
				Singleton<UIController>.instance.loadingWindow.Close ();
			}
				
			try {
				IPurchaseReceipt[] result = validator.Validate (args.purchasedProduct.receipt);
				foreach(IPurchaseReceipt pr in result) {
					//Only valid in-app purchases for this example product
					if (pr.productID == Singleton<GameManager>.instance.appDefinition.inAppId) {
						validPurchase = true;
					}

					if (debugStoreKit) {
						//Purchase date is only available with Apple and Google validation
						string log = "<color=green>StoreKit: Receipt validation success, contents:</color> \n";
						log += "Product ID: " + pr.productID + "\n";
						log += "Purchase Date: " + pr.purchaseDate + "\n";
						log += "Transaction ID: " + pr.transactionID + "\n";
						Debug.Log (log);
					}
				}
			} catch (IAPSecurityException) {
				validPurchase = false;
			}

			if (validPurchase) {
				Singleton<UIController>.instance.infoTextWindow.Show (messageText.localizedText, thankYouText.localizedText, null, null, null, null);
				OnPurchaseSuccess ();
			} else {
				if (debugStoreKit) {
					Debug.Log ("<color=green>StoreKit: Invalid receipt.</color>");
				}
				Singleton<GameManager>.instance.analyticsKit.Post ("PurchaseProcess_ErrorValidating");
				Singleton<UIController>.instance.infoTextWindow.Show (messageText.localizedText, errorValidatingText.localizedText, null, null, null, null);
			}
				
			// Complete is returned whether validation passed or failed, so the store treats the
			// transaction as finished in both cases.
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Method raised when the store its ready for use.
		/// </summary>
		/// <param name="controller">Controller.</param>
		/// <param name="extensions">Extensions.</param>
		void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			// From here on RestorePurchases, BuyProductID and GetProductPrice use the stored
			// controller.
			isStoreAvailable = true;
			storeController = controller;
			storeExtensionProvider = extensions;
			if (debugStoreKit) {
				Debug.Log ("<color=green>StoreKit: Billing Server Connected</color>");
			}
		}

		/// <summary>
		/// Method raised when the store could NOT connected.
		/// </summary>
		/// <param name="error">Error.</param>
		void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			// On failure isStoreAvailable stays false, so buying shows the store-not-available
			// message and restoring returns early.
			if (debugStoreKit) {
				Debug.Log ("<color=green>StoreKit: Billing Failed To Connect, Error: " + error + "</color>ƒ");
			}
		}

		/// <summary>
		/// Method raised when the payment purchased fails.
		/// </summary>
		/// <param name="product">Product.</param>
		/// <param name="failureReason">Failure reason.</param>
		void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Singleton<UIController>.instance.loadingWindow.Close ();
			Singleton<GameManager>.instance.analyticsKit.Post ("PurchaseProcess_Failed");
			// The failure reason's enum name is shown directly as the message body.
			Singleton<UIController>.instance.infoTextWindow.Show (messageText.localizedText, failureReason.ToString (), null, null, null, null);
			if (debugStoreKit) {
				Debug.Log (string.Format ("<color=green>StoreKit: OnPurchaseFailed: FAIL. </color> \nProduct: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
			}
		}

		// Use this for initialization
		void Start ()
		{
			if (!storeKitInitalized) {
				storeKitInitalized = true;
			}

			// Initializes only when no instance has stored a controller yet, since the fields are
			// static.
			if (storeController == null) {
				if (storeController != null && storeExtensionProvider != null) {
					return;
				}

				ConfigurationBuilder builder = ConfigurationBuilder.Instance (
					                               StandardPurchasingModule.Instance ());

				//Debug Purposes
				if (debugStoreKit && Application.platform == RuntimePlatform.Android) {
					// With debugging on Android the product is registered as Consumable, which can
					// be bought again; otherwise it is NonConsumable.
					builder.AddProduct (Singleton<GameManager>.instance.appDefinition.inAppId, ProductType.Consumable);
				} else {
					builder.AddProduct (Singleton<GameManager>.instance.appDefinition.inAppId, ProductType.NonConsumable);
				}

				// Asynchronous; the result arrives through OnInitialized or OnInitializeFailed.
				UnityPurchasing.Initialize (this, builder);
			}
		}
	}
}
