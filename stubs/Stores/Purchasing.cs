// Stand-in for the store's billing SDK: every purchase answers unpaid. Only a test's own call
// (AnswerPaidForTest) may make the next purchase answer paid.
using System;

namespace Stores.Renmevex
{
	public static class Purchasing
	{
		static bool paidNext;

		/// <summary>A test's own call: the next purchase answers paid.</summary>
		public static void AnswerPaidForTest() { paidNext = true; }

		/// <summary>Asks the store to buy the product; the answer (paid or not) comes back through
		/// onResult.</summary>
		public static void Purchase(string sku, Action<bool> onResult)
		{
			bool paid = paidNext;
			paidNext = false;
			onResult(paid);
		}
	}
}
