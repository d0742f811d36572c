using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// OnClick event handler that will equip a random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Only the first database is used. The list index, not a database ID, becomes the item's ID.
	/// An empty list equips nothing.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Random quality
		int maxQualities = 12;

		// Start by selecting a random item
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];

		// Instantiate the item
		InvGameItem gi = new InvGameItem(index, bi);
		gi.quality = (InvGameItem.Quality)Random.Range(0, maxQualities);
		gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip the selected item
		equipment.Equip(gi);
	}
}
