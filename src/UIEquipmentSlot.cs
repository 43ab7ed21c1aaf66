/*
 * Binds an item slot widget to one slot of an InvEquipment. The displayed item is read from that
 * slot, and replacements go through equipment.Replace, whose result is returned.
 */
using UnityEngine;

/// <summary>
/// Item slot implementation used to equip items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// With no equipment assigned, the slot shows nothing and Replace hands the item straight back.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Retrieve the item from the equipment.
	/// </summary>

	override protected InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item in the storage slot.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
