/*
 * Stores the item inventory as one player-prefs string of "Slot.Amount/" entries; with slots X and
 * Y holding 3 and 1, the string is "X.3/Y.1/". AddItem reloads that string, adds the amount to a
 * matching slot or appends a new entry, and writes the whole list back.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryItem
{
    public InventorySlotName SlotName;
    public int Amount;
}

public class InventoryManager : MonoBehaviour
{
    List<InventoryItem> _items = new List<InventoryItem>();

  
    public void AddItem(InventoryItem value)
    {
        // Reloads from prefs on every add, so the list in memory never lags behind the stored
        // data.
        _items = GetUseInventory();
        // Null comes back only when the stored string is empty, and then the new item starts the
        // list.
        if(_items == null)
        {
            _items = new List<InventoryItem>();
            _items.Add(new InventoryItem()
            {
                SlotName = value.SlotName,
                Amount = value.Amount
            });
            UpdateInventory(_items);
            return;
        }
        else
        {
            foreach(InventoryItem item in _items)
            {
                // Only the first entry with the same slot is merged: a stored 3 plus an added 2 is
                // saved as 5.
                if(item.SlotName == value.SlotName)
                {
                    item.Amount += value.Amount;
                    UpdateInventory(_items);
                    return;
                }
            }

            _items.Add(new InventoryItem()
            {
                SlotName = value.SlotName,
                Amount = value.Amount
            });
            UpdateInventory(_items);
        }
    }

    List<InventoryItem> GetUseInventory()
    {
        _items = new List<InventoryItem>();
        string inventorystr = PlayerPrefs.GetString(PlayerPrefsKeys.ItemInventory.ToString(), "");
        string inventoryItemName = "";
        string inventoryItemAmount = "";
        bool isName = true;

        if(inventorystr == "")
            return null;

        // Characters build the name until a '.', then the amount until a '/', where the pair is
        // parsed and both buffers are cleared. A final segment without a '/' is dropped.
        // Enum.Parse and int.Parse throw on an unknown slot name or a non-numeric amount.
        for (int i = 0; i < inventorystr.Length; i++)
        {
            if (inventorystr[i] != '.' && inventorystr[i] != '/')
            {
                if (isName)
                {
                    inventoryItemName += inventorystr[i];
                }
                else
                {
                    inventoryItemAmount += inventorystr[i];
                }
            }
            else
            {
                if (inventorystr[i] == '.')
                {
                    isName = false;
                }
                else if (inventorystr[i] == '/')
                {
                    isName = true;
                    _items.Add(new InventoryItem()
                    {
                        SlotName = (InventorySlotName)System.Enum.Parse(typeof(InventorySlotName), inventoryItemName),
                        Amount = int.Parse(inventoryItemAmount)
                    });
                    inventoryItemName = "";
                    inventoryItemAmount = "";
                }
            }
        }

        return _items;
    }

    void UpdateInventory(List<InventoryItem> inventory)
    {
        string inventoryUpdate = "";

        foreach(InventoryItem item in inventory)
        {
            // Every entry, the last one included, ends in '/', which the parser needs before it
            // will emit that entry.
            inventoryUpdate += $"{item.SlotName}.{item.Amount}" + "/";
        }

        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.ItemInventory, inventoryUpdate);

    }

}
