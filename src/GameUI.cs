/*
 * Drives the in-game HUD: it toggles the upgrade panel, flips between two inventory pages of four
 * block counts each, and shows the coin total from G. Most methods read counts from
 * InventoryManager and G on the same object, and those components call back into
 * UpdateTextInventory after every save.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {

	public GameObject inv1, inv2;
	public GameObject upgradepanel;
	public Text inventorycapacity;
	public Text cointext;
	private bool upgradeopen;
	public bool gravitydisabled;
	public Button change;
	public Sprite right, left;
	private int invpage = 1;
	void Start () 
	{
	inv1.SetActive (true);
	inv2.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Saves the map as TheMap, then the position rounded to whole units; each callee writes only
	/// while the player is grounded.
	/// </summary>
	public void Save ()
	{
		WorldSerializer.SaveMap("TheMap");
		GetComponent<InventoryManager> ().Save2(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), Mathf.RoundToInt(transform.position.z));
	}
	public void OpenCloseUpgrade ()
	{
		if (upgradeopen)
		{
			upgradeopen = false;
			upgradepanel.SetActive (false);
		}
		else
		{
			upgradeopen = true;
			upgradepanel.SetActive (true);
		}
	}
	public void UpdateCoinText ()
	{
		// Loads G on first use, since this can run from InventoryManager.Start before anything
		// else has read g.txt.
		if (!GetComponent<G>().loaded)
		{
			GetComponent<G>().Load ();
		}
		cointext.text = GetComponent<G>().gFile[8];
	}
	/// <summary>
	/// Three blocks of type 1 become one block of type 2 to 8. The three are taken before the type
	/// is checked, so any other value takes them and adds nothing.
	/// </summary>
	public void Craft (int block)
	{
		if (GetComponent<InventoryManager>().GetBlockAmount(1) >= 3)
		{
			GetComponent<InventoryManager> ().RemoveBlock (1, 3);
			if (block == 2)
			{
				GetComponent<InventoryManager>().AddBlock(2, 1);
			}
			if (block == 3)
			{
				GetComponent<InventoryManager>().AddBlock(3, 1);
			}
			if (block == 4)
			{
				GetComponent<InventoryManager>().AddBlock(4, 1);
			}
			if (block == 5)
			{
				GetComponent<InventoryManager>().AddBlock(5, 1);
			}
			if (block == 6)
			{
				GetComponent<InventoryManager>().AddBlock(6, 1);
			}
			if (block == 7)
			{
				GetComponent<InventoryManager>().AddBlock(7, 1);
			}
			if (block == 8)
			{
				GetComponent<InventoryManager>().AddBlock(8, 1);
			}
		}
	}
		/// <summary>
		/// Disabling Jump also stops its Update, which applies its own gravity through the
		/// CharacterController, so both sources of falling stop.
		/// </summary>
		public void DisableGravity ()
	{
		GetComponent<Jump>().enabled = false;
		GetComponent<PlayerMovment>().gravity = 0;
		gravitydisabled = true;
	}
		/// <summary>
		/// Page 1 fills Text1 to Text4 with counts of types 1 to 4, and page 2 fills Text5 to Text8
		/// with types 5 to 8.
		/// </summary>
		public void UpdateTextInventory (){
		if (invpage == 1)
		{
			for(int i = 1; i <= 4; i++)
			{
				GameObject.Find("Text" + i).GetComponent<Text>().text = GetComponent<InventoryManager>().GetBlockAmount(i).ToString();
			}
		}
		else
		{
			for(int i = 5; i <= 8; i++)
			{
				GameObject.Find("Text" + i).GetComponent<Text>().text = GetComponent<InventoryManager>().GetBlockAmount(i).ToString();
			}
		}
		UpdateCoinText();
	}
	public void Change ()
	{
		if(invpage == 1)
		{
			inv1.SetActive (false);
			inv2.SetActive (true);
			invpage = 2;
			change.GetComponent<Image>().sprite = left;
			UpdateTextInventory();
		}
		else
		{
			inv1.SetActive (true);
			inv2.SetActive (false);
			invpage = 1;
			change.GetComponent<Image>().sprite = right;
			UpdateTextInventory();
		}
	}
}
