/*
 * Stores added objects in order and deactivates each, so Find no longer returns it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public List<GameObject> inventoryItems = new List<GameObject>();

    public void AddItem(GameObject item)
    {
        inventoryItems.Add(item);
        item.SetActive(false);
    }
}
