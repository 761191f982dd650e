/*
 * Keeps block counts in a string array read from inv.txt: index 0 is read by GetPickaxe, and
 * indices 1 to 8 hold a count per block type. Every add or remove parses the entry, rewrites
 * inv.txt, saves G as well and refreshes the HUD. inv.txt must already exist before Start loads
 * it, and FileCreate is what creates it.
 */
using UnityEngine;
using System;
using System.IO;

public class InventoryManager : MonoBehaviour {
	
	public float parsedRegen;
	public string[] invFile;
	
	// Use this for initialization
	void Start () 
	{
		Load();
		GetComponent<GameUI>().UpdateTextInventory();
	}
	
	public int GetPickaxe()
	{
		return int.Parse(invFile[0]);
	}

	/// <summary>
	/// bType indexes the array directly, so only 0 to 8 are valid.
	/// </summary>
	public int GetBlockAmount(int bType)
	{
		return int.Parse(invFile[bType]);
		
	}
	
	/// <summary>
	/// Sums only indices 1 to 8, leaving out index 0.
	/// </summary>
	public int InventoryAmount()
	{
		int amount = 0;
		for (int i = 1; i <= 8; i++)
		{
			amount += int.Parse (invFile[i]);
		}
		return amount;
	}
	
	public void AddBlock(int bType, int amount)
	{
		int oldAmount = int.Parse(invFile[bType]);
		invFile[bType] = (oldAmount + amount).ToString();
		Save ();
		GetComponent<GameUI>().UpdateTextInventory();
	}
	
	public void RemoveBlock(int bType, int amount)
	{
		int oldAmount = int.Parse(invFile[bType]);
		invFile[bType] = (oldAmount - amount).ToString();
		Save();
		GetComponent<GameUI>().UpdateTextInventory();
	}
	
	
	/// <summary>
	/// Unknown names give 0, which indexes the entry read by GetPickaxe rather than a block count.
	/// </summary>
	public int BlockInt(string Name)
	{
		if (Name == "Sand")
		{
			return 1;
		}
		else if (Name == "Cobble")
		{
			return 2;
		}
		else if (Name == "Sandbrick")
		{
			return 3;
		}
		else if (Name == "Wood")
		{
			return 4;
		}
		else if (Name == "Stonebrick")
		{
			return 5;
		}
		else if (Name == "Glass")
		{
			return 6;
		}
		else if (Name == "Brick")
		{
			return 7;
		}
		else if (Name == "Stone")
		{
			return 8;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// These display labels do not all match BlockInt's names: BlockInt maps Sand to 1, but 1 reads
	/// back here as Grass.
	/// </summary>
	public string BlockString(int index)
	{
		if (index == 1)
		{
			return "Grass";
		}
		else if (index == 2)
		{
			return "Cobble";
		}
		else if (index == 3)
		{
			return "Sand Brick";
		}
		else if (index == 4)
		{
			return "Wood";
		}
		else if (index == 5)
		{
			return "Stones";
		}
		else if (index == 6)
		{
			return "Glass";
		}
		else if (index == 7)
		{
			return "Brick";
		}
		else if (index == 8)
		{
			return "Stone";
		}
		else
			return string.Empty;
	}
	public void Load ()
	{
		invFile = File.ReadAllText(Application.persistentDataPath + "/inv.txt").Split(',');
	}
	
	/// <summary>
	/// G.Save is called here too, so any inventory change also rewrites g.txt.
	/// </summary>
	public void Save()
	{
		string fill = string.Empty;
		for(int i = 0; i <= 8; i++)
		{
			fill += invFile[i];
			if (i != 8)
			{
				fill+= ",";
			}
		}
		File.WriteAllText(Application.persistentDataPath + "/inv.txt", fill);
		GetComponent<GameUI>().UpdateTextInventory();
		GetComponent<G>().Save();
	}
	/// <summary>
	/// Skips the write while airborne, so pos.txt keeps the last grounded position.
	/// </summary>
	public void Save2(float x, float y,float z)
	{
		if (GetComponent<CharacterController>().isGrounded)
		File.WriteAllText(Application.persistentDataPath + "/pos.txt", x.ToString() + "," + y.ToString () + "," + z.ToString ());
	}
}
