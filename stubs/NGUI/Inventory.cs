/*
 * Stand-in for NGUI 3.x's "Examples/Inventory" classes that src's inventory scripts build on
 * (global namespace): item definitions (InvBaseItem) kept in databases (InvDatabase, found by a
 * 32-bit id = database id << 16 | item id), items made from them (InvGameItem), a character's
 * equipment (InvEquipment: one item a slot, whose attachment prefab it places at the matching
 * InvAttachmentPoint among its children), a plain item storage (UIItemStorage) and the slot widget
 * base (UIItemSlot) that shows its item's name and icon and swaps it with the item in hand on a click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
    public string iconName;
}

public class InvGameItem
{
    /// <summary>Twelve grades, from worst to best.</summary>
    public enum Quality { Ruined, Cracked, Shabby, Plain, Common, Sound, Fine, Choice, Superior, Rare, Heroic, Mythic }

    public int id;
    public Quality quality = Quality.Common;
    public int itemLevel = 1;
    InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi) { this.id = id; mBaseItem = bi; }

    public InvBaseItem baseItem { get { return mBaseItem; } }
    public string name { get { return quality + " " + mBaseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>The databases on every live object.</summary>
    public static InvDatabase[] list
    {
        get { return EngineLoop.Objects().SelectMany(o => o.GetComponents<InvDatabase>()).ToArray(); }
    }

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16, id16 = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
            if (db.databaseID == dbID) return db.items.FirstOrDefault(i => i.id16 == id16);
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

    /// <summary>Puts the item in the slot and returns the one it held; an item of another slot is handed back.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;
        InvGameItem prev = GetItem(slot);
        mItems[slot] = item;
        // InvAttachmentPoint is the game's own copy of the example script, so it is reached by name.
        foreach (MonoBehaviour ip in GetComponentsInChildren<MonoBehaviour>(true))
            if (ip.GetType().Name == "InvAttachmentPoint" && (InvBaseItem.Slot)ip.GetType().GetField("slot").GetValue(ip) == slot)
                ip.GetType().GetMethod("Attach").Invoke(ip, new object[] { item != null ? item.baseItem.attachment : null });
        return prev;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    List<InvGameItem> mItems = new List<InvGameItem>();

    /// <summary>One entry a slot, grown to maxItemCount on demand.</summary>
    public List<InvGameItem> items
    {
        get { while (mItems.Count < maxItemCount) mItems.Add(null); return mItems; }
    }

    public InvGameItem GetItem(int slot) { return slot < items.Count ? mItems[slot] : null; }

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot >= items.Count) return item;
        InvGameItem prev = mItems[slot];
        mItems[slot] = item;
        return prev;
    }
}

public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;

    static UIItemSlot() { EngineLoop.Resetting += () => draggedItem = null; }

    /// <summary>The item in hand, picked up from one slot and put down in another.</summary>
    public static InvGameItem draggedItem { get; private set; }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        draggedItem = Replace(draggedItem);
        Refresh();
    }

    void Update() { Refresh(); }

    void Refresh()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.name : "";
        if (icon != null) icon.spriteName = item != null ? item.baseItem.iconName : null;
    }
}
