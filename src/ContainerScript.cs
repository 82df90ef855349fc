/*
 * A twelve-slot container of item tags, with a stack count per slot. Start resolves scene scripts
 * and loads saved contents. OpenMyContainer shows the container beside the inventory and sets its
 * type icon. AddItem and the remove methods edit the arrays, then rebuild every icon through
 * CreateContainer, which also recomputes freeSlots. CloseContainer writes the arrays back through
 * SaveScript in the text format that LoadContainerContent parses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ContainerScript : MonoBehaviour
{
	public string whatAmI; //ID

	public enum ContainerEnum
	{
		Items,
		Clothes,
		Maps,
		Keys,
		Money
	};
	[Tooltip("Type of container.")]
	public ContainerEnum typeOfContent; //container type

	/// <summary>
	/// Slot i of myContent pairs with slot i of currentItemStacks. A null or empty tag means an
	/// empty slot.
	/// </summary>
	public string[] myContent = new string[12];
    public int[] currentItemStacks = new int[12];


	private Image[] containerSlots;
	private InventoryButton[] allCurrentItemImages;
	private GUIScript guiScript;
	private InventoryScript inventoryScript;
	private InteractScript interactScript;
	private SaveScript saveScript;
	private MoveScript moveScript;
	private KnownFacts knownFacts;
	private SettingsScript settingsScript;
	private string myName;
	private GameObject newItem;
	private Sprite thisSprite;
	private bool hasLoadedContent;
	/// <summary>
	/// Must match the array lengths above; freeSlots is derived from it.
	/// </summary>
	private int mySize = 12;
	public int freeSlots;

	void Start ()
	{
		SetScripts ();
		LoadContainerContent ();       
	}

	void SetScripts()
	{
		guiScript = FindObjectOfType<GUIScript> ();
		inventoryScript = FindObjectOfType<InventoryScript> ();
		interactScript = FindObjectOfType<InteractScript> ();
		saveScript = FindObjectOfType<SaveScript> ();
		moveScript = FindObjectOfType<MoveScript> ();   
		knownFacts = FindObjectOfType<KnownFacts> ();
		settingsScript = FindObjectOfType<SettingsScript> ();
		if (inventoryScript != null) {
			containerSlots = inventoryScript.containerSlots;
		}
	}


	public void OpenMyContainer()
	{
		OpenContainer ();

		// Maps has no branch, so for it the icons keep their previous state.
		if (typeOfContent == ContainerScript.ContainerEnum.Items) { //setting items container icon
			guiScript.bagContainerIcon.SetActive (true);
			guiScript.outfitContainerIcon.SetActive (false);
			guiScript.keyContainerIcon.SetActive (false);
			guiScript.walletContainerIcon.SetActive (false);
		} else if (typeOfContent == ContainerScript.ContainerEnum.Clothes) {
			guiScript.bagContainerIcon.SetActive (false);
			guiScript.outfitContainerIcon.SetActive (true);
			guiScript.keyContainerIcon.SetActive (false);
			guiScript.walletContainerIcon.SetActive (false);
		} else if (typeOfContent == ContainerScript.ContainerEnum.Keys) {
			guiScript.bagContainerIcon.SetActive (false);
			guiScript.outfitContainerIcon.SetActive (false);
			guiScript.keyContainerIcon.SetActive (true);
			guiScript.walletContainerIcon.SetActive (false);
		} else if (typeOfContent == ContainerScript.ContainerEnum.Money) {
			guiScript.bagContainerIcon.SetActive (false);
			guiScript.outfitContainerIcon.SetActive (false);
			guiScript.keyContainerIcon.SetActive (false);
			guiScript.walletContainerIcon.SetActive (true);
		}            
	}

	void OpenContainer()
	{
		// Resolves the scripts lazily if Start has not run yet.
		if (containerSlots == null || guiScript == null || knownFacts == null) {
			SetScripts ();
		}
		inventoryScript.containerOpen = true;
		guiScript.Inventory ();
		guiScript.inventoryMenu.GetComponent<Animator>().Play("inventoryincontainer");
		guiScript.container.SetActive (true);
		if (settingsScript.isMobileBuild) {
			guiScript.container.GetComponent<Animator>().Play("containerin_mobile");
		}

		inventoryScript.ContainerOpening (this.gameObject);

		//set container details
		inventoryScript.itemTags.TryGetValue (whatAmI, out myName);   

		// The display name comes from itemTags keyed by whatAmI; an unknown ID leaves it null.
		guiScript.containerName.text = myName;



		// Stored as the enum name, for example "Clothes".
		inventoryScript.containerType = typeOfContent.ToString ();
			

		interactScript.SetCursor ("standard");

		this.moveScript.containerVendorOpen = true;           

		inventoryScript.CreateInventory (); //fills inventory slots
		CreateContainer ();

		// Records that this container has been opened at least once.
		this.knownFacts.setFact (this.whatAmI, true); //to count this has been opened for the first time
	}

	public void AddItem(string whatItem)
	{
		int row = 0;     
			// A free slot is required even when the item would only join an existing stack.
			if (this.freeSlots > 0) {
				// Slots are scanned in order and the first hit wins, so an empty active slot that
				// comes before an existing stack takes the item as a new stack.
				foreach (string content in this.myContent) {
                        
					//if that content tag (e.g. item_paper) equals your item tag (e.g. item_paper), add to the stack
					if (content == whatItem) {
						this.currentItemStacks [row]++;
						break;
						//otherwise, find an active slot with empty content
					} else if ((content == String.Empty && containerSlots[row].gameObject.activeSelf == true) || (content == null && containerSlots[row].gameObject.activeSelf == true)) {
						// Only slots whose UI slot is active are filled.
						this.myContent [row] = whatItem;
						this.currentItemStacks [row] = 1;
						break;
					}
					row++;
				}
                 
				CreateContainer ();
				guiScript.SetInventoryUIOnOff ();
			}
	}

	public void RemoveItem(string whatItem)
	{
		int row = 0;
		// Only the first matching slot is touched. With no match the arrays stay unchanged, but
		// the UI is still rebuilt.
		foreach (string content in this.myContent) {
			if (content == whatItem) {
				if (this.currentItemStacks [row] > 1) { //if there's more than one in your stac, subtract stack
					this.currentItemStacks [row]--;
				} else {
					this.myContent [row] = null;
					this.currentItemStacks [row] = 0;
				}
				break;
			}                 
			row++;
		}                       
		CreateContainer ();
		guiScript.SetInventoryUIOnOff ();
	}

	public void RemoveItemInSlot(int whatSlot, int amount)
	{           
		// Example: a stack of 5 minus 2 leaves 3; removing 5 or more clears the slot.
		if (this.currentItemStacks[whatSlot] > 1 && amount < this.currentItemStacks[whatSlot]) {
			this.currentItemStacks [whatSlot] = this.currentItemStacks [whatSlot] - amount;
		} else {
			this.myContent [whatSlot] = null;
			this.currentItemStacks [whatSlot] = 0;
		}
		CreateContainer ();
		guiScript.SetInventoryUIOnOff ();
	}

	void LoadContainerContent()
	{
		if (saveScript.ContainerSaveExists (whatAmI) == true) {
			
			// Every slot is reset to empty with a count of 1 before parsing, so slots missing from
			// the save stay empty.
			int row = 0;
			foreach (string content in this.myContent) {
				this.myContent [row] = null;
				this.currentItemStacks [row] = 1;

				row++;
			}
			string containerSaveData = saveScript.LoadContainerContent (this.whatAmI);
			row = 0;
			int itemSlot = 0;
			int stackSlot = 0;
			int thisStack;
			bool hasHitSpaceYet = false;
			// The format comes from CloseContainer: each tag padded to three characters, then "-",
			// then each count followed by "+". Example: "ab " plus padded empty slots, "-", then
			// "3+0+..." gives slot 0 the tag "ab" with a count of 3.
			while (row < containerSaveData.Length) {
				if (containerSaveData.Substring (row, 1) == "-") {
					hasHitSpaceYet = true;
					row++;
				}
				if (hasHitSpaceYet) {
					if (row < containerSaveData.Length) {
						// A "+" right after the digit means a one-digit count; otherwise two
						// digits are read and the "+" after them is skipped.
						if (containerSaveData.Substring (row + 1, 1) == "+") { //single digit
							int.TryParse (containerSaveData.Substring (row, 1), out thisStack);
							this.currentItemStacks [stackSlot] = thisStack;

							row += 2;
							stackSlot++;
						} else if (row < containerSaveData.Length - 1) { //double digit
							int.TryParse (containerSaveData.Substring (row, 2), out thisStack);
							this.currentItemStacks [stackSlot] = thisStack;

							row += 3;
							stackSlot++;
						}
					} else {
						break;
					}
				} else {
					// Exactly three characters are read per tag and trimmed, so padded empty slots
					// load as empty strings, which the other methods treat as empty.
					this.myContent [itemSlot] = containerSaveData.Substring (row, 3).Trim ();
					row += 3;
					itemSlot++;
				}
			}

		}
		this.hasLoadedContent = true;
	}
   
	public void CreateContainer()
	{
		int stackNo = 0;                    
		// Icons from the previous build carry the "convenItem" tag and are destroyed first.
		this.allCurrentItemImages = FindObjectsOfType<InventoryButton> (); //find current item images, delete them
		foreach (InventoryButton thisItemButton in allCurrentItemImages) {
			if (thisItemButton.gameObject.tag == "convenItem") {
				Destroy (thisItemButton.gameObject);
			}
		}

		// Loads the contents lazily if this is called before Start.
		if (this.hasLoadedContent == false) {
			this.LoadContainerContent ();
		}

		int occupiedSlots = 0; //need this to count occupied slots, to find free slots

		foreach (string thisItem in this.myContent) { 
			if (thisItem != String.Empty && thisItem != null) {
				this.newItem = Instantiate (inventoryScript.inventoryImage, guiScript.container.transform); //create item image


				this.newItem.tag = "convenItem";
				inventoryScript.allItems.TryGetValue (thisItem, out thisSprite);
				this.newItem.GetComponent<Image> ().sprite = thisSprite; //set image to item
				this.newItem.GetComponent<InventoryButton> ().myKey = thisItem;
				this.newItem.GetComponent<InventoryButton> ().myPlaceInInventory = stackNo;
					
				Text[] texts = this.newItem.GetComponentsInChildren<Text> (); //sets text for how many stacks
				foreach (Text thisText in texts) {
					// The count is shown only for stacks above 1.
					if (thisText.gameObject.name == "NoInStack" && this.currentItemStacks[stackNo] > 1) {
						thisText.text = this.currentItemStacks [stackNo].ToString ();
					} else {
						thisText.text = String.Empty;
					}
				}  
					

				if (this.containerSlots != null) {
					this.containerSlots = inventoryScript.containerSlots;
				}
				// Each icon takes the position of the slot with the same index, so icons follow
				// the order of myContent.
				this.newItem.GetComponent<Image> ().rectTransform.position = this.containerSlots[stackNo].rectTransform.position; //set position of new object to its slot                   
				string itemName = String.Empty;
				this.inventoryScript.itemTags.TryGetValue (thisItem, out itemName);
				this.newItem.GetComponentInChildren<Text> ().text = itemName;

				occupiedSlots++;
			}           
			stackNo++;                   
		}
		// Example: 4 filled slots leave 12 - 4 = 8 free.
		this.freeSlots = mySize - occupiedSlots;
	}

	public void CloseContainer()
	{
		// Builds the save string that LoadContainerContent reads. PadRight does not shorten longer
		// tags, so the format relies on tags of at most three characters.
		string thisCombo = String.Empty; //save container content
		foreach (string thisContent in this.myContent) {
			thisCombo += (thisContent ?? String.Empty).PadRight (3);
		}
		thisCombo += "-";
		foreach (int thisNo in this.currentItemStacks) {
			thisCombo += thisNo + "+";
		}
		this.saveScript.SaveContainerVendor (this.whatAmI, thisCombo); 

		//close everything
		inventoryScript.containerOpen = false;
		// Only the flags are cleared here; the UI panels are not hidden.
		this.moveScript.containerVendorOpen = false;     
	}
}
