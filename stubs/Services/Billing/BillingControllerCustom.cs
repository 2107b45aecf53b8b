/*
 * Stands in for in-app billing (Cross.Android.BillingControllerCustom, BillingProductId, and the
 * store button BuyButtonController). No store exists here, so every purchase answers unpaid, on a
 * later frame, through the same path as a store's refusal: the failure method named on the button
 * is sent to its target. Only a test may put another answer in Store.
 */
using System;
using UnityEngine;

namespace Cross.Android
{
	/// <summary>The store's product ids; the shop parses the server's product ids into these names.</summary>
	public enum BillingProductId
	{
		diamond1,
		diamond2,
		diamond3,
		diamond4,
		diamond5,
	}

	public class BillingControllerCustom : MonoBehaviour
	{
		private class State
		{
			public Func<BillingProductId, bool> store = productId => false;
		}

		public BillingProductId BillingProductId;
		/// <summary>Receives the purchase's answer by name.</summary>
		public GameObject target;
		public string successMethodName = string.Empty;
		public string failureMethodName = string.Empty;

		/// <summary>Answers whether the purchase of a product was paid: never, here.</summary>
		public static Func<BillingProductId, bool> Store
		{
			get { return Device.Get<State>().store; }
			set { Device.Get<State>().store = value; }
		}

		private void OnClick()
		{
			BillingProductId productId = BillingProductId;
			Device.Later(() =>
			{
				bool paid = Store(productId);
				Debug.Log("Purchase of " + productId + (paid ? ": paid" : ": unpaid"));
				Device.Send(target, paid ? successMethodName : failureMethodName, productId.ToString());
			});
		}
	}
}

/// <summary>The store button of the other platform's billing; here it only carries the product id.</summary>
public class BuyButtonController : MonoBehaviour
{
	public string productIdentifier;
}
