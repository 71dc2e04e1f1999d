/*
 * Keeps a Tenjin session connected for the configured API key, connecting on Start and again
 * whenever the app resumes from pause. CompletedPurchase reports a transaction with its product,
 * currency, quantity and unit price.
 */
using UnityEngine;
using System;

public class TenjinManager : ELSingleton<TenjinManager> {
	public string apiKey;
		
	private void Start() {
		Tenjin instance = Tenjin.getInstance(apiKey);
		instance.Connect();
	}

	private void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			Tenjin instance = Tenjin.getInstance(apiKey);
			instance.Connect();
		}
	}

	public void CompletedPurchase(string ProductId, string CurrencyCode, int Quantity = 1, Double UnitPrice = 0.0) {
		Tenjin instance = Tenjin.getInstance(apiKey);
		instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice);
	}

	public void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, Double UnitPrice, 
		string TransactionId = null, string Receipt = null) {
	}
	public void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, Double UnitPrice, 
		string Receipt = null, string Signature = null) {
	}

}
