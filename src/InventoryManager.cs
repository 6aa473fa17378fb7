/*
 * Keeps the player's inventory across scenes as a slide-in bar of slot objects keyed by item ID,
 * with a current selection and a preview image. AddItem puts a new slot at the top of the list and
 * opens the bar if it is closed. It can also play an animation in which the icon grows at the
 * screen centre and flies into its slot. Selecting an item either makes it current or, for a
 * function item, runs an action such as loading the laptop scene or showing the hint through a
 * full-screen fade. E toggles the bar, which slides vertically between its starting height and
 * inventoryClosePos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    public Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();
    public Transform contentTransform;
    public GameObject InventoryItem;
    public GameObject inventoryPanel;
    public Transform centerPosition;
    private Vector3 centerPos;
    public Image preview;
    public Item currentItem;
    public string currentItemID;
    public ScrollRect sliderBar;
    
    public Transform inventoryBar;
    public Transform inventoryItem;
    public float inventoryOriginalPos;
    public Transform inventoryClosePos;
    public GameObject hint;
    
    public List<Item> debugUseItem = new List<Item>();
    public bool isOpen = false;
    public Image itemPreview;

    public Item nullItem;

    public void Awake()
    {
        // When another InventoryManager exists this instance destroys its GameObject;
        // DontDestroyOnLoad keeps the instance across scene loads.
        if (FindObjectsOfType<InventoryManager>().Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        centerPos = centerPosition.position;
        // The bar's starting height is recorded as the open position before the bar is slid
        // closed.
        inventoryOriginalPos = inventoryBar.position.y;
        CloseInventory();

        // These items are added without animation, but AddItem still opens the bar when it is
        // closed.
        foreach (var item in debugUseItem)
        {
            AddItem(item, false);
        }
    }
    
    // when an item is selected
    public void SelectItem(Item _item)
    {
        // Function items act at once and never become the current item.
        if (_item.selectFunction)
        {
            ProcessFunction(_item.functionID);
            return;
        }

        currentItemID = _item.ID; // for error checking
        currentItem = _item;
        itemPreview.sprite = _item.icon;
    }

    public void ProcessFunction(string id)
    {
        switch (id)
        {
            case "LaptopGame":
                // Inside the laptop scene already, nothing happens.
                if (SceneManager.GetActiveScene().name == "LaptopGame") return;
                // Once the progress flag is set the laptop game is not entered again;
                // previousScene records where to return.
                if (!GameManager.getProgress("LaptopGame"))
                {
                    GameManager.previousScene = SceneManager.GetActiveScene().name;
                    System.Action trigger = () =>
                    {
                        SceneManager.LoadScene("LaptopGame");
                    };
                    StartCoroutine(FindObjectOfType<FadeManager>().Fade(trigger));
                }
                break;
            
            case "Letter":
                // Show Hint Text
                OpenHint();
                break;
            
            default:
                break;
        } 
    }

    public void OpenHint()
    {
        System.Action openHint = () =>
        {
            hint.SetActive(true);
        };
        StartCoroutine(FindObjectOfType<FadeManager>().Fade(openHint));
    }

    public void CloseHint()
    {
        System.Action closeHint = () =>
        {
            hint.SetActive(false);
        };
        StartCoroutine(FindObjectOfType<FadeManager>().Fade(closeHint));
    }

    public void OpenInventory()
    {
        isOpen = true;
        StartCoroutine(openInventory());
    }

    public void CloseInventory()
    {
        isOpen = false;
        StartCoroutine(closeInventory());
    }
    
    /// <summary>
    /// If the removed item is selected, nullItem is selected in its place. The ID must be present,
    /// because the dictionary indexer throws for an unknown one.
    /// </summary>
    public void RemoveObject(string itemID)
    {
        if (currentItem != null && currentItem.ID == itemID)
        {
            SelectItem(nullItem);
        }
        Destroy(items[itemID]);
        items.Remove(itemID);
    }

    public bool hasItem(string itemID)
    {
        return items.ContainsKey(itemID);
    }

    IEnumerator closeInventory()
    {
        // Only the y coordinate moves, from the recorded open height to inventoryClosePos; closing
        // always starts from the open height.
        Vector3 barOrPos = new Vector3(inventoryBar.position.x, inventoryOriginalPos, inventoryBar.position.z);
        Vector3 barNuPos = new Vector3(inventoryBar.position.x, inventoryClosePos.position.y, inventoryBar.position.z);

        Vector3 itemOrPos = new Vector3(inventoryItem.position.x, inventoryOriginalPos, inventoryItem.position.z);
        Vector3 itemNuPos = new Vector3(inventoryItem.position.x, inventoryClosePos.position.y, inventoryItem.position.z);


        // f runs past 1, but Vector3.Slerp clamps t to [0, 1], so the last steps hold the end
        // position.
        for (float f = 0f; f <= 1.2f; f += 0.2f)
        {
            inventoryBar.position = Vector3.Slerp(barOrPos, barNuPos, f);
            inventoryItem.position = Vector3.Slerp(itemOrPos, itemNuPos, f);
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator openInventory()
    {
        Vector3 barOrPos = new Vector3(inventoryBar.position.x, inventoryOriginalPos, inventoryBar.position.z);
        // Opening starts from wherever the bar is now and slides to the recorded open height.
        Vector3 barNuPos = inventoryBar.position;

        Vector3 itemOrPos = new Vector3(inventoryItem.position.x, inventoryOriginalPos, inventoryItem.position.z);
        Vector3 itemNuPos = inventoryItem.position;
        
        for (float f = 0f; f <= 1.2f; f += 0.2f)
        {
            inventoryBar.position = Vector3.Slerp(barNuPos, barOrPos, f);
            inventoryItem.position = Vector3.Slerp(itemNuPos, itemOrPos, f);
            yield return new WaitForSeconds(0.02f);
        }
    }
    
    // add kindly
    public void AddItem(Item _item, bool animation = true)
    {
        // The slot is created before items.Add, which throws on a duplicate ID.
        GameObject gui = Instantiate(InventoryItem, contentTransform);
        gui.transform.SetSiblingIndex(0); // make first cell
        gui.GetComponent<InventoryItem>().SetItem(_item);
        
        if (!isOpen)
        {
            OpenInventory();
        }
        
        items.Add(_item.ID, gui);
        preview.sprite = _item.icon;

        if (animation)
        {
            StartCoroutine(itemAnimation(gui));
        }
    }
    
    //preview
    IEnumerator itemAnimation(GameObject _item)
    {
        // The slot stays hidden while the preview flies toward it and is shown again at the end.
        _item.GetComponent<Image>().enabled = false;
        preview.transform.position = centerPos;
        // wait a frame so that it may get updated
        yield return null;
        // After one frame the new slot has its layout size, so the preview copies it.
        preview.GetComponent<RectTransform>().sizeDelta = _item.GetComponent<RectTransform>().sizeDelta;
        
        Vector3 newPos = _item.transform.position;

        preview.gameObject.SetActive(true);
        
        // first scale
        
        Vector3 initialSize = new Vector3(1f, 1f, 1f);
        Vector3 largeSize = new Vector3(4f, 4f, 4f);
        yield return new WaitForSeconds(0.1f);
        // Lerp clamps too, so running past 1 leaves the preview at four times its normal scale.
        for (float f = 0f; f <= 1.3f; f += 0.1f)
        {
            preview.transform.localScale = Vector3.Lerp(initialSize, largeSize, f);
            yield return new WaitForSeconds(0.05f);
        }
        preview.transform.localScale = largeSize;
        yield return new WaitForSeconds(0.5f);
        
        // second move 
        
        newPos = _item.transform.position;
        // time to start

        Debug.Log(_item.transform.position + "  " + newPos);
        
        // The slot position is read again after the pauses, so it reflects any movement of the bar
        // or list since the start. The preview moves there from the centre while shrinking back to
        // normal scale.
        for (float f = 0f; f <= 1.3f; f += 0.05f)
        {
            preview.transform.position = Vector3.Lerp(centerPos, newPos, f);
            preview.transform.localScale = Vector3.Lerp(largeSize, initialSize, f);
            
            yield return new WaitForSeconds(0.05f);
        }

        preview.transform.localScale = initialSize;
        
        // finish third go to position
        
        yield return new WaitForSeconds(0.05f);
        preview.gameObject.SetActive(false);
        
        _item.GetComponent<Image>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // E toggles the bar between its open and closed positions.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (isOpen)
            {
                CloseInventory();
            }
            else
            {
                OpenInventory();
            }
        }
    }
}
