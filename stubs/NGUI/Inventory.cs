// Stand-in for the classes of NGUI's inventory example that EquipItems, EquipRandomItem,
// InvAttachmentPoint, UIEquipmentSlot and UIStorageSlot use, written from those callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Boots }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The model shown at the attachment point of the item's slot.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }
}

/// <summary>A component holding items; every database in the scene is in list.</summary>
public class InvDatabase : MonoBehaviour
{
	public static readonly List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		return list.SelectMany(d => d.items).FirstOrDefault(i => i.id == id);
	}
}

/// <summary>The items worn, one a slot; a change shows the item's model at that slot's attachment point.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}

	/// <summary>Swaps when the item fits that slot (or is null), else hands the item back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		foreach (InvAttachmentPoint point in AttachmentPoints().Where(p => p.slot == slot))
			point.Attach(item != null ? item.baseItem.attachment : null);
		return prev;
	}

	IEnumerable<InvAttachmentPoint> AttachmentPoints()
	{
		var stack = new Stack<Transform>(new[] { transform });
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			InvAttachmentPoint p = t.GetComponent<InvAttachmentPoint>();
			if (p != null) yield return p;
			for (int i = 0; i < t.childCount; i++) stack.Push(t.GetChild(i));
		}
	}
}

/// <summary>A number of slots, each holding an item or nothing.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	readonly Dictionary<int, InvGameItem> mItems = new Dictionary<int, InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}

	/// <summary>Swaps within the storage's slots; outside them the item is handed back.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		return prev;
	}
}

/// <summary>
/// A slot shows the observed item's name on its label. A click puts the held item in through
/// Replace and holds what comes back: with nothing held, that picks the slot's item up.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem held;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick() { held = Replace(held); }

	void Update()
	{
		InvGameItem item = observedItem;
		if (label != null) label.text = item != null ? item.baseItem.name : string.Empty;
	}
}
