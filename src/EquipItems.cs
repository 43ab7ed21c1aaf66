/*
 * On Start, each ID in itemIDs is looked up in the item database and built into a game item with
 * random quality and level. The item is equipped on this object's InvEquipment, which is added if
 * missing. The script then removes itself.
 */
using UnityEngine;

/// <summary>
/// Equip all inventory items that have their IDs defined on this script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes its maximum, so quality ranges from 0 to 11.
			int rarities = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem gi = new InvGameItem(id, bi);
					gi.quality = (InvGameItem.Quality)Random.Range(0, rarities);
					gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(gi);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// Only this component is destroyed, so equipping runs once.
		Destroy(this);
	}
}
