// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo). There is no store on this host, so billing answers UNPAID:
// purchaseProduct raises purchaseFailedEvent. Only a test's own call to the test-only switch
// GoogleIAB.TestPurchaseSucceeds = true makes a purchase succeed: purchaseCompleteAwaitingVerification
// then purchaseSucceeded with a GooglePurchase of that product; consumeProduct then raises
// consumePurchaseSucceededEvent for it. Events are raised at once, inside the call.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string orderId, productId, purchaseToken;
	}

	public class GoogleSkuInfo
	{
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void Purchased(GooglePurchase p, string purchaseData)
		{
			purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, "unsigned");
			purchaseSucceededEvent?.Invoke(p);
		}

		internal static void PurchaseFailed(string error, int response)
		{
			purchaseFailedEvent?.Invoke(error, response);
		}

		internal static void Consumed(GooglePurchase p, string error)
		{
			if (error == null) consumePurchaseSucceededEvent?.Invoke(p);
			else consumePurchaseFailedEvent?.Invoke(error);
		}
	}

	public static class GoogleIAB
	{
		public const string UnpaidMessage = "unpaid: billing is not available on this host";

		/// <summary>Test-only: when true, purchases succeed. Off by default (unpaid).</summary>
		public static bool TestPurchaseSucceeds;

		// Products bought (only while TestPurchaseSucceeds) and not yet consumed.
		static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			Console.WriteLine("GoogleIAB: purchase " + sku + " -> " + (TestPurchaseSucceeds ? "bought (test)" : UnpaidMessage));
			if (!TestPurchaseSucceeds)
			{
				GoogleIABManager.PurchaseFailed(UnpaidMessage, 3); // 3: billing unavailable
				return;
			}
			GooglePurchase p = new GooglePurchase();
			p.productId = sku;
			p.orderId = "TEST." + Guid.NewGuid().ToString("N");
			p.purchaseToken = Guid.NewGuid().ToString("N");
			owned[sku] = p;
			GoogleIABManager.Purchased(p, "{\"orderId\":\"" + p.orderId + "\",\"productId\":\"" + sku + "\"}");
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase p;
			if (sku != null && owned.Remove(sku, out p)) GoogleIABManager.Consumed(p, null);
			else GoogleIABManager.Consumed(null, "item not owned: " + sku);
		}

		/// <summary>Test-only: forgets bought products and turns success off again.</summary>
		public static void TestReset()
		{
			owned.Clear();
			TestPurchaseSucceeds = false;
		}
	}
}
