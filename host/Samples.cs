/*
 * "Samples": one short scene that places the sample components src holds but no game scene uses,
 * as a scene file would: DOTween's Basics (cubeA and cubeB from (1, 0, 0)) and Sequences (its
 * target from (-2, 0, 0)); NGUI's inventory example (an item database whose items carry an
 * attachment prefab and an icon name, a character with EquipItems, InvEquipment and one
 * InvAttachmentPoint a slot, a random-equip button, equipment and storage slot widgets); and the
 * Mirilio wall (MirilioWallManager with its media code, DemoWall's two GUI buttons).
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    static class Samples
    {
        static readonly InvBaseItem.Slot[] Slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body };

        public static void Build()
        {
            // DOTween samples.
            Basics basics = Kit.Add<Basics>("Basics");
            basics.cubeA = Kit.Obj("cubeA", null, 1, 0).transform;
            basics.cubeB = Kit.Obj("cubeB", null, 1, 0).transform;
            Kit.Add<Sequences>("Sequences").target = Kit.Obj("SequenceTarget", null, -2, 0).transform;

            // The inventory: prefabs are kept under an inactive holder, as assets that are not in the scene.
            Transform prefabs = Kit.Obj("Prefabs", null, 0, 0, null, false).transform;
            InvDatabase db = Kit.Add<InvDatabase>("ItemDatabase");
            string[] names = { "Sword", "Axe", "Buckler", "Tower Shield", "Leather Armor" };
            InvBaseItem.Slot[] slotOf = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body };
            for (int i = 0; i < names.Length; i++)
            {
                string model = names[i].Replace(" ", "");
                db.items.Add(new InvBaseItem { id16 = i, name = names[i], slot = slotOf[i], minItemLevel = 1, maxItemLevel = 30,
                    attachment = Kit.Obj(model + "Model", prefabs), iconName = "icon_" + model });
            }

            GameObject hero = Kit.Obj("Hero", null, 0, -3);
            foreach (InvBaseItem.Slot slot in Slots) Kit.Add<InvAttachmentPoint>(slot + "Point", hero.transform).slot = slot;
            InvEquipment equipment = hero.AddComponent<InvEquipment>();
            hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 2, 99 };

            Transform ui = Kit.Obj("UIRoot").transform;
            Kit.Button("RandomItemButton", ui, "Random item", null, 0, 300).gameObject.AddComponent<EquipRandomItem>().equipment = equipment;
            for (int i = 0; i < Slots.Length; i++)
            {
                UIEquipmentSlot s = Slot<UIEquipmentSlot>(Slots[i] + "Slot", ui, -200 + 200 * i, 0);
                s.equipment = equipment;
                s.slot = Slots[i];
            }
            UIItemStorage storage = Kit.Add<UIItemStorage>("Storage", ui, 0, -200);
            storage.maxItemCount = 3;
            for (int i = 0; i < storage.maxItemCount; i++)
            {
                UIStorageSlot s = Slot<UIStorageSlot>("StorageSlot" + i, storage.transform, -200 + 200 * i, 0);
                s.storage = storage;
                s.slot = i;
            }

            // The Mirilio wall.
            Kit.Add<MirilioWallManager>("MirilioWallManager").MediaCode = "SAMPLE-MEDIA-0001";
            Kit.Add<DemoWall>("DemoWall");
        }

        /// <summary>An item slot widget: a collider to click, with its icon and label.</summary>
        static T Slot<T>(string name, Transform parent, float x, float y) where T : UIItemSlot
        {
            T slot = Kit.Add<T>(name, parent, x, y);
            slot.gameObject.AddComponent<BoxCollider>();
            slot.icon = Kit.UISprite(name + "Icon", slot.transform);
            slot.label = Kit.Label(name + "Label", slot.transform);
            return slot;
        }

        public static void Describe(StringBuilder s)
        {
            Basics basics = UnityEngine.Object.FindObjectOfType<Basics>();
            if (basics == null) return;
            Transform target = UnityEngine.Object.FindObjectOfType<Sequences>().target;
            s.AppendLine(string.Format("at {0} s: cubeA {1}, cubeB {2}, target {3} rotation {4} scale y {5}", N(Time.time),
                V(basics.cubeA.position), V(basics.cubeB.position), V(target.position), V(target.eulerAngles, 360), N(target.localScale.y)));

            InvEquipment equipment = UnityEngine.Object.FindObjectOfType<InvEquipment>();
            s.AppendLine("equipped: " + string.Join(", ", Slots.Select(slot =>
            {
                InvGameItem item = equipment.GetItem(slot);
                Transform point = equipment.GetComponentsInChildren<InvAttachmentPoint>().First(p => p.slot == slot).transform;
                return slot + " " + (item == null ? "none" : item.name + " lv " + item.itemLevel)
                    + (point.childCount > 0 ? " (" + point.GetChild(0).name + ")" : "");
            })));
            s.AppendLine("slots: " + string.Join(", ", EngineLoop.Objects().Select(o => o.GetComponent<UIItemSlot>()).Where(slot => slot != null)
                .Select(slot => slot.name + " " + (slot.label.text == "" ? "empty" : "\"" + slot.label.text + "\" " + slot.icon.spriteName))));
            s.AppendLine("in hand: " + (UIItemSlot.draggedItem == null ? "none" : UIItemSlot.draggedItem.name));
        }

        /// <summary>A number to two decimals, without a minus sign on zero (angles wrap at wrap).</summary>
        static string N(float f, double wrap = double.PositiveInfinity)
        {
            return (Math.Round(f, 2) % wrap + 0.0).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        static string V(Vector3 v, double wrap = double.PositiveInfinity)
        {
            return "(" + N(v.x, wrap) + ", " + N(v.y, wrap) + ", " + N(v.z, wrap) + ")";
        }
    }
}
