// Stand-in for the Tenjin attribution SDK: prints what it would report.
using UnityEngine;

public class Tenjin
{
	readonly string apiKey;

	Tenjin(string apiKey) { this.apiKey = apiKey; }

	public static Tenjin getInstance(string apiKey) { return new Tenjin(apiKey); }

	public void Connect() { Debug.Log("Tenjin: connect (api key " + apiKey + ")"); }

	public void Transaction(string productId, string currencyCode, int quantity, double unitPrice)
	{
		Debug.Log("Tenjin: transaction " + productId + " x" + quantity + " at " + unitPrice + " " + currencyCode);
	}
}
