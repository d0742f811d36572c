using UnityEngine;

/// <summary>
/// Same as ItemSlot, except it references a slot within an item storage container.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	// Returns the item this slot is observing
	override protected InvGameItem observedItem
	{
		// With no storage assigned, the slot shows nothing.
		get { return storage != null ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// If the item is allowed to go into the current slot, swap them and return 'true'.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// With no storage, the item is handed back unchanged, so the drop has no effect.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
