/*
 * Keeps the player's backpack, keychain, money and worn outfit, and moves items between the
 * backpack and an open container or vendor. Backpack contents live in the parallel arrays
 * currentInventoryItems and currentItemStacks, and keys live in currentKeys; CreateInventory and
 * CreateKeychain destroy and re-create the UI buttons from those arrays, so callers rebuild after
 * changing them. GetAllItems parses '+'-separated text assets from Resources into localized names,
 * descriptions and the edible, drinkable, key and outfit lists. Clicks come through HoverInvItem,
 * which records the button under the pointer, and ClickedItem, which routes by open container or
 * vendor and by the button's tag. Vendor trades are staged by MarkInventoryItem and
 * MarkVendorItem, applied by SellToVendor or BuyFromVendor, and cleared by ResetSale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InventoryScript : MonoBehaviour
{
    /// <summary>
    /// ID of the worn outfit; string.Empty means none, and SetClothesImages then makes the outfit
    /// image fully transparent.
    /// </summary>
    public string equippedOutfit;
    public Color inventoryItemRestColor;
    public Color inventoryItemHighlightColor;
    /// <summary>
    /// Found in FindScripts among the children of the PlayerFinder object; the add and remove
    /// methods re-run FindScripts when it is still null.
    /// </summary>
    private Animator playerAnimator;
    public Animator inventoryButtonAnim;
    public Image inventoryButtonImage;
    public GameObject inventoryImage;
    public GameObject theBackpack;
    public GameObject theKeychain;
    public Camera inventoryCamera;
    Ray ray;
    RaycastHit hit;
    private GameObject mannequinHoverObject;
    GameObject newItem;
    /// <summary>
    /// Replaced in CreateInventory with every InventoryButton found in the scene, so the starting
    /// length of 99 is not kept.
    /// </summary>
    private InventoryButton[] allCurrentItemImages = new InventoryButton[99]; 
    private InventoryButton[] allCurrentKeyImages = new InventoryButton[99]; 
    public Image[] containerSlots;
    public Image[] vendorSlots;
    public Image[] inventorySlotImages;
    public Image[] keysSlotImages;
    /// <summary>
    /// Backpack slot IDs, nine after Start; a slot that is null or string.Empty is free, and the
    /// index is the button's myPlaceInInventory.
    /// </summary>
    public string[] currentInventoryItems;
    /// <summary>
    /// Unit count for the slot with the same index in currentInventoryItems; 0 for a free slot.
    /// </summary>
    public int[] currentItemStacks;
    /// <summary>
    /// Six keychain slots, filled by AddKey at the first null or empty entry.
    /// </summary>
    public string[] currentKeys;
    /// <summary>
    /// Item ID to sprite, filled once per ID by GetAllItems and read when buttons are built.
    /// </summary>
    public Dictionary<string, Sprite> allItems;
    public Dictionary<string, Sprite> currentItemsList;
    public Dictionary<string, Sprite> currentKeysList;
    /// <summary>
    /// Item ID to localized display name from the allitems text asset.
    /// </summary>
    public Dictionary<string, string> itemTags; 
    public Dictionary<string, string> itemDescriptions;
    /// <summary>
    /// Mannequin object to the material cached by SetMaterials, used by ResetColor to restore it.
    /// </summary>
    private Dictionary<GameObject, Material> allMaterials;
    public string containerType;
    public string vendorType;
    /// <summary>
    /// Coins held; AddToWallet, RemoveFromWallet, SetExactMoney and the trade methods change it.
    /// </summary>
    public int totalMoney;
    /// <summary>
    /// Balance of the staged trade: marking backpack items adds their sell price, marking vendor
    /// items subtracts their buy price, so a negative value is a cost.
    /// </summary>
    public int totalPrice;
    public Image playerImage;
    Sprite thisSprite;
    int slotNumber;
    int column;
    int row;
    private string givenItem, foundItem;
    private TextAsset fetchedItemList;
    public bool iHaveIt;
    /// <summary>
    /// Slot capacity the free count is measured against; CreateInventory sets freeInventorySlots to
    /// backpackSize minus occupied slots.
    /// </summary>
    public int backpackSize;
    public int occupiedSlots;
    /// <summary>
    /// Recomputed by CreateInventory and also decremented by AddItem when it fills an empty slot,
    /// so consecutive adds before a rebuild see the reduced count.
    /// </summary>
    public int freeInventorySlots;
    private GUIScript guiScript;
    private EssentialItems essentials;
    private GameObject hoverItem;
    private Vector2 hoverItemStartPlace;
    private bool hoversInventorySlot;
    private bool hoversContainerSlot;
    public bool isDragging;
    public bool containerOpen;
    public bool vendorOpen;
    private ContainerScript currentContainer;
    private VendorScript currentVendor;
    public Image equippedOutfitImage;
    private CharacterCustomization characterCustomization;
    /// <summary>
    /// Set by ClickedItem; EatItem, DrinkItem and SwitchDiscardItem later read its
    /// myPlaceInInventory.
    /// </summary>
    private InventoryButton lastClickedButton;
    private string lastClickedItem;
    private AudioManager audioManager;
    private float imageOffsetX;
    private float imageOffsetY;
    /// <summary>
    /// Set in the inspector and read only by CheckIfItemIsKey; it is separate from keyItems, which
    /// is loaded from text.
    /// </summary>
    public string[] allItemsThatAreKeys;
    private JournalManager questLog;
    /// <summary>
    /// Backpack buttons highlighted for sale; ResetSale restores their colour and empties the list.
    /// </summary>
    public List<GameObject> markedInventoryItems;
    public List<GameObject> markedVendorItems;
    public Button sellButton;
    public Button buyButton;
    public List<string> edibleItems;
    public List<string> drinkableItems;
    public List<string> keyItems;   
    public List<string> outfitItems;   
    public GameObject eatItemPopup;
    public GameObject drinkItemPopup;
    /// <summary>
    /// Item that could not fit when given, held while the discard popup lets the player swap it for
    /// a backpack item.
    /// </summary>
    public string surplusItem;
    private DialogScript dialogScript;
    private InteractScript interactScript;
    private KnownFacts knownFacts;
    private SettingsScript settingsScript;

    /// <summary>
    /// Order matters: the collections must exist before GetAllItems writes into them, and
    /// GetAllItems must fill allItems and itemTags before CreateInventory builds buttons from them.
    /// </summary>
    private void Start()
    {        
        allItems = new Dictionary<string, Sprite>(); 
        currentItemsList = new Dictionary<string, Sprite>();
        currentKeysList = new Dictionary<string, Sprite>();
        itemTags = new Dictionary<string, string>();
        itemDescriptions = new Dictionary<string, string>(); 
        allMaterials = new Dictionary<GameObject, Material>();
        markedInventoryItems = new List<GameObject>();
        markedVendorItems = new List<GameObject>();
        // Nine backpack slots and six key slots; inventorySlotImages and keysSlotImages are
        // indexed by the same positions.
        currentInventoryItems = new string[9];
        currentItemStacks = new int[9];
        currentKeys = new string[6];
        GetAllItems();
        CreateInventory();
        // CreateInventory has already cached these through SetMoneyText, which calls FindScripts
        // when guiScript is null; this call refreshes them.
        FindScripts();
        SetMoneyText();
        // No trade is staged at start, so both trade buttons begin disabled.
        buyButton.interactable = false;
        sellButton.interactable = false;        
    }
    
    /// <summary>
    /// Caches scene singletons by type; several methods call it lazily when a reference is still
    /// null, for example when they run before Start.
    /// </summary>
    private void FindScripts()
    {        
        guiScript = FindObjectOfType<GUIScript>();
        essentials = FindObjectOfType<EssentialItems>();        
        characterCustomization = FindObjectOfType<CharacterCustomization>();
        audioManager = FindObjectOfType<AudioManager>();        
        questLog = FindObjectOfType<JournalManager>();      
        // FindObjectOfType returns null when no PlayerFinder exists, so this line needs one in the
        // scene.
        playerAnimator = FindObjectOfType<PlayerFinder>().gameObject.GetComponentInChildren<Animator>();
        dialogScript = FindObjectOfType<DialogScript>();
        interactScript = FindObjectOfType<InteractScript>();
        knownFacts = FindObjectOfType<KnownFacts>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }

    /// <summary>
    /// The first matching branch wins, so container and vendor routing take priority over wearing,
    /// discarding, eating and drinking. The container and vendor branches read hoverItem's tag, so
    /// HoverInvItem must already have recorded the button under the pointer; tag inventoryItem
    /// marks backpack buttons and convenItem marks container or vendor buttons.
    /// </summary>
    public void ClickedItem(GameObject thisItem) //Special action by clicking an item
    {
        lastClickedButton = thisItem.GetComponent<InventoryButton>();
        lastClickedItem = thisItem.GetComponent<InventoryButton>().myKey;        

        if (containerOpen && hoverItem.gameObject.tag == "inventoryItem")
        {
            AddToContainer();
            print("0");
            interactScript.SetHoverText(null);
        }
        else if (containerOpen && hoverItem.gameObject.tag == "convenItem")
        {
            GetFromContainer();
            interactScript.SetHoverText(null);
        }
        else if (vendorOpen && hoverItem.gameObject.tag == "inventoryItem")
        {
            MarkInventoryItem(hoverItem);
        }
        else if (vendorOpen && hoverItem.gameObject.tag == "convenItem")
        {
            MarkVendorItem(hoverItem);
        }        
        else if (!vendorOpen && !containerOpen && outfitItems.Contains(lastClickedItem))
        {
            // The slot is freed first, so the outfit taken off fits in it; the backpack is then
            // rebuilt with it.
            RemoveItem(lastClickedItem);
            SetNewClothes(lastClickedItem);
            CreateInventory();
        }        
        else if (guiScript.discardPopup.activeSelf)
        {
            // While the discard popup is open, clicking a backpack item swaps it with surplusItem.
            SwitchDiscardItem(lastClickedItem);
            interactScript.SetHoverText(null);
        }
        else if (edibleItems.Contains(lastClickedItem))
        {
            // The popup only asks; the item is consumed later by EatItem through
            // lastClickedButton.
            eatItemPopup.SetActive(true);
            interactScript.SetHoverText(null);
        }
        else if (drinkableItems.Contains(lastClickedItem))
        {
            drinkItemPopup.SetActive(true);
            interactScript.SetHoverText(null);
        }      
        else if (!containerOpen && !vendorOpen && !guiScript.keychainGUI.activeSelf)
        {
            // Re-reads the clicked ID and button from the hovered button when no other action
            // applies.
            lastClickedItem = hoverItem.GetComponent<InventoryButton>().myKey;
            lastClickedButton = hoverItem.GetComponent<InventoryButton>();
        }
    }
    
    /// <summary>
    /// Clears the staged trade: disables both buttons, zeroes totalPrice, restores colours of all
    /// marked buttons and clears the vendor's selected counts; currentVendor must be set.
    /// </summary>
    public void ResetSale()
    {
        buyButton.interactable = false;
        sellButton.interactable = false;
        totalPrice = 0;
        foreach(GameObject thisObject in markedInventoryItems)
        {
            thisObject.GetComponent<Image>().color = inventoryItemRestColor;
        }
        markedInventoryItems.Clear();
        foreach(GameObject thisObject in markedVendorItems)
        {
            thisObject.GetComponent<Image>().color = inventoryItemRestColor;
        }
        markedVendorItems.Clear();
        currentVendor.ResetSelectedStack();
        SetMoneyText();
    }

    /// <summary>
    /// Each click on a backpack button stages one more unit for sale until the whole stack is
    /// staged; the next click unstages it completely.
    /// </summary>
    private void MarkInventoryItem(GameObject thisItem)
    {          
        // TryGetValue leaves priceToSell at 0 when the vendor lists no sell price for this ID.
        currentVendor.sellPrices.TryGetValue(thisItem.GetComponent<InventoryButton>().myKey, out int priceToSell);        
        // slotID ends as the index of the first backpack slot holding this ID;
        // selectedAmountInBackpack is indexed the same way.
        int slotID = 0;

        foreach(string slot in currentInventoryItems)
        {
            if(slot == thisItem.GetComponent<InventoryButton>().myKey)
            {
                break;
            }
            else
            {
                slotID++;
            }            
        }

        // Unstage when the item is already marked and either it is a single item or every unit is
        // already staged. Example: price 5, stack 3: clicks one to three add 5 each for 15, the
        // fourth click subtracts 5 × 3 and leaves 0.
        if((markedInventoryItems.Contains(thisItem) && currentItemStacks[slotID] <= 1) || (markedInventoryItems.Contains(thisItem) && currentVendor.selectedAmountInBackpack[slotID] >= currentItemStacks[slotID]))
        {
            currentVendor.selectedAmountInBackpack[slotID] = 0;
            markedInventoryItems.Remove(thisItem);
            thisItem.GetComponent<Image>().color = inventoryItemRestColor;
            // Subtracts the price of the whole stack, matching the per-unit additions made by
            // earlier clicks.
            totalPrice += -1 * (priceToSell * currentItemStacks[slotID]);
            Text[] texts = thisItem.GetComponentsInChildren<Text>();
            foreach(Text text in texts)
            {
                if(text.gameObject.name == "NoSelected")
                {
                    text.text = string.Empty;
                }
            }
        }
        else
        {
            // A single item shows no selected count; its count is set straight to 1.
            if(currentItemStacks[slotID] != 1)
            {
                currentVendor.selectedAmountInBackpack[slotID]++;
                Text[] texts = thisItem.GetComponentsInChildren<Text>();
                foreach(Text text in texts)
                {
                    if(text.gameObject.name == "NoSelected")
                    {
                        text.text = currentVendor.selectedAmountInBackpack[slotID].ToString();
                    }
                }
            }
            else
            {
                currentVendor.selectedAmountInBackpack[slotID] = 1;
            }
            if(!markedInventoryItems.Contains(thisItem))
            {
                markedInventoryItems.Add(thisItem);
            }
            thisItem.GetComponent<Image>().color = inventoryItemHighlightColor;
            // Subtracting a negated price adds the sell price, moving totalPrice toward a gain.
            totalPrice -= -1 * (priceToSell);
        }

        // Selling more distinct items than the vendor has free slots disables selling; marking
        // nothing clears the sale through ResetSale.
        if(markedInventoryItems.Count > currentVendor.freeSlots)
        {
            sellButton.interactable = false;
        }
        else if(markedInventoryItems.Count > 0)
        {
            sellButton.interactable = true;
        }
        else
        {
            ResetSale();
        }        
        SetMoneyText();
    }

    /// <summary>
    /// Mirrors MarkInventoryItem for the vendor's stock, staging units to buy, with counts in
    /// selectedAmountInStack indexed by position in currentVendor.myItems.
    /// </summary>
    private void MarkVendorItem(GameObject thisItem)
    {
        // Missing buy prices read as 0.
        currentVendor.buyPrices.TryGetValue(thisItem.GetComponent<InventoryButton>().myKey, out int priceToBuy);        
        int slotID = 0;

        foreach(string slot in currentVendor.myItems)
        {
            if(slot == thisItem.GetComponent<InventoryButton>().myKey)
            {
                break;
            }
            else
            {
                slotID++;
            } 
        }

        // Unstaging adds back priceToBuy times the whole vendor stack, undoing the per-click
        // subtractions.
        if((markedVendorItems.Contains(thisItem) && currentVendor.currentItemStacks[slotID] <= 1) || (markedVendorItems.Contains(thisItem) && currentVendor.selectedAmountInStack[slotID] >= currentVendor.currentItemStacks[slotID]))
        {
            currentVendor.selectedAmountInStack[slotID] = 0;
            markedVendorItems.Remove(thisItem);
            thisItem.GetComponent<Image>().color = inventoryItemRestColor;
            totalPrice += priceToBuy * currentVendor.currentItemStacks[slotID];
            Text[] texts = thisItem.GetComponentsInChildren<Text>();
            foreach (Text text in texts)
            {
                if(text.gameObject.name == "NoSelected")
                {
                    text.text = string.Empty;
                }
            }
        }
        else
        {
            // For a vendor stack of one, selectedAmountInStack is left unchanged; BuyFromVendor
            // treats a count of 1 or less as one unit.
            if(currentVendor.currentItemStacks[slotID] != 1)
            {
                currentVendor.selectedAmountInStack[slotID]++;
                Text[] texts = thisItem.GetComponentsInChildren<Text>();
                foreach(Text text in texts)
                {
                    if(text.gameObject.name == "NoSelected")
                    {
                        text.text = currentVendor.selectedAmountInStack[slotID].ToString();
                    }
                }
            }
            if(!markedVendorItems.Contains(thisItem))
            {
                markedVendorItems.Add(thisItem);
            }
            thisItem.GetComponent<Image>().color = inventoryItemHighlightColor;
            totalPrice -= priceToBuy;
        }

        // The cost is totalPrice negated. Example: totalMoney 10, two marks at 6 give totalPrice
        // -12, and 12 > 10 disables buying. A missing wallet also disables buying, and after that
        // the number of marked items must not exceed freeInventorySlots.
        if(totalPrice * -1 > totalMoney || !essentials.hasWallet)
        {
            buyButton.interactable = false;
            guiScript.walletCoins.GetComponent<Animator>().Play("notenoughcoins");
        }
        else if(markedVendorItems.Count > freeInventorySlots)
        {
            buyButton.interactable = false;
        }
        else if(markedVendorItems.Count > 0)
        {
            buyButton.interactable = true;
        }
        else
        {
            ResetSale();
        }        
        SetMoneyText();
    }

    /// <summary>
    /// Takes one unit of the clicked container item: ordinary items need a backpack and a free
    /// slot, outfits are worn at once, and keys go onto the keychain.
    /// </summary>
    private void GetFromContainer()
    {
        print("4");
        if(!outfitItems.Contains(lastClickedItem) && !keyItems.Contains(lastClickedItem))
        {
            if(essentials.hasBackpack)
            {
                // With no free slot nothing happens and no message is shown.
                if(freeInventorySlots > 0)
                {                    
                    print("5");
                    AddItem(lastClickedItem, 1);
                    currentContainer.RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
                    // Retagged before CreateInventory, which destroys every button tagged
                    // inventoryItem, so this former container button is removed with the backpack
                    // buttons.
                    hoverItem.gameObject.tag = "inventoryItem";
                    CreateInventory();
                }    
            }
            else
            {
                Refuse();
            }
        }
        else if(outfitItems.Contains(lastClickedItem))
        {
            essentials.SetEssentialItem("Outfit", true);
            currentContainer.RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
            hoverItem.gameObject.tag = "inventoryItem";
            // Because a container is open, SetNewClothes puts the previously worn outfit into this
            // container if it has room.
            SetNewClothes(lastClickedItem);
        }
        else if(keyItems.Contains(lastClickedItem))
        {
            currentContainer.RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
            hoverItem.gameObject.tag = "inventoryItem";
            AddKey(lastClickedItem);
            // AddKey does not rebuild the keychain, so it is rebuilt here.
            CreateKeychain();
        }
    }

    /// <summary>
    /// Moves one unit of the clicked backpack item into the open container when it has a free slot;
    /// otherwise nothing happens.
    /// </summary>
    private void AddToContainer()
    {
        print("1");
        if(currentContainer.freeSlots > 0)
        {
            print("2");            
            RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
            currentContainer.AddItem(lastClickedItem);
            hoverItem.gameObject.tag = "convenItem";
            // Cleared so the next click needs a fresh hover before it is routed.
            hoverItem = null;
        }
    }

    /// <summary>
    /// Applies the staged purchase: for each marked vendor button it charges price times selected
    /// count, or one price when the count is 1 or less. It then adds the units to the backpack for
    /// an Items vendor, or wears the item for a Clothes vendor, and removes them from the vendor's
    /// stock. Example: price 4, count 3, totalMoney 20 leaves 8.
    /// </summary>
    public void BuyFromVendor()
    {
        if(essentials.hasBackpack && essentials.hasWallet)
        {           
            int counter = 0;        
            foreach(GameObject thisObject in markedVendorItems)
            {
                // Missing buy prices read as 0.
                currentVendor.buyPrices.TryGetValue(thisObject.GetComponent<InventoryButton>().myKey, out int priceToBuy);                
                int slotID = 0;
                foreach(string slot in currentVendor.myItems)
                {
                    if(slot == thisObject.GetComponent<InventoryButton>().myKey)
                    {
                        break;
                    }
                    else
                    {
                        slotID++;
                    } 
                }

                // counter is the position in the marked list; slotID is the position in the
                // vendor's stock, which selectedAmountInStack is kept by.
                if((currentVendor.selectedAmountInStack[slotID] > 1 && totalMoney - (priceToBuy * currentVendor.selectedAmountInStack[slotID]) >= 0) || (currentVendor.selectedAmountInStack[slotID] <= 1 && totalMoney - (priceToBuy) >= 0))
                {
                    if(currentVendor.selectedAmountInStack[slotID] > 1)
                    {
                        totalMoney -= priceToBuy * currentVendor.selectedAmountInStack[slotID];
                    }
                    else
                    {
                        totalMoney -= priceToBuy;
                    }                    
                    if(vendorType == "Items")
                    {
                        // A count of 0 comes from a single item that was never counted up, and
                        // still buys one unit.
                        if(currentVendor.selectedAmountInStack[slotID] >= 1)
                        {
                            AddItem(thisObject.GetComponent<InventoryButton>().myKey, currentVendor.selectedAmountInStack[slotID]);
                        }
                        else
                        {
                            AddItem(thisObject.GetComponent<InventoryButton>().myKey, 1);
                        }                        
                    }
                    else if(vendorType == "Clothes")
                    {
                        essentials.hasOutfit = true;                        
                        // essentials.hasOutfit is set first; SetNewClothes then stores the
                        // previous outfit in an open container or the backpack if there is room.
                        SetNewClothes(thisObject.GetComponent<InventoryButton>().myKey);
                    }
                    currentVendor.RemoveItemInSlot(thisObject.GetComponent<InventoryButton>().myPlaceInInventory, currentVendor.selectedAmountInStack[slotID]);
                    // AddItem does not rebuild the backpack buttons, so they are rebuilt after
                    // every purchased entry.
                    CreateInventory();
                    audioManager.PlayPitchedSFX("coins");
                }
                else
                {
                    // An entry the player cannot afford is skipped with feedback, while the loop
                    // goes on to the remaining marks.
                    guiScript.walletCoins.GetComponent<Animator>().Play("notenoughcoins");
                    audioManager.PlayPitchedSFX("wrong");
                    hoverItem.GetComponent<InventoryButton>().SetHoverText(true);
                }
                counter ++;               
            }
        }
        else
        {
            Refuse();
        }
        // Runs on both the purchase path and the refusal path, so marks are always cleared when
        // the method ends.
        ResetSale();
    }

    /// <summary>
    /// Closes all GUI panels and then explains what is missing; the backpack is checked first, so
    /// with neither item only the backpack message appears.
    /// </summary>
    private void Refuse()
    {
        guiScript.CloseAll();
        if(!essentials.hasBackpack)
        {
            guiScript.InspectSomething("I do not have a backpack to put items in. ", FindObjectOfType<PlayerFinder>().gameObject);
        }
        else if(!essentials.hasWallet)
        {
            guiScript.InspectSomething("I have no money, nor a pouch to put it in. ", FindObjectOfType<PlayerFinder>().gameObject);
        }
    }

    /// <summary>
    /// Applies the staged sale: each marked backpack button pays price times its selected count, or
    /// one price for a count of 1 or less, then its units leave the backpack slot and join the
    /// vendor's stock. Example: price 3, count 2 adds 6. Only a wallet is needed, not a backpack.
    /// </summary>
    public void SellToVendor()
    {
        if(essentials.hasWallet)
        {
            int counter = 0;
            foreach(GameObject thisObject in markedInventoryItems)
            {                
                // Missing sell prices read as 0.
                currentVendor.sellPrices.TryGetValue(thisObject.GetComponent<InventoryButton>().myKey, out int priceToSell);
                
                int slotID = 0;
                foreach(string slot in currentInventoryItems)
                {
                    if(slot == thisObject.GetComponent<InventoryButton>().myKey)
                    {
                        break;
                    }
                    else
                    {
                        slotID++;
                    } 
                }

                if(currentVendor.selectedAmountInBackpack[slotID] > 1)
                {
                    totalMoney += priceToSell * currentVendor.selectedAmountInBackpack[slotID];
                }
                else
                {
                    totalMoney += priceToSell;
                }                

                // RemoveItemInSlot empties the slot when the count reaches the stack size. It also
                // calls CreateInventory, whose Destroy calls take effect only after the current
                // frame's update, so the marked buttons can still be read for the rest of this
                // loop.
                RemoveItemInSlot(thisObject.GetComponent<InventoryButton>().myPlaceInInventory, currentVendor.selectedAmountInBackpack[slotID]);
                if(currentVendor.selectedAmountInBackpack[slotID] > 1)
                {
                    currentVendor.AddItem(thisObject.GetComponent<InventoryButton>().myKey, currentVendor.selectedAmountInBackpack[slotID]);
                }
                else
                {
                    currentVendor.AddItem(thisObject.GetComponent<InventoryButton>().myKey, 1);
                }                
                hoverItem = null;
                counter ++;                
            }
            audioManager.PlayPitchedSFX("coins");
            // Clears marks and selected counts once every marked item has been sold.
            ResetSale();
        }
        else
        {
            Refuse();
        }
    }

    /// <summary>
    /// Before the new outfit replaces the worn one, the old outfit goes into the open container
    /// when one is open and has a free slot, otherwise into the backpack when it has a free slot.
    /// With no room where it is sent, the old ID is not stored anywhere.
    /// </summary>
    public void SetNewClothes(string whichClothes)
    {
        if(equippedOutfit != string.Empty)
        {
            if(currentContainer != null)
            {
                if(currentContainer.freeSlots > 0)
                {
                    currentContainer.AddItem(equippedOutfit);
                }
            }
            else
            {
                if(freeInventorySlots > 0)
                {
                    AddItem(equippedOutfit, 1);
                }
            }            
        }                
        equippedOutfit = whichClothes;
        // Changes the character's look and then refreshes the inventory outfit image.
        characterCustomization.SetInventoryClothes(whichClothes);
        SetClothesImages();
    }

    /// <summary>
    /// With no outfit the image is made fully transparent rather than disabled; otherwise it loads
    /// the sprite at Items/ plus the ID plus large and makes it opaque.
    /// </summary>
    public void SetClothesImages()
    {        
        if(equippedOutfit == string.Empty)
        {
            equippedOutfitImage.color = new Color(1f,1f,1f,0f);                 
        }
        else if(equippedOutfit != string.Empty)
        {
            equippedOutfitImage.sprite = (Sprite)Resources.Load("Items/" + equippedOutfit + "large", typeof(Sprite));
            equippedOutfitImage.color = new Color(1f,1f,1f,1f);
        }
    }

    /// <summary>
    /// Records the button under the pointer; ClickedItem, BuyFromVendor and the container moves act
    /// on it.
    /// </summary>
    public void HoverInvItem(GameObject whichItem)
    {
        hoverItem = whichItem;
    }

    //Set all materials of mannequins
    public void SetMaterials()
    {
        // Scans every GameObject in the scene, which can be costly in large scenes.
        GameObject[] allObjects = FindObjectsOfType<GameObject>(); 
        foreach (GameObject item in allObjects)
        {
            if (item.tag == "mannequin")
            {
                //One for each material variant. We don't know which one we're going to look at so have two checks.
                if (item.GetComponent<SkinnedMeshRenderer>() != null && !allMaterials.ContainsKey(item))
                {
                    allMaterials.Add (item, item.GetComponent<SkinnedMeshRenderer>().material);
                }
                else if (item.GetComponent<MeshRenderer>() != null && !allMaterials.ContainsKey(item))
                {
                    allMaterials.Add (item, item.GetComponent<MeshRenderer>().material);
                }
            }
        }
    }   

    //You hover over a mannequin, and then leave it. Then the color stays gold. So we reset color when we look at something else. 
    private void ResetColor()
    {     
        // Restores the cached material of the mannequin last hovered; an object that was never
        // cached gets a null material from TryGetValue.
        if(mannequinHoverObject != null)
        {                     
            allMaterials.TryGetValue(mannequinHoverObject, out Material originalMaterial);
            if(mannequinHoverObject.GetComponent<MeshRenderer>() != null )
            {
                mannequinHoverObject.GetComponent<MeshRenderer>().material = originalMaterial;
            }
            else if(mannequinHoverObject.GetComponent<SkinnedMeshRenderer>() != null)
            {
                mannequinHoverObject.GetComponent<SkinnedMeshRenderer>().material = originalMaterial;
            }
        }        
    }

    //Called on start or when a new language is selected. Gets the text and picture assets from resources.
    public void GetAllItems()
    {
        // Only the language-dependent dictionaries are cleared; allItems keeps its sprites across
        // language changes.
        itemTags.Clear();
        itemDescriptions.Clear();

        //Get the item id and item name from the localized allitems text.        
        fetchedItemList = Resources.Load("Localization/allitems_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;
        int counter = 0;
        int amountOfWords = 0;
        string word = string.Empty;
        string itemID = string.Empty;
        bool isItemID = false;

        //Read all the text letter by letter
        foreach(char letter in fetchedItemList.text)
        {
            // A '+' ends the previous entry and resets counter, so the next four positions are
            // read as the ID.
            if(letter.ToString() == "+")
            {
                isItemID = true;
                
                // We're done with this word, so it's time to save it in the dictionaries and then load its picture from a file.
                if(amountOfWords != 0)
                {
                    // Dictionary.Add throws on a repeated ID, so the names file must not list an
                    // ID twice.
                    itemTags.Add(itemID, word);
                    if(!allItems.ContainsKey(itemID))
                    {
                        allItems.Add(itemID, (Sprite)Resources.Load("Items/" + itemID, typeof(Sprite)));
                    }                    
                }
                amountOfWords++;
                word = string.Empty;
                itemID = string.Empty;
                counter = 0;                
            }

            if(isItemID)
            {
                if(letter.ToString() != "+" && letter.ToString() != " ")
                {
                    itemID += letter.ToString();
                }

                // Once counter reaches 4, the ID is complete and later characters go into the
                // name, including any newline before the next '+'.
                if(counter >= 4)
                {
                    isItemID = false;
                }
            }
            else 
            {
                word += letter.ToString();
            }
            counter++;
        }
        // At the end, when there's no more text, we have to do this or the last word won't be sent.
        itemTags.Add(itemID, word); 
        
        //Get the text descriptions. 
        fetchedItemList = Resources.Load("Localization/itemdesc_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;
        counter = 0;
        amountOfWords = 0;
        word = string.Empty;
        itemID = string.Empty;
        isItemID = false;

        foreach(char letter in fetchedItemList.text)
        {
            if(letter.ToString() == "+")
            {
                isItemID = true;
                // Unlike the names file, a repeated ID keeps its first description.
                if(amountOfWords != 0 && !itemDescriptions.ContainsKey(itemID))
                {
                    itemDescriptions.Add(itemID, word);
                }

                amountOfWords++;
                word = string.Empty;
                itemID = string.Empty;
                counter = 0;                
            }

            if(isItemID)
            {
                if(letter.ToString() != "+" && letter.ToString() != " ")
                {
                    itemID += letter.ToString();
                }

                if(counter >= 4)
                {
                    isItemID = false;
                }
            }
            else
            {
                word += letter.ToString();
            }
            counter++;
        }
        // Saves the final description, which no closing '+' follows.
        itemDescriptions.Add(itemID, word); 

        //Get what items can be ate, drank, kept on the keyring or put on.
        GetEdibleItems();
        GetDrinkableItems();
        GetKeys();
        GetOutfits();
    }

    /// <summary>
    /// Removes one unit from the slot of the last clicked item, updates the journal quest if it is
    /// current, and plays the eating sound.
    /// </summary>
    public void EatItem()
    {                
        RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
        if(questLog.currentQuests.Contains("AR3"))
        {
            questLog.SetNewQuest("AR3", true);
        }
        if(audioManager == null)
        {            
            FindScripts();
        }
        audioManager.PlaySFX("eating");        
    }

    /// <summary>
    /// Removes one unit of the last clicked item; the ALE ID calls DrinkAlcohol with true and any
    /// other ID calls it with false.
    /// </summary>
    public void DrinkItem()
    {                
        RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);        
        if(audioManager == null)
        {
           FindScripts();
        }
        knownFacts.FlashUnlockedTopic();
        audioManager.PlaySFX("drink");
        if(lastClickedItem == "ALE")
        {
            characterCustomization.DrinkAlcohol(true);
        }
        else
        {
            characterCustomization.DrinkAlcohol(false);
        }
    }

    /// <summary>
    /// Entries are separated by '+', newlines are skipped, and only the first four other characters
    /// of each entry are kept before the last one is dropped. Example: an entry ABC followed by a
    /// carriage return keeps four characters and stores ABC. The file must end with an entry,
    /// because an empty final word makes Substring(0, -1) throw.
    /// </summary>
    private void GetEdibleItems()
    {
        if(edibleItems == null)
        {
            edibleItems = new List<string>();
        }
        else
        {
            edibleItems.Clear();
        } 

        fetchedItemList = Resources.Load("Items/items_edible") as TextAsset;
        string word = string.Empty;
        int counter = 0;

        foreach(char letter in fetchedItemList.text)
        {
            if(letter.ToString() == "+")
            {
                // A '+' with nothing collected, such as a leading '+', stores nothing.
                if(word != string.Empty)
                {
                    edibleItems.Add(word.Substring(0, word.Length - 1));
                    word = string.Empty;
                    counter = 0;
                }
            }
            else if(letter.ToString() != "\n" && counter <= 3)
            {
                word += letter.ToString();
                counter++;
            }           
        }
        edibleItems.Add(word.Substring(0, word.Length - 1));
    }

    /// <summary>
    /// Parses items_drinkable in the same format as GetEdibleItems.
    /// </summary>
    private void GetDrinkableItems()
    {
        if(drinkableItems == null)
        {
            drinkableItems = new List<string>();
        }
        else
        {
            drinkableItems.Clear();
        } 

        fetchedItemList = Resources.Load("Items/items_drinkable") as TextAsset;
        string word = string.Empty;
        int counter = 0;

        foreach(char letter in fetchedItemList.text)
        {
            if(letter.ToString() == "+")
            {
                if(word != string.Empty)
                {
                    drinkableItems.Add(word.Substring(0, word.Length - 1));
                    word = string.Empty;
                    counter = 0;
                }
            }
            else if(letter.ToString() != "\n" && counter <= 3)
            {
                word += letter.ToString();
                counter++;
            }            
        }
        drinkableItems.Add(word.Substring(0, word.Length - 1));
    }

    /// <summary>
    /// Parses items_keys in the same format as GetEdibleItems; AddItem and GetFromContainer use
    /// this list to keep keys out of the backpack.
    /// </summary>
    private void GetKeys()
    {
        if(keyItems == null)
        {
            keyItems = new List<string>();
        }
        else
        {
            keyItems.Clear();
        } 

        fetchedItemList = Resources.Load("Items/items_keys") as TextAsset;
        string word = string.Empty;
        int counter = 0;

        foreach(char letter in fetchedItemList.text)
        {
            if(letter.ToString() == "+")
            {
                if(word != string.Empty)
                {
                    keyItems.Add(word.Substring(0, word.Length - 1));
                    word = string.Empty;
                    counter = 0;
                }
            }
            else if(letter.ToString() != "\n" && counter <= 3)
            {
                word += letter.ToString();
                counter++;
            }
        }
        keyItems.Add(word.Substring(0, word.Length - 1));
    }

    /// <summary>
    /// Parses items_outfits in the same format as GetEdibleItems; ClickedItem and GetFromContainer
    /// wear these items instead of storing them.
    /// </summary>
    private void GetOutfits()
    {
        if(outfitItems == null)
        {
            outfitItems = new List<string>();
        }
        else
        {
            outfitItems.Clear();
        }

        fetchedItemList = Resources.Load("Items/items_outfits") as TextAsset;
        string word = string.Empty;
        int counter = 0;

        foreach(char letter in fetchedItemList.text)
        {
            if(letter.ToString() == "+")
            {
                if(word != string.Empty)
                {
                    outfitItems.Add(word.Substring(0, word.Length - 1));
                    word = string.Empty;
                    counter = 0;
                }
            }
            else if(letter.ToString() != "\n" && counter <= 3)
            {
                word += letter.ToString();
                counter++;
            }
        }
        outfitItems.Add(word.Substring(0, word.Length - 1));
    }

    //Add and remove money, set text. 
    public void AddToWallet(int noOfCoins)
    {
        totalMoney += noOfCoins;
        inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/COI", typeof(Sprite));
        inventoryButtonAnim.Play("item_recieved");        
        SetMoneyText();
    }

    /// <summary>
    /// Sets the amount directly, with no animation.
    /// </summary>
    public void SetExactMoney(int noOfCoins)
    {
        totalMoney = noOfCoins;
        SetMoneyText();
    }

    /// <summary>
    /// Nothing here stops totalMoney from going below zero; callers check the balance.
    /// </summary>
    public void RemoveFromWallet(int noOfCoins)
    {
        totalMoney -= noOfCoins;
        SetMoneyText();        
        inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/COI", typeof(Sprite));
        inventoryButtonAnim.Play("give_item");
    }

    /// <summary>
    /// Shows the balance with any staged trade. Example: totalMoney 20 and totalPrice 6 show 20 +6;
    /// totalPrice -6 shows 20 -6. Without a wallet it always shows 0.
    /// </summary>
    public void SetMoneyText()
    {
        if(guiScript == null)
        {
            FindScripts();
        }

        if(!essentials.hasWallet)
        {
            guiScript.moneyText.text = "0";
        }
        else if(totalPrice > 0)
        {
            guiScript.moneyText.text = totalMoney + " +" + totalPrice;
        }
        else if(totalPrice < 0)
        {
            guiScript.moneyText.text = totalMoney + " " + totalPrice;
        }
        else
        {
            guiScript.moneyText.text = totalMoney.ToString();
        }        
    }

    //Add, remove, create inventory.
    public void AddItem(string whatItem, int amount) 
    {   
        if(whatItem == "TRM")
        {
            essentials.SetEssentialItem("Map", true);
            return;
        }
        else if(!keyItems.Contains(whatItem))
        {
            // To add an item, the game searches for currentInventoryItems slot open or one that has the same item.
            // The first pass only looks for a matching stack, the second pass takes the first open slot.
            bool backpackAlmostFull = false;
            bool retry = true;
            while(retry)
            {
                retry = false;
                int counter = 0;
                foreach(string slot in currentInventoryItems)
                {
                    if(slot == whatItem)
                    {
                        currentItemStacks[counter] = currentItemStacks[counter] + amount;
                        break;
                    }
                    // Empty slots are taken only on the second pass, so an existing stack anywhere
                    // in the backpack is preferred over an earlier free slot.
                    if(slot == string.Empty && backpackAlmostFull || slot == null && backpackAlmostFull) 
                    {
                        currentInventoryItems[counter] = whatItem;
                        currentItemStacks[counter] = amount;
                        freeInventorySlots--;
                        break;
                    }
                    
                    // The match test runs before this check, so a stack in the last slot is still
                    // found on the first pass.
                    if(!backpackAlmostFull && counter == currentInventoryItems.Length - 1) 
                    {
                        backpackAlmostFull = true;
                        retry = true;
                        break;
                    }                
                    counter++;
                }
            }
        } 
            
        // The inventory button shows the item's sprite, and only IDs whose sprite exists are added
        // to currentItemsList.
        inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite));
        if(inventoryButtonImage.sprite != null) //If the picture exists
        {            
            if(!currentItemsList.ContainsKey(whatItem))
            {
                currentItemsList.Add(whatItem, (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite)));
            }
            if(!containerOpen && !vendorOpen) //Only play item_recieve animation if player isn't trading
            {
                inventoryButtonAnim.Play("item_recieved");                
            }
        }

        if(playerAnimator == null)
        {
            FindScripts();
        }
        playerAnimator.Play("picking");
        audioManager.PlayPitchedSFX("fabric");

        if(knownFacts == null)
        {
            FindScripts();
        }
        // Items listed among the facts that unlock dialogue make the topic indicator flash.
        if(knownFacts.factsThatUnlockDialogueOptions.Contains(whatItem))
        {
            knownFacts.FlashUnlockedTopic();
        }
    }

    /// <summary>
    /// Takes one unit from the first slot holding this ID, clearing the slot to string.Empty when
    /// that was the last unit, then rebuilds the backpack. An ID that is not held changes nothing
    /// and plays no animation.
    /// </summary>
    public void RemoveItem(string whatItem) 
    {        
        int counter = 0;
        foreach(string slot in currentInventoryItems)
        {
            if(slot == whatItem)
            {
                if(currentItemStacks[counter] > 1)
                {
                    currentItemStacks[counter] --;
                }
                else
                {
                    currentInventoryItems[counter] = string.Empty;
                    currentItemStacks[counter] = 0;
                    currentItemsList.Remove(whatItem);
                    inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite));
                }

                if(!containerOpen && !vendorOpen)
                {
                    inventoryButtonAnim.Play("give_item");
                }

                if(playerAnimator == null)
                {
                    FindScripts();
                }
                playerAnimator.Play("giving");
                audioManager.PlayPitchedSFX("fabric");
                
                CreateInventory();
                break;
            }
            counter ++;
        }
    }

    /// <summary>
    /// Removes amount units from one slot index. Example: stack 5 with amount 2 leaves 3; amount 5
    /// or more empties the slot; a single item is emptied whatever the amount. currentItemsList
    /// loses the ID even when units remain.
    /// </summary>
    private void RemoveItemInSlot(int thisSlot, int amount)
    {
        if(currentInventoryItems[thisSlot] != null)
        {        
            currentItemsList.Remove(currentInventoryItems[thisSlot]);
            inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/" + currentInventoryItems[thisSlot], typeof(Sprite));
            
            if(currentItemStacks[thisSlot] > 1 && amount < currentItemStacks[thisSlot])
            {
                currentItemStacks[thisSlot] = currentItemStacks[thisSlot] - amount;
            }
            else
            {
                currentInventoryItems[thisSlot] = string.Empty;
                currentItemStacks[thisSlot] = 0;
            }
            
            if(!containerOpen && !vendorOpen)
            {
                inventoryButtonAnim.Play("give_item");
            }
            
            if(playerAnimator == null)
            {
                FindScripts();
            }
            playerAnimator.Play("giving");
            audioManager.PlayPitchedSFX("fabric");
            CreateInventory();
        }
    }

    /// <summary>
    /// With a free slot the item is added at once; otherwise it is held as surplusItem and the
    /// discard popup opens once dialogue ends.
    /// </summary>
    public void GivenItem(string whatItem)
    {        
        if(freeInventorySlots > 0)
        {
            AddItem(whatItem, 1); 
        } 
        else
        {
            surplusItem = whatItem;
            StartCoroutine(discardGivenItem()); 
        }      
    }

    /// <summary>
    /// WaitUntil checks the condition every frame, so the inventory and popup open only after
    /// isInDialog becomes false.
    /// </summary>
    private IEnumerator discardGivenItem()
    {
        if(dialogScript == null || guiScript == null)
        {
            FindScripts();
        }
        yield return new WaitUntil(() => dialogScript.isInDialog == false);
        guiScript.Inventory();
        guiScript.discardImage.sprite = (Sprite)Resources.Load("Items/" + surplusItem, typeof(Sprite));
        guiScript.OpenDiscardPopup();        
    }

    /// <summary>
    /// Giving an item away removes one unit of it through RemoveItem.
    /// </summary>
    public void GiftItem(string whatItem)
    {        
        RemoveItem(whatItem);
    }

    /// <summary>
    /// Destroys every InventoryButton tagged inventoryItem and instantiates one per occupied slot,
    /// placed over inventorySlotImages at that index. It then recomputes freeInventorySlots and
    /// rebuilds the keychain. Destroy takes effect after the current update, so old and new buttons
    /// exist together until then.
    /// </summary>
    public void CreateInventory()
    {
        // fetchedItemList stays null until GetAllItems has loaded a file, so a call before Start
        // still finds item data.
        if(fetchedItemList == null)
        {
            GetAllItems();
        }

        inventoryButtonAnim.Play("idle_button");
        allCurrentItemImages = FindObjectsOfType<InventoryButton>();        
        foreach (InventoryButton thisImage in allCurrentItemImages)
        {  
            if(thisImage.gameObject.tag == "inventoryItem")
            {
                Destroy(thisImage.gameObject);
            } 
        }
        slotNumber = 0;
        occupiedSlots = 0;
        foreach (string thisItem in currentInventoryItems)
        {
            if(thisItem != string.Empty && thisItem != null)
            {            
                newItem = Instantiate(inventoryImage, theBackpack.transform);
                newItem.tag = "inventoryItem";                
                allItems.TryGetValue(thisItem, out thisSprite);
                
                newItem.GetComponent<Image>().sprite = thisSprite; 
                newItem.GetComponent<InventoryButton>().myKey = thisItem; 
                newItem.GetComponent<InventoryButton>().myPlaceInInventory = slotNumber;
                Text[] texts = newItem.GetComponentsInChildren<Text>();
                foreach(Text text in texts)
                {
                    // The stack count is shown only for more than one unit; every other Text child
                    // is blanked first.
                    if(text.gameObject.name == "NoInStack" && currentItemStacks[slotNumber] > 1)
                    {
                        text.text = currentItemStacks[slotNumber].ToString();
                    }
                    else
                    {
                        text.text = string.Empty;
                    }
                }
                newItem.GetComponent<Image>().rectTransform.position = inventorySlotImages[slotNumber].rectTransform.position;
                
                string itemText = string.Empty;
                itemTags.TryGetValue(thisItem, out itemText);
                // The first Text child, including inactive ones, receives the localized name.
                newItem.GetComponentInChildren<Text>(true).text = itemText;
                occupiedSlots++;
            }
            slotNumber++;
        }
        // Example: backpackSize 6 with 4 occupied slots gives 2 free.
        freeInventorySlots = backpackSize - occupiedSlots;
        SetMoneyText();
        CreateKeychain();
    }

    /// <summary>
    /// Puts the key into the first free keychain slot; with all six full it is not stored.
    /// currentKeysList.Add throws if the ID is already listed, and the keychain is not rebuilt
    /// here.
    /// </summary>
    public void AddKey(string whatItem)
    {
        int counter = 0;
        foreach(string slot in currentKeys)
        {
            if(slot == string.Empty || slot == null)
            {
                currentKeys[counter] = whatItem;
                break;
            }            
            counter++;
        }
        inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite));
        if(inventoryButtonImage.sprite != null)
        {
            currentKeysList.Add(whatItem, (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite)));
            if(!containerOpen && !vendorOpen)
            {
                inventoryButtonAnim.Play("task_recived");
            }            
            audioManager.PlayPitchedSFX("keys");
        }        
    }

    /// <summary>
    /// The key leaves currentKeysList and its slot in currentKeys, and the keychain is rebuilt from
    /// currentKeys.
    /// </summary>
    public void RemoveKey(string whatItem)
    {
        int counter = 0;
        foreach(string slot in currentKeys)
        {
            if(slot == whatItem)
            {
                currentKeys[counter] = string.Empty;
                break;
            }
            counter++;
        }
        currentKeysList.Remove(whatItem);
        inventoryButtonImage.sprite = (Sprite)Resources.Load("Items/" + whatItem, typeof(Sprite));
        
        if(!containerOpen && !vendorOpen)
        {
            inventoryButtonAnim.Play("give_item");
        }
        
        playerAnimator.Play("giving");
        audioManager.PlayPitchedSFX("keys");
        CreateKeychain();
    }

    /// <summary>
    /// Receiving a key goes through AddKey, which does not rebuild the keychain.
    /// </summary>
    public void GivenKey(string whatItem)
    {        
        AddKey(whatItem);
    }

    /// <summary>
    /// Giving a key away goes through RemoveKey.
    /// </summary>
    public void GiftKey(string whatItem)
    {        
        RemoveKey(whatItem);
    }

    /// <summary>
    /// Destroys every button tagged keyItem and rebuilds one per filled key slot over
    /// keysSlotImages at that index, with all Text children blanked before the name is set.
    /// </summary>
    public void CreateKeychain()
    {
        inventoryButtonAnim.Play("idle_button");
        allCurrentKeyImages = FindObjectsOfType<InventoryButton>();        
        foreach (InventoryButton thisImage in allCurrentKeyImages)
        {  
            if(thisImage.gameObject.tag == "keyItem")
            {
                Destroy(thisImage.gameObject);
            } 
        }
        slotNumber = 0;
        foreach (string thisItem in currentKeys)
        {
            if(thisItem != string.Empty && thisItem != null)
            {            
                newItem = Instantiate(inventoryImage, theKeychain.transform);
                newItem.tag = "keyItem";                
                allItems.TryGetValue(thisItem, out thisSprite);
                
                newItem.GetComponent<Image>().sprite = thisSprite; 
                newItem.GetComponent<InventoryButton>().myKey = thisItem; 
                Text[] texts = newItem.GetComponentsInChildren<Text>();
                foreach(Text text in texts)
                {
                    text.text = string.Empty;
                }
                
                newItem.GetComponent<Image>().rectTransform.position = keysSlotImages[slotNumber].rectTransform.position;
                string itemText = string.Empty;
                itemTags.TryGetValue(thisItem, out itemText);
                newItem.GetComponentInChildren<Text>(true).text = itemText;
            }
            slotNumber++;
        }
    }

    //Checks if an item is in the inventory slots, for quests and dialogue.
    public bool DoIHaveIt(string thisItem)
    {
        bool answer = false;
        foreach(string slot in currentInventoryItems)
        {
            if(slot == thisItem)
            {
                answer = true;
            }
        }
        return answer;
    }

    /// <summary>
    /// Empties every slot, stack and key and both sprite lists before the rebuilds, then removes
    /// the worn outfit through ResetClothes.
    /// </summary>
    public void ClearInventory()
    {
        currentItemsList.Clear();
        int counter = 0;
        foreach(string slot in currentInventoryItems)
        {
            currentInventoryItems[counter] = string.Empty;
            counter++;
        }
       
        currentKeysList.Clear();
        counter = 0;
        foreach(string slot in currentKeys)
        {
            currentKeys[counter] = string.Empty;
            counter++;
        }

        for(int i = 0; i < currentItemStacks.Length; i++)
        {
            currentItemStacks[i] = 0;
        }

        CreateKeychain();            
        CreateInventory();
        ResetClothes();
    }

    /// <summary>
    /// Rebuilding the backpack after the open flag is set lets ClickedItem route the new buttons to
    /// the container.
    /// </summary>
    public void ContainerOpening(GameObject whichObject)
    {
        currentContainer = whichObject.GetComponent<ContainerScript>();
        containerOpen = true;
        CreateInventory();
    }

    /// <summary>
    /// The flag is cleared before the container is told to close, and the reference is dropped so
    /// SetNewClothes stores outfits in the backpack again.
    /// </summary>
    public void ContainerClosing()
    {
        containerOpen = false;
        if(currentContainer != null)
        {
            currentContainer.CloseContainer();
            currentContainer = null;
        }
    }

    public void VendorOpening(VendorScript whichVendor)
    {
        currentVendor = whichVendor;
        vendorOpen = true;
        CreateInventory();
    }

    /// <summary>
    /// ResetSale needs currentVendor, so it runs only when one is set; the reference itself is
    /// kept.
    /// </summary>
    public void VendorClosing()
    {        
        vendorOpen = false;
        if(currentVendor != null)
        {
            currentVendor.CloseVendor();
            ResetSale();
        }
    }

    /// <summary>
    /// Only the Equipped outfit, with an open container that has room, moves into the container and
    /// leaves no outfit worn; any other call just re-applies the current outfit.
    /// </summary>
    public void ClickedOutfit(string whichOutfit)
    {
        if(containerOpen && currentContainer.freeSlots > 0 && whichOutfit == "Equipped" && equippedOutfit != string.Empty)
        {
            currentContainer.AddItem(equippedOutfit);
            equippedOutfit = string.Empty;
        }
        SetClothesImages();
        characterCustomization.SetInventoryClothes(equippedOutfit);
    }

    /// <summary>
    /// Clears the worn outfit, hides its image, and tells the character to use no outfit.
    /// </summary>
    private void ResetClothes()
    {
        equippedOutfit = string.Empty;
        SetClothesImages();

        if(characterCustomization == null)
        {
            FindScripts();
        }
        characterCustomization.SetInventoryClothes(equippedOutfit);
    }

    /// <summary>
    /// Checks the inspector array allItemsThatAreKeys, not the keyItems list loaded from text.
    /// </summary>
    public bool CheckIfItemIsKey(string thisItem)
    {
        bool answer = false;
        foreach(string thisKey in allItemsThatAreKeys)
        {
            if(thisKey == thisItem)
            {
                answer = true;
            }
        }
        return answer;
    }

    private void SwitchDiscardItem(string whichItem)
    {
        // One taken from a stack frees no slot, so a full backpack could not hold the surplus item.
        if(!string.IsNullOrEmpty(surplusItem) && currentItemStacks[lastClickedButton.myPlaceInInventory] > 1 && freeInventorySlots <= 0 && !DoIHaveIt(surplusItem))
        {
            return;
        }
        // Example: surplus A and a click on single item B frees B's slot, A takes the first empty
        // slot, and B becomes the surplus shown in the popup, so the player can keep swapping.
        RemoveItemInSlot(lastClickedButton.myPlaceInInventory, 1);
        AddItem(surplusItem, 1);
        surplusItem = whichItem;
        guiScript.discardImage.sprite = (Sprite)Resources.Load("Items/" + surplusItem, typeof(Sprite));
        CreateInventory();
    }
}
