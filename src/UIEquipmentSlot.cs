using UnityEngine;

/// <summary>
/// Same as ItemSlot, except it references an item equipped on the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Returns the item this slot is observing
	override protected InvGameItem observedItem
	{
		// With no equipment assigned, the slot shows nothing.
		get { return equipment != null ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// If the item is allowed to go into the current slot, swap them and return 'true'.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// With no equipment, the item is handed back unchanged, so the drop has no effect.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
