// Stand-in for Unity IAP, test side only: the one way to make a purchase succeed. Nothing in the game
// or the start program calls it; only a test's own call may.
using System;

namespace UnityEngine.Purchasing
{
	public static class TestPurchases
	{
		/// <summary>
		/// Completes a purchase of the product with that id in the last initialized store: a purchase the
		/// game started and that has not failed yet (same frame) stops waiting, and the store's listener
		/// gets ProcessPurchase, as when the store confirms a payment. With no purchase waiting, this is a
		/// purchase the store reports on its own (a restored or earlier one).
		/// </summary>
		/// <returns>What the listener's ProcessPurchase answered.</returns>
		public static PurchaseProcessingResult CompletePurchase(string productId)
		{
			Store store = UnityPurchasing.Current ?? throw new InvalidOperationException("UnityPurchasing.Initialize has not run.");
			Product product = store.products.WithID(productId) ?? throw new ArgumentException("No product registered with id " + productId + ".", nameof(productId));
			store.RemovePending(productId);
			return store.Listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
