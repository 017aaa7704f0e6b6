/*
 * Three purchase kinds, with underlying values 0, 1 and 2.
 */
using UnityEngine;

public enum PurchaseType {
	Consumable,
	NonConsumable,
	Subscription,
}
