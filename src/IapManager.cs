/*
 * Wraps the Unity IAP store for the game. InitializePurchasing registers every product listed in
 * ApplicationLiveXmlSettings, and OnInitialized then fills the static store fields that every
 * other method checks through IsInitialized. A buy or restore sets purchaseStarted.
 * ProcessPurchase later matches the bought id to its configured entry, validates the receipt,
 * grants coins or removes ads, refreshes open menus, and sends analytics and FB purchase events.
 * Every failure goes through ReportError, which logs it and shows it in IapPopUp.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

using Facebook;
using Facebook.Unity;

using UnityEngine.Purchasing.Security;

public class IapManager : ELSingleton<IapManager>, IStoreListener
{
	/// <summary>
	/// These are static so the store handle is shared. Both are set only in OnInitialized and stay
	/// null if initialization fails.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// True from a user-started buy or restore until the next ProcessPurchase or OnPurchaseFailed.
	/// It decides whether ProcessPurchase shows the completion popup.
	/// </summary>
	private bool purchaseStarted;

	public void InitializePurchasing() 
	{		
		if (IsInitialized())
		{
			return;
		}
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		foreach(ApplicationLiveXmlSettings.Iap iap in ApplicationLiveXmlSettings.Instance.iaps)
		{
			// Coins and SpecialOffer entries can be bought again, so they are consumable. Every
			// other type, RemoveAds included, is registered as non-consumable.
			builder.AddProduct(iap.iap, iap.type == ApplicationLiveXmlSettings.IapType.Coins || iap.type == ApplicationLiveXmlSettings.IapType.SpecialOffer ? ProductType.Consumable : ProductType.NonConsumable);
		}

		UnityPurchasing.Initialize(this, builder);
	}
	
	
	public bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	/// <summary>
	/// Returns the localized price, or 0.00 after an error popup when the store is not ready or the
	/// product is missing or unavailable. getPriceString does the same checks and returns null
	/// instead.
	/// </summary>
	public double getPrice(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				return Decimal.ToDouble(product.metadata.localizedPrice);
			}
			
			ReportError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
		}
		else
		{
			ReportError("BuyProductID FAIL. Not initialized.");
		}
		
		return 0.00;
	}
	
	public string getPriceString(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				return product.metadata.localizedPriceString;
			}
			
			ReportError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
		}
		else
		{
			ReportError("BuyProductID FAIL. Not initialized.");
		}
		
		return null;
	}
	
	public void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				
				purchaseStarted = true;
				
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				ReportError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			ReportError("BuyProductID FAIL. Not initialized.");
		}
	}
	
	
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			ReportError("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// Restore is offered only on Apple platforms. The callback only logs; restored products
		// arrive one by one through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			
			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			purchaseStarted = true;

			apple.RestoreTransactions((result) =>
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			ReportError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		Debug.Log("OnInitialized: PASS");
		
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}
	
	
	public void OnInitializeFailed(InitializationFailureReason error) 
	{
		ReportError("Initialization Failure Reason:" + error);
	}

	/// <summary>
	/// Runs for every completed or restored transaction. The id is compared ordinally against each
	/// configured entry without stopping at a match, so an id listed twice in iaps grants its
	/// reward twice. An id with no entry grants nothing.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		foreach(ApplicationLiveXmlSettings.Iap iap in ApplicationLiveXmlSettings.Instance.iaps)
		{
			if (String.Equals(args.purchasedProduct.definition.id, iap.iap, StringComparison.Ordinal))
			{
				bool validPurchase = true;

				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				
				// The receipt is checked locally against the embedded tangle data and this app's
				// identifier. An IAPSecurityException skips all rewards and events.
				var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
				
				try 
				{
					// On Google Play, result has a single product ID.
					// On Apple stores, receipts contain multiple products.
					IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
					
					// For informational purposes, we list the receipt(s)
					Debug.Log("Receipt is valid. Contents:");
					
					foreach (IPurchaseReceipt productReceipt in result) 
					{
						Debug.Log(productReceipt.productID);
						Debug.Log(productReceipt.purchaseDate);
						Debug.Log(productReceipt.transactionID);
					}
				} 
				catch (IAPSecurityException)
				{
					Debug.Log("Invalid receipt, not unlocking content");
					validPurchase = false;
				}
				
				if (validPurchase)
				{
					if (iap.type == ApplicationLiveXmlSettings.IapType.Coins || iap.type == ApplicationLiveXmlSettings.IapType.SpecialOffer)
					{
						ApplicationSettings.Instance.AddCoins(iap.amount);

						if (GameController.Instance.enabled)
						{
							GameController.Instance.ButtonScoreTextUpdate(false);
						}

						if (MainMenuController.Instance.enabled)
						{
							MainMenuController.Instance.ScoreButtonUpdate();
						}
					}
					else if (iap.type == ApplicationLiveXmlSettings.IapType.RemoveAds)
					{
						FyberManager.Instance.Disable();

						if (MainMenuController.Instance.enabled)
						{
							MainMenuController.Instance.SetupButtons(false);
						}
					}
				
					// An Apple restore can call ProcessPurchase several times in a row. Because
					// the flag is cleared at the end of the first call, the popup appears at most
					// once per user action.
					if(purchaseStarted)
					{
						IapPopUp.Instance.RestoreText = "Purchase completed";
						IapPopUp.Instance.ShowPopUp();
					}

					AnalyticsManager.Instance.FirstItemPurchased = args.purchasedProduct.definition.id;

					//analytics
					Dictionary<string, object> analytics_parameters = new Dictionary<string, object>();
					analytics_parameters.Add("itemPurchased", args.purchasedProduct.definition.id);
					// Both price lookups repeat the availability checks. An unavailable product
					// therefore gives null here and 0 to FB.LogPurchase, each with an error popup.
					analytics_parameters.Add("itemPrice", getPriceString(args.purchasedProduct.definition.id));
					analytics_parameters.Add("purchaseLocation", AnalyticsManager.Instance.PurchaseLocation);
					analytics_parameters.Add("firstItemPurchased", AnalyticsManager.Instance.FirstItemPurchased);
					analytics_parameters.Add("firstPurchaseLocation", AnalyticsManager.Instance.FirstPurchaseLocation);
					AnalyticsManager.Instance.Event("iap", analytics_parameters);

					//FB
					Dictionary<string, object> parameters = new Dictionary<string, object> ();
					parameters["packagename"] = args.purchasedProduct.definition.id;
					FB.LogPurchase((float)getPrice(args.purchasedProduct.definition.id), args.purchasedProduct.metadata.isoCurrencyCode, parameters);
					Debug.Log("FB.LogPurchase id: " + args.purchasedProduct.definition.id + " price: " + args.purchasedProduct.metadata.localizedPrice + " currency: " + args.purchasedProduct.metadata.isoCurrencyCode);
				}
			}
		}

		purchaseStarted = false;
		
		// Complete is returned even for an invalid receipt or an unknown id, so the store treats
		// the transaction as finished.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason) 
	{		
		purchaseStarted = false;
		
		// Live builds show a generic message. Other environments include the store-specific id and
		// the failure reason.
		if(ApplicationSettings.Instance.deploymentEnviroment == DeploymentEnviroment.Live)
		{
			ReportError("Purchase Failed.");
		}
		else
		{
			ReportError(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}
	}
		
	public void ReportError(string message)
	{
		Debug.Log(message);
		
		IapPopUp.Instance.RestoreText = message;
		IapPopUp.Instance.ShowPopUp ();
	}
}
