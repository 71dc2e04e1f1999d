/*
 * Drives the game through a host from a finished tutorial to check the coin store, the special
 * offer pop-up and how a rejected receipt is handled. Store tests put product metadata into
 * UnityPurchasing.Prices and set PayNextPurchase just before a tap that should succeed. They clear
 * both in finally so no later test starts with prices or a pending payment. Results are read from
 * the rendered screen text via Screen() and from the log in output.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : PastTutorialTest
{
	[Fact]
	public void StoreListsPricedRowsAndPaysOnlyAPaidPurchase()
	{
		StartPastTutorial();
		UnityPurchasing.Prices["coins_300"] = new ProductMetadata { localizedPrice = 1.99m, localizedPriceString = "$1.99", isoCurrencyCode = "USD" };
		UnityPurchasing.Prices["remove_ads"] = new ProductMetadata { localizedPrice = 2.99m, localizedPriceString = "$2.99", isoCurrencyCode = "USD" };
		// Opens the store, finds the numbered row whose Purchase label shows the given price, and
		// taps it by that number; for "2. Purchase "$1.99" the group captures "2".
		void BuyPaid(string price)
		{
			host.Tap("CoinsButton");
			host.Wait(2);
			UnityPurchasing.PayNextPurchase = true;
			host.Tap(Regex.Match(Screen(), @"(\d+)\. Purchase """ + Regex.Escape(price)).Groups[1].Value);
			host.Wait(2);
			Assert.Contains("Purchase completed", Screen());
			host.Tap("ExitButton");
			host.Wait(1);
		}
		try
		{
			host.Tap("CoinsButton");
			host.Wait(2);
			Assert.Contains("texts: 100 | Buy | 300 | $1.99 | 800 | Buy | Forever | $2.99 | Close", Screen());
			// PayNextPurchase is still false here, so the purchase ends as UserCancelled and the
			// balance stays at 100.
			host.Tap("Purchase");
			host.Wait(1);
			Assert.Contains("PurchaseFailureReason: UserCancelled", Screen());
			host.Tap("ExitButton");
			host.Wait(1);
			Assert.Contains("CoinsButton \"100\"", Screen());

			BuyPaid("$1.99");
			// The 300 coins of the $1.99 row are added to the starting 100.
			Assert.Contains("CoinsButton \"400\"", Screen());
			BuyPaid("$2.99");
			host.Tap("CoinsButton");
			host.Wait(2);
			// Once remove_ads is bought, its Forever row drops out of the listing and the banner
			// is hidden.
			Assert.Contains("texts: 100 | Buy | 300 | $1.99 | 800 | Buy | Close", Screen());
			Assert.Contains("Fyber: banner hidden", output.ToString());
		}
		finally
		{
			UnityPurchasing.Prices.Clear();
			UnityPurchasing.PayNextPurchase = false;
		}
	}

	[Fact]
	public void SpecialOfferFromTheThirdSessionShowsADoubledPriceAndSellsItsCoins()
	{
		// The session is set before start-up, so the offer pop-up already appears on the first
		// Play.
		StartPastTutorial(() => ApplicationSettings.Instance.applicationSettings.session = 2);
		UnityPurchasing.Prices["special_offer"] = new ProductMetadata { localizedPrice = 1.99m, localizedPriceString = "$1.99", isoCurrencyCode = "USD" };
		try
		{
			host.Tap("PlayButton");
			host.Wait(3);
			// The struck price is twice the real one: 2 × 1.99 = 3.98.
			Assert.Contains("| 500 | $3.98 | $1.99 | Close", Screen());
			Assert.DoesNotContain("PotTile", Screen());
			host.Tap("ExitButton");
			host.Wait(1);
			host.Tap("SpecialOfferButton");
			host.Wait(1);
			UnityPurchasing.PayNextPurchase = true;
			host.Tap("BuyButton");
			host.Wait(3);
			host.Tap("ExitButton");
			host.Wait(1);
			string screen = Screen();
			// The offer's 500 coins on top of 100 give 600, and a bought offer hides its button.
			Assert.Contains("ScoreButton \"600\"", screen);
			Assert.DoesNotContain("SpecialOfferButton", screen);
		}
		finally
		{
			UnityPurchasing.Prices.Clear();
			UnityPurchasing.PayNextPurchase = false;
		}
	}

	[Fact]
	public void OfferStartsAtTheConfiguredSessionThenAlternatesItsOnAndOffPeriods()
	{
		Start();
		SpecialOfferPopUp offer = SpecialOfferPopUp.Instance;
		ApplicationSettings.Instance.applicationSettings.session = 2;
		Assert.False(offer.Check());
		ApplicationSettings.Instance.applicationSettings.session = 3;
		Assert.True(offer.Check());
		Assert.True(offer.isActiveAndEnabled);
		offer.ExitButton();
		host.Wait(1);

		// lastTime is moved back in seconds: 3595 s stays inside the 60-minute on period, and 10
		// more ends it. A further 7195 s stays inside the 120-minute off period, and 10 more
		// starts it again. A true Check here does not reopen the closed pop-up.
		offer.lastTime -= 60 * 60 - 5;
		Assert.True(offer.Check());
		offer.lastTime -= 10;
		Assert.False(offer.Check());
		offer.lastTime -= 120 * 60 - 5;
		Assert.False(offer.Check());
		offer.lastTime -= 10;
		Assert.True(offer.Check());
		Assert.False(offer.isActiveAndEnabled);
	}

	[Theory]
	[InlineData("coins_100")]
	[InlineData("remove_ads")]
	public void RefusedReceiptUnlocksNothing(string id)
	{
		Start();
		int coins = ApplicationSettings.Instance.GetCoins();
		BindingFlags inside = BindingFlags.NonPublic | BindingFlags.Instance;
		// Both types have non-public constructors, so reflection builds a product with only an id,
		// whose receipt the manager refuses.
		Product product = (Product)Activator.CreateInstance(typeof(Product), inside, null, new object[] { id }, null);
		IapManager.Instance.ProcessPurchase((PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), inside, null, new object[] { product }, null));
		Assert.Contains("Invalid receipt", output.ToString());
		Assert.Equal(coins, ApplicationSettings.Instance.GetCoins());
		// Even for remove_ads, ads stay available.
		Assert.True(FyberManager.Instance.IsAdAvailable);
	}
}
