// Stand-in for the app store's billing service. It answers unpaid: a purchase that it is asked for
// stays pending and never completes by itself. Only a test's own call to CompletePurchase finishes
// it, reporting to the game's IDefaultInAppPurchaseProcessor.
using GoogleMobileAds.Api;
using UnityEngine;

public static class Store
{
	static string pending;
	static IDefaultInAppPurchaseProcessor processor;

	public static void Purchase(string productId, IDefaultInAppPurchaseProcessor purchaseProcessor)
	{
		pending = productId;
		processor = purchaseProcessor;
		Engine.log.Add("store: purchase of " + productId + " asked, not paid");
	}

	/// <summary>For tests only: the pending purchase is paid.</summary>
	public static void CompletePurchase()
	{
		if (pending != null) {
			processor.ProcessCompletedInAppPurchase(new Result(pending));
		}
	}

	class Result : IInAppPurchaseResult
	{
		public string ProductId { get; }
		public Result(string productId) { ProductId = productId; }
		public void FinishPurchase()
		{
			pending = null;
			Engine.log.Add("store: purchase of " + ProductId + " finished");
		}
	}
}
