// Stand-in for the in-app billing service: every purchase is unpaid and fails, a restore finds nothing;
// only a test's own SetPaid call marks a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InAppPurchaseManager : MonoBehaviour
{
	public enum InAppProducts { Level2, BounusLevel, FullGameUnlock, AllSki, SkiTune }
	public enum InAppProductsTypes { Managed, Consumable }

	public static event Action<InAppProducts> onInAppPurchaseRequest;
	public static event Action<InAppProducts, InAppProductsTypes> onInAppPurchaseSuccess;
	public static event Action<string> onInAppPurchaseFail;
	public static event Action<InAppProducts> onManagedItemRestore;

	// A plain list, not readonly: a restart of the app (TestGame.ClearStatics) forgets what a test marked paid.
	static List<InAppProducts> paid = new List<InAppProducts>();
	static InAppPurchaseManager live;

	public static InAppPurchaseManager Instance
	{
		get
		{
			if (live == null) live = FindObjectOfType<InAppPurchaseManager>();
			if (live == null) live = new GameObject("InAppPurchaseManager").AddComponent<InAppPurchaseManager>();
			return live;
		}
	}

	public static void SetPaid(InAppProducts product) { if (!paid.Contains(product)) paid.Add(product); }

	static InAppProductsTypes TypeOf(InAppProducts product)
	{
		return product == InAppProducts.SkiTune ? InAppProductsTypes.Consumable : InAppProductsTypes.Managed;
	}

	public bool IsConnectedToStore { get { return true; } }

	public string GetProductPrice(InAppProducts product) { return product == InAppProducts.FullGameUnlock ? "$4.99" : "$0.99"; }

	public void PurchaseProduct(InAppProducts product)
	{
		if (onInAppPurchaseRequest != null) onInAppPurchaseRequest(product);
		if (!paid.Contains(product))
		{
			if (onInAppPurchaseFail != null) onInAppPurchaseFail("The payment for " + product + " was not made.");
			return;
		}
		if (TypeOf(product) == InAppProductsTypes.Consumable) paid.Remove(product);
		if (onInAppPurchaseSuccess != null) onInAppPurchaseSuccess(product, TypeOf(product));
	}

	IEnumerable<InAppProducts> PaidManaged() { return paid.Where(p => TypeOf(p) == InAppProductsTypes.Managed).ToList(); }

	public void RequestRestorePurchase()
	{
		foreach (var product in PaidManaged())
			if (onManagedItemRestore != null) onManagedItemRestore(product);
	}

	public int RestorePurchases() { return PaidManaged().Count(); }

	public void Reconnect() { }
}
