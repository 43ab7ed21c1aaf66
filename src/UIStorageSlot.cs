/*
 * Binds an item slot widget to one index of a UIItemStorage. It reads the item there, and swaps
 * items through storage.Replace, returning its result.
 */
using UnityEngine;

/// <summary>
/// Item slot implementation used to display items from the UIItemStorage component.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into the storage, 0 by default. Without a storage, the slot shows nothing and returns
	/// the given item.
	/// </summary>
	public int slot = 0;

	/// <summary>
	/// Retrieve the item from the storage.
	/// </summary>

	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item in the storage slot.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
