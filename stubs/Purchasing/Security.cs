// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and the tangle classes Unity generates from the store keys (here without a key).
using System;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception { }

	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public class CrossPlatformValidator
	{
		readonly string appIdentifier;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appIdentifier) { this.appIdentifier = appIdentifier; }

		/// <summary>Reads a receipt the stand-in store wrote; a missing, unreadable or other app's one throws.</summary>
		public IPurchaseReceipt[] Validate(string receipt)
		{
			StoreReceipt r;
			try { r = JsonSerializer.Deserialize<StoreReceipt>(receipt ?? ""); }
			catch (JsonException) { throw new IAPSecurityException(); }
			if (r == null || r.appID != appIdentifier) throw new IAPSecurityException();
			return new IPurchaseReceipt[] { r };
		}
	}

	/// <summary>The receipt the stand-in store writes: JSON with the app, product, date and transaction.</summary>
	class StoreReceipt : IPurchaseReceipt
	{
		public string appID { get; set; }
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }

		internal static string Write(string productId)
		{
			return JsonSerializer.Serialize(new StoreReceipt { appID = Application.identifier, productID = productId, purchaseDate = DateTime.UtcNow, transactionID = Guid.NewGuid().ToString("N") });
		}
	}
}
