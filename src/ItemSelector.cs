/*
 * Drives a three-slot item wheel made of a main slot and the slots above and below it, each an
 * Image found by GameObject name. Start seeds three IDs and three empty names, then shows sprite 0
 * in the main slot, the last sprite on top and sprite 1 below. Each Up arrow press advances the
 * selection through MenuUpdate. IDs index the sprite and name lists directly, so both lists need
 * an entry for every ID. RefreshMenu reapplies the current indices after list entries are
 * replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemSelector : MonoBehaviour
{
    private Image mainSlot;
    private Image topSlot;
    private Image downSlot;

    public List<int> itemListID = new List<int>();
    public List<string> itemListName = new List<string>();
    public List<Sprite> itemSpriteList = new List<Sprite>();
    private int currentItem;
    private int nextItem;
    private int previousItem;

    public string mainSlotName;
    public string topSlotName;
    public string downSlotName;
    // Start is called before the first frame update
    void Start()
    {
        itemListID.Add(0);
        itemListID.Add(1);
        itemListID.Add(2);

        itemListName.Add("");
        itemListName.Add("");
        itemListName.Add("");

        mainSlot = GameObject.Find("MainSlot").GetComponentInChildren<Image>();
        topSlot = GameObject.Find("TopSlot").GetComponentInChildren<Image>();
        downSlot = GameObject.Find("LowSlot").GetComponentInChildren<Image>();

        // itemSpriteList is filled in the Inspector and must hold at least two sprites at this
        // point.
        mainSlot.sprite = itemSpriteList[0];
        currentItem = itemListID[0];
        topSlot.sprite = itemSpriteList[itemSpriteList.Count - 1];
        nextItem = itemListID[itemListID.Count - 1];
        downSlot.sprite = itemSpriteList[1];
        previousItem = itemListID[1];
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            MenuUpdate(currentItem);
        }
    }

    public void MenuUpdate(int _itemId)
    {
        // With three IDs, current 0 becomes 1 and takes the first branch (next 0, previous 2).
        // Current 1 becomes 2 and takes the second branch (next 1, previous 0). Current 2 becomes
        // 3 and wraps through the third branch to current 0, next 2, previous 1.
        _itemId++;
        if (_itemId - 1 >= 0 && _itemId + 1 < itemListID.Count)
        {
            currentItem = itemListID[_itemId];
            nextItem = itemListID[_itemId - 1];
            previousItem = itemListID[_itemId + 1];
        
        }
        else if (_itemId == itemListID.Count - 1)
        {
            currentItem = itemListID[_itemId];
            nextItem = itemListID[_itemId - 1];
            previousItem = itemListID[0];
        }
        else if (_itemId > itemListID.Count - 1)
        {
            currentItem = itemListID[0];
            nextItem = itemListID[itemListID.Count - 1];
            previousItem = itemListID[1];
        
        }
        else if (_itemId == 0)
        {
            currentItem = itemListID[1];
            nextItem = itemListID[0];
            previousItem = itemListID[2];
        }
        
        mainSlot.sprite = itemSpriteList[currentItem];
        topSlot.sprite = itemSpriteList[nextItem];
        downSlot.sprite = itemSpriteList[previousItem];

        mainSlotName = itemListName[currentItem];
        topSlotName = itemListName[nextItem];
        downSlotName = itemListName[previousItem];
    }

    public void RefreshMenu()
    {
        mainSlot.sprite = itemSpriteList[currentItem];
        topSlot.sprite = itemSpriteList[nextItem];
        downSlot.sprite = itemSpriteList[previousItem];

        mainSlotName = itemListName[currentItem];
        topSlotName = itemListName[nextItem];
        downSlotName = itemListName[previousItem];
    }
}
