// Stand-in for Stan's Assets' StoreKit bridge (IOS_InAppPurchaseManager and SA.IOSNative.StoreKit.PaymentManager;
// the App Store is not available here): it logs and remembers requests; every purchase and restore fails, nothing is paid.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.StoreKit
{
	public enum PurchaseState
	{
		Purchased,
		Restored,
		Deferred,
		Failed
	}

	public class PurchaseResult : Result
	{
		public readonly string ProductIdentifier;
		public readonly PurchaseState State;

		public PurchaseResult(string productId, PurchaseState state) : base(state == PurchaseState.Purchased || state == PurchaseState.Restored)
		{
			ProductIdentifier = productId;
			State = state;
		}
	}

	public class PaymentManager
	{
		private static PaymentManager _instance;

		public static PaymentManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PaymentManager();
				return _instance;
			}
		}

		/// <summary>Raised for each purchase; always with PurchaseState.Failed.</summary>
		public static event Action<PurchaseResult> OnTransactionComplete;

		/// <summary>Raised for each restore; always failed.</summary>
		public static event Action<Result> OnRestoreComplete;

		/// <summary>Raised by LoadStore; always failed (no store to reach).</summary>
		public static event Action<Result> OnStoreKitInitComplete;

		public readonly List<string> ProductIds = new List<string>();

		/// <summary>Every transaction answered, in order.</summary>
		public readonly List<PurchaseResult> Transactions = new List<PurchaseResult>();

		public int RestoreCount;

		public void AddProductId(string productId)
		{
			if (!ProductIds.Contains(productId))
				ProductIds.Add(productId);
		}

		public void LoadStore()
		{
			Debug.Log("PaymentManager.LoadStore: the App Store is not available");
			if (OnStoreKitInitComplete != null)
				OnStoreKitInitComplete(new Result(false));
		}

		public void BuyProduct(string productId)
		{
			Debug.Log("PaymentManager.BuyProduct " + productId + ": failed (no App Store)");
			PurchaseResult r = new PurchaseResult(productId, PurchaseState.Failed);
			Transactions.Add(r);
			if (OnTransactionComplete != null)
				OnTransactionComplete(r);
		}

		public void RestorePurchases()
		{
			RestoreCount++;
			Debug.Log("PaymentManager.RestorePurchases: failed (no App Store)");
			if (OnRestoreComplete != null)
				OnRestoreComplete(new Result(false));
		}
	}
}

public static class IOS_InAppPurchaseManager
{
	public static void init(List<string> productIds)
	{
		foreach (string id in productIds)
			SA.IOSNative.StoreKit.PaymentManager.Instance.AddProductId(id);
		SA.IOSNative.StoreKit.PaymentManager.Instance.LoadStore();
	}

	public static void buyItem(string productId)
	{
		SA.IOSNative.StoreKit.PaymentManager.Instance.BuyProduct(productId);
	}
}
