/*
 * Runs a 12-slot shop container. On Start it finds its collaborator scripts and loads any saved
 * slot contents stored under its GameObject name. OpenMyContainer opens the inventory UI in vendor
 * mode and draws the stock. The add and remove methods change the parallel arrays myItems and
 * currentItemStacks, then redraw through CreateVendor, which also reloads buy and sell prices from
 * text resources. CloseVendor writes both arrays as a string that LoadVendor parses back.
 * FindScripts must run first, because it creates the price dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VendorScript : MonoBehaviour {
	public enum ContainerEnum {Items, Clothes, Maps, Keys, Money};
	[Tooltip("Type of vendor.")]
	public ContainerEnum typeOfVendor;
	GUIScript guiScript;
	InventoryScript inventoryScript;
	InteractScript interactScript;
	DialogScript dialogScript;
	SaveScript saveScript;
	MoveScript moveScript;
	EssentialItems essentials;
	SettingsScript settingsScript;
	string myName;
	GameObject newItem;
	Sprite thisSprite;
	public int freeSlots;
	/// <summary>
	/// Slot count used by ResetSelectedStack and CreateVendor; it matches the 12-entry arrays
	/// below.
	/// </summary>
	int mySize = 12;
	/// <summary>
	/// myItems holds each slot's item key (null or empty when free), and currentItemStacks holds
	/// the unit count at the same index.
	/// </summary>
	public string[] myItems = new string[12];
	public int[] currentItemStacks = new int[12];
	Image[] vendorSlots;
	bool hasLoadedVendor = false;
	InventoryButton[] allCurrentItemImages;
	/// <summary>
	/// Units marked in each vendor slot; RemoveItem subtracts these from stacks larger than one.
	/// </summary>
	public int[] selectedAmountInStack;
	// Units marked for sale, kept by backpack slot apart from the vendor's own slots above.
	public int[] selectedAmountInBackpack;
	public Dictionary<string, int> buyPrices;
	public Dictionary<string, int> sellPrices;


	/// <summary>
	/// Order matters: FindScripts supplies saveScript and the price dictionaries that LoadVendor
	/// and later CreateVendor use.
	/// </summary>
	void Start () {
		FindScripts();
		ResetSelectedStack();
		LoadVendor();
	}
	void FindScripts(){
		guiScript = FindObjectOfType<GUIScript>();
		inventoryScript = FindObjectOfType<InventoryScript>();
		if (inventoryScript != null){
			vendorSlots = inventoryScript.vendorSlots;
		}
		interactScript = FindObjectOfType<InteractScript>();
		dialogScript = FindObjectOfType<DialogScript>();
		saveScript = FindObjectOfType<SaveScript>();
		moveScript = FindObjectOfType<MoveScript>();
		
		buyPrices = new Dictionary<string, int>();
		sellPrices = new Dictionary<string, int>();
		essentials = FindObjectOfType<EssentialItems>();
		settingsScript = FindObjectOfType<SettingsScript>();
	}
	public void ResetSelectedStack(){
		selectedAmountInStack = new int[mySize];
		selectedAmountInBackpack = new int[mySize];
	}
	
	public void OpenMyContainer(){
		OpenContainer();
		// Each vendor type shows only its own icon. Maps matches no branch and leaves the icons as
		// they were.
		if (typeOfVendor == VendorScript.ContainerEnum.Items){
			guiScript.bagVendorIcon.SetActive(true);
			guiScript.outfitVendorIcon.SetActive(false);
			guiScript.keyVendorIcon.SetActive(false);
			guiScript.walletVendorIcon.SetActive(false);
		}else if (typeOfVendor == VendorScript.ContainerEnum.Clothes){
			guiScript.bagVendorIcon.SetActive(false);
			guiScript.outfitVendorIcon.SetActive(true);
			guiScript.keyVendorIcon.SetActive(false);
			guiScript.walletVendorIcon.SetActive(false);
		}else if (typeOfVendor == VendorScript.ContainerEnum.Keys){
			guiScript.bagVendorIcon.SetActive(false);
			guiScript.outfitVendorIcon.SetActive(false);
			guiScript.keyVendorIcon.SetActive(true);
			guiScript.walletVendorIcon.SetActive(false);
		}else if (typeOfVendor == VendorScript.ContainerEnum.Money){
			guiScript.bagVendorIcon.SetActive(false);
			guiScript.outfitVendorIcon.SetActive(false);
			guiScript.keyVendorIcon.SetActive(false);
			guiScript.walletVendorIcon.SetActive(true);
		}
	}
	
	void OpenContainer(){
		// set myName first
			string myNameOfString = string.Empty;
			if (dialogScript == null){
				FindScripts();
			}
		
		// The shown name comes from the dialog descriptions, keyed by the current NPC's GameObject
		// name, with the final character removed, so an 8-character entry gives 7.
		dialogScript.descriptionsForNPCs.TryGetValue(dialogScript.currentNPC.GetComponent<NPCtracker>().gameObject.name, out myNameOfString);
		myName = myNameOfString.Substring(0, myNameOfString.Length - 1);
		
		// open the inventory UI
		inventoryScript.vendorOpen = true;
		guiScript.Inventory();
		guiScript.inventoryMenu.GetComponent<Animator>().Play("inventoryincontainer");
		guiScript.vendor.SetActive(true);
		if (settingsScript.isMobileBuild){
			guiScript.vendor.GetComponent<Animator>().Play("containerin_mobile");
		}
		guiScript.vendorName.text = myName;
		inventoryScript.VendorOpening(this);
		inventoryScript.vendorType = typeOfVendor.ToString();
		inventoryScript.SetMoneyText();
		interactScript.SetCursor("standard");
		moveScript.containerVendorOpen = true;
		CreateVendor();
	}
	public void AddItem(string whatItem, int amount){
		bool emptySlotFound = false;
		bool foundStackable = false;
		if (inventoryScript == null){
			FindScripts();
		}
		
		// This works in two passes. The first adds amount to the first slot already holding
		// whatItem; if none matches by the last slot, the second writes the item into the first
		// null or empty slot. If every slot holds other items, nothing is stored. For example,
		// slots ["abc", null, ...] with AddItem("xyz", 2) leave slot 1 holding "xyz" with a count
		// of 2.
		bool searchAgain = true;
		while (searchAgain){
			searchAgain = false;
			int stackCheck = 0;
			foreach (string item in myItems){
				if (item == whatItem && !foundStackable){
					currentItemStacks[stackCheck] = currentItemStacks[stackCheck] + amount;
					break;
				} else {
					if (item == string.Empty && foundStackable || item == null && foundStackable){
						myItems[stackCheck] = whatItem;
						currentItemStacks[stackCheck] = amount;
						break;
					} else if (!foundStackable && stackCheck == myItems.Length - 1){
						foundStackable = true;
						searchAgain = true;
					}
				}
				stackCheck++;
			}
		}
		CreateVendor();
	}
	public void RemoveItem(string whatItem){
		int slotCheck = 0;
		// Slots are walked in order. Any slot with more than one unit loses its
		// selectedAmountInStack count, and the walk stops at the first single-unit slot holding
		// whatItem, which is set to null and 0.
		foreach (string item in myItems){
			if (currentItemStacks[slotCheck] > 1){
				currentItemStacks[slotCheck] = currentItemStacks[slotCheck] - selectedAmountInStack[slotCheck];
			}else if (item == whatItem){
				currentItemStacks[slotCheck] = 0;
				myItems[slotCheck] = null;
				break;
			}
			slotCheck++;
		}
		CreateVendor();
	}
	public void RemoveItemInSlot(int whatSlot, int amount){
		// A partial amount is subtracted, so 5 minus 2 leaves 3. Taking the whole stack or more,
		// or anything from a single unit, clears the slot.
		if (currentItemStacks[whatSlot] > 1 && amount < currentItemStacks[whatSlot]){
			currentItemStacks[whatSlot] = currentItemStacks[whatSlot] - amount;
		} else {
			currentItemStacks[whatSlot] = 0;
			myItems[whatSlot] = null;
		}
		CreateVendor();
		guiScript.SetInventoryUIOnOff();
	}
	void LoadVendor(){
		if (saveScript == null){
			FindScripts();
		}
		// Without a save entry, the myItems and stack values already on the component are kept.
		if (saveScript.ContainerSaveExists(gameObject.name)){
			int clearCheck = 0;
			foreach(string thisItem in myItems){
				myItems[clearCheck] = null;
				clearCheck++;
			}
			string containerOutput = saveScript.LoadContainerContent(gameObject.name);
			int totalCheck = 0;
			int itemCheck = 0;
			int stackCheck = 0;
			int stackInt;
			bool readingStacks = false;
			
			// The saved form is twelve 3-character keys, then '-', then each stack count followed
			// by '+', as CloseVendor writes it. A count is read as one digit when the next
			// character is '+', otherwise as two digits, so "...-3+12+" yields 3, then 12.
			while (totalCheck < containerOutput.Length){
				if (containerOutput.Substring(totalCheck, 1) == "-"){
					readingStacks = true;
					totalCheck++;
				}
				if (readingStacks){
					if (totalCheck < containerOutput.Length){
						if (containerOutput.Substring(totalCheck + 1, 1) == "+"){
							int.TryParse(containerOutput.Substring(totalCheck, 1), out stackInt);
							currentItemStacks[stackCheck] = stackInt;
							totalCheck = totalCheck + 2;
							stackCheck++;
						} else if (totalCheck < containerOutput.Length - 1){
							int.TryParse(containerOutput.Substring(totalCheck, 2), out stackInt);
							currentItemStacks[stackCheck] = stackInt;
							totalCheck = totalCheck + 3;
							stackCheck++;
						}
					} else {
						break;
					}
				} else {
					// Item keys are exactly 3 characters; an empty slot is saved as 3 spaces.
					myItems[itemCheck] = containerOutput.Substring(totalCheck, 3).Trim();
					totalCheck = totalCheck + 3;
					itemCheck++;
				}
			}
		}
		// This is set even when no save exists, so CreateVendor never calls LoadVendor again.
		hasLoadedVendor = true;
	}
	
	public void CreateVendor(){
		inventoryScript.SetMoneyText();
		GetPrices();
		int slotCheck = 0;
		allCurrentItemImages = FindObjectsOfType<InventoryButton>();
		// Icons from the previous draw are found by their convenItem tag and destroyed before new
		// ones are made.
		foreach (InventoryButton thisItem in allCurrentItemImages){
			if (thisItem.gameObject.tag == "convenItem"){
				Destroy(thisItem.gameObject);
			}
		}
		if (!hasLoadedVendor){
			LoadVendor();
		}
		int currentInventorySize = 0;
		// Each filled slot gets an icon under the vendor panel, placed over the slot image with
		// the same index and carrying the item key and slot number.
		foreach (string item in myItems){
			if (item != string.Empty && item != null){
				
				newItem = Instantiate(inventoryScript.inventoryImage, guiScript.vendor.transform);
				//position in relation to slot
				newItem.tag = "convenItem";
				inventoryScript.allItems.TryGetValue(item, out thisSprite);
				newItem.GetComponent<Image>().sprite = thisSprite;
				newItem.GetComponent<InventoryButton>().myKey = item;
				newItem.GetComponent<InventoryButton>().myPlaceInInventory = slotCheck;
				Text[] allGreaterThanOneIcons = newItem.GetComponentsInChildren<Text>();
				foreach (Text thisText in allGreaterThanOneIcons){
					// The NoInStack label shows the count only for stacks above one; other Text
					// children are blanked.
					if (thisText.gameObject.name == "NoInStack" && currentItemStacks[slotCheck] > 1){
						thisText.text = currentItemStacks[slotCheck].ToString();
					} else {
						thisText.text = string.Empty;
					}
				}
				if (vendorSlots != null){
					vendorSlots = inventoryScript.vendorSlots;
				}
				newItem.GetComponent<Image>().rectTransform.position = vendorSlots[slotCheck].rectTransform.position;
				string itemTagString = string.Empty;
				inventoryScript.itemTags.TryGetValue(item, out itemTagString);
				newItem.GetComponentInChildren<Text>().text = itemTagString;
				
				currentInventorySize++;
			}
			slotCheck++;
		}
		// For example, 9 filled slots leave 12 − 9 = 3 free.
		freeSlots = mySize - currentInventorySize;
	}
	
	public void GetPrices(){
		// Clearing comes first because CreateVendor reloads prices on every redraw, and
		// Dictionary.Add throws on a repeated key.
		buyPrices.Clear();
		sellPrices.Clear();
		int priceInt;
		TextAsset priceList = Resources.Load("Items/item_value_buy") as TextAsset;
		int itemLetterCount = 0;
		int itemCount = 0;
		string scanningText = string.Empty;
		string itemText = string.Empty;
		bool isInItem = false;
		// Each entry is a '+', a key within the next four characters (spaces dropped), then price
		// digits up to the next '+'. An entry is stored when the next '+' arrives, and the last
		// one after the loop ends. So "+abc 12+def 7" gives abc → 12 and def → 7, and a price that
		// int.TryParse cannot read becomes 0.
		foreach (var character in priceList.text){
			if (character.ToString() == "+"){
				isInItem = true;
				if (itemCount != 0){
					int.TryParse(scanningText, out priceInt);
					buyPrices.Add(itemText, priceInt);
				}
				itemCount++;
				scanningText = string.Empty;
				itemText = string.Empty;
				itemLetterCount = 0;
			}
			if (isInItem){
				if (character.ToString() != "+" && character.ToString() != " "){
					itemText += character.ToString();
				}
				if (itemLetterCount >= 4){
					isInItem = false;
				}
			} else {
				scanningText += character.ToString();
			}
			itemLetterCount++;
		}
		int.TryParse(scanningText, out priceInt);
		buyPrices.Add(itemText, priceInt);
		
		
		
		
		
		// The sell list uses the same format and the same parsing.
		priceList = Resources.Load("Items/item_value_sell") as TextAsset;
		itemLetterCount = 0;
		itemCount = 0;
		scanningText = string.Empty;
		itemText = string.Empty;
		isInItem = false;
		foreach (var character in priceList.text){
			if (character.ToString() == "+"){
				isInItem = true;
				if (itemCount != 0){
					int.TryParse(scanningText, out priceInt);
					sellPrices.Add(itemText, priceInt);
				}
				itemCount++;
				scanningText = string.Empty;
				itemText = string.Empty;
				itemLetterCount = 0;
			}
			if (isInItem){
				if (character.ToString() != "+" && character.ToString() != " "){
					itemText += character.ToString();
				}
				if (itemLetterCount >= 4){
					isInItem = false;
				}
			} else {
				scanningText += character.ToString();
			}
			itemLetterCount++;
		}
		int.TryParse(scanningText, out priceInt);
		sellPrices.Add(itemText, priceInt);
	}
	public void CloseVendor(){
		string containerContent = string.Empty;
		foreach (string item in myItems){
			// A null slot becomes three spaces, so every slot keeps the 3-character width that
			// LoadVendor reads.
			containerContent = containerContent + (item ?? string.Empty).PadRight(3);
		}
		containerContent = containerContent + "-";
		foreach (int stack in currentItemStacks){
			containerContent = containerContent + stack + "+";
		}
		
		moveScript.containerVendorOpen = false;
		saveScript.SaveContainerVendor(gameObject.name, containerContent);
	}
}
