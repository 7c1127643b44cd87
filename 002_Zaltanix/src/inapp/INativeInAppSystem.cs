/*
 * Contract for a native in-app store layer: settings, products in a string-keyed dictionary, a
 * loaded flag, receipt and signature, an anti-cheat obscured test-account flag, and purchase by
 * sku.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.inapp
{
	public interface INativeInAppSystem
	{
		InAppSettings settings { get; }

		Dictionary<string, NativeInApp> nativeInApps { get; }

		bool areNativeInAppsLoaded { get; }

		PURCHASE_RESULT lastPurchaseResult { get; }

		string receipt { get; }

		string signature { get; }
		ObscuredBool isTestAccount { get; }

		string[] Skus { get; }

		void Initialize();

		void RequestInAppsData();

		void Purchase(string sku, OnPurchase newPurchaseCallback);
	}
}
