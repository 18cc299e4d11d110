// Stand-ins for the native plugins (namespace Plugins): the app store, the ad network and the store's rating page; all output goes through UnityEngine.Host.Print.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
	/// <summary>The app store. Nothing is paid unless a test marked the product id paid.</summary>
	public static class NativeStore
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		/// <summary>Answers at once: success only for an id a test marked paid.</summary>
		public static void Buy(string productId, Action<string, bool> onResult)
		{
			bool ok = productId != null && paid.Contains(productId);
			Host.Print("[store] buy " + productId + ": " + (ok ? "paid" : "unpaid"));
			onResult?.Invoke(productId, ok);
		}

		/// <summary>Reports onResult(id, true) for each given id that is marked paid.</summary>
		public static void Restore(string[] productIds, Action<string, bool> onResult)
		{
			if (productIds == null) return;
			foreach (string id in productIds)
			{
				if (id != null && paid.Contains(id)) onResult?.Invoke(id, true);
			}
		}

		/// <summary>Test only: the store will answer this id as paid.</summary>
		public static void MarkPaidForTest(string productId)
		{
			paid.Add(productId);
		}

		/// <summary>Test only: forgets every id marked paid.</summary>
		public static void ClearForTest()
		{
			paid.Clear();
		}
	}

	public static class NativeAds
	{
		public static void ShowBanner()
		{
			Host.Print("[ads] Banner shown");
		}
	}

	public static class NativeRating
	{
		public static void Open()
		{
			Host.Print("[store] rating page");
		}
	}
}
