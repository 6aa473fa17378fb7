/*
 * One slot in the inventory list: SetItem stores the item and shows its icon, and Select passes it
 * to the InventoryManager found at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    public Item item;
    
    private InventoryManager _inventoryManager;
    public Image display;
    
    // Start is called before the first frame update
    void Start()
    {
        _inventoryManager = FindObjectOfType<InventoryManager>();
    }

    public void SetItem(Item _item)
    {
        item = _item;
        display.sprite = item.icon;
    }

    public void Select()
    {
        _inventoryManager.SelectItem(item);
    }
}
