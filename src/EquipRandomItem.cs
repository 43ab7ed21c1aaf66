/*
 * On click, picks a random base item from the first database and equips it on the assigned
 * equipment as a new game item with random quality and level. Nothing happens if no equipment is
 * set or the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how new items can be created from code.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// First pull the list of all available items
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Random.Range(0, 12) yields 0 through 11, which is then cast to Quality.
		int rarities = 12;

		// Create the item out of a random base item
		int randomItemIndex = Random.Range(0, items.Count);
		InvBaseItem bi = items[randomItemIndex];
		InvGameItem gi = new InvGameItem(randomItemIndex, bi);

		// Pick a random quality and item level(purely cosmetic)
		gi.quality = (InvGameItem.Quality)Random.Range(0, rarities);
		gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip the item
		equipment.Equip(gi);
	}
}
