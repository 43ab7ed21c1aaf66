/*
 * Keeps one instance of an item prefab as a child of this object. Attach re-instantiates only when
 * handed a different prefab, destroying the old child first. A null prefab just removes the child.
 */
using UnityEngine;

/// <summary>
/// Each item is assigned a slot, such as a head or a weapon, and that slot will instantiate a prefab as its child.
/// This script simply forwards the position, rotation and scale of this game object to the child instance.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Delete the existing child, if any, and instantiate a new one.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again returns the existing child without rebuilding it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);
			
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform child = mChild.transform;
				// After parenting, local position, rotation and scale are reset so the child sits
				// exactly on this transform.
				child.parent = t;
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
