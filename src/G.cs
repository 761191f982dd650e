/*
 * Holds the player's progress as a nine-field string array read from g.txt: flags at indices 0, 1,
 * 2 and 5, score at 7 and coins at 8. Every change edits the array and then rewrites the whole
 * file through Save, which also refreshes the HUD through GameUI. Purchases check coins, deduct
 * them and set a flag, or create a MobileNativeMessage notice when coins fall short. Load must run
 * before any getter, since they all index gFile.
 */
using UnityEngine;
using System;
using System.IO;

public class G : MonoBehaviour {

	public string[] gFile;
	
	public bool loaded;

	public GameObject[] upgrades;
	
	/// <summary>
	/// loaded is set before the CoinG check because AddCoins ends in UpdateCoinText, which would
	/// otherwise call Load again. A stored CoinG above the file's coins adds the difference and
	/// clears it: CoinG 120 with 100 coins adds 20, giving 120.
	/// </summary>
	public void Load()
	{
		gFile = File.ReadAllText(Application.persistentDataPath + "/g.txt").Split(',');
		loaded = true;
		if (PlayerPrefs.HasKey ("CoinG"))
		if (PlayerPrefs.GetInt ("CoinG") > Coins ())
		{
			AddCoins(PlayerPrefs.GetInt ("CoinG") - Coins ());
			PlayerPrefs.SetInt("CoinG", 0);
		}
	}

	/// <summary>
	/// Writes indices 0 to 8 joined by commas, so gFile must hold at least nine entries; any extra
	/// entries are dropped.
	/// </summary>
	public void Save()
	{
		string fill = string.Empty;
		for(int i = 0; i <= 8; i++)
		{
			fill += gFile[i];
			if (i != 8)
			{
				fill+= ",";
			}
		}
		File.WriteAllText(Application.persistentDataPath + "/g.txt", fill);
		GetComponent<GameUI>().UpdateTextInventory();
	}
	/// <summary>
	/// Each flag counts as set for any value other than the exact string 0.
	/// </summary>
	public bool canBuild()
	{
		if(gFile[0] == "0")
		{
			return false;
		}
		return true;
	}
	
	public bool canBreak()
	{
		if(gFile[1] == "0")
		{
			return false;
		}
		return true;
	}
	
	public bool canJump()
	{
		if(gFile[2] == "0")
		{
			return false;
		}
		return true;
	}
	public bool Unlimited()
	{
		if(gFile[5] == "0")
		{
			return false;
		}
		return true;
	}
	
	public int Score()
	{
		return int.Parse (gFile[7]);
	}
	public int Coins()
	{
		return int.Parse (gFile[8]);
	}
	
	/// <summary>
	/// RemoveCoins already saves once; Save runs again after the flag is set so the unlock reaches
	/// the file.
	/// </summary>
	public void buildUpgrade(int cost)
	{
		if (Coins() >= cost)
		{
			RemoveCoins(cost);
			gFile[0] = "1";
			Save();
		}
		else
		{
			new MobileNativeMessage("Not Enough Coins", "You don't have enough coins to do this. Go through the portal next to the tree to get coins!");
		}
	}
	public void breakUpgrade(int cost)
	{
		if (Coins() >= cost)
		{
			RemoveCoins(cost);
			gFile[1] = "1";
			Save();
		}
		else
		{
			new MobileNativeMessage("Not Enough Coins", "You don't have enough coins to do this. Go through the portal next to the tree to get coins!");
		}
	}
	public void jumpUpgrade(int cost)
	{
		if (Coins() >= cost)
		{
			RemoveCoins(cost);
			gFile[2] = "1";
			Save();
		}
		else
		{
			new MobileNativeMessage("Not Enough Coins", "You don't have enough coins to do this. Go through the portal next to the tree to get coins!");
		}
	}
	public void unlimitedUpgrade(int cost)
	{
		if (Coins() >= cost)
		{
			RemoveCoins(cost);
			gFile[5] = "1";
			Save();
		}
		else
		{
			new MobileNativeMessage("Not Enough Coins", "You don't have enough coins to do this. Go through the portal next to the tree to get coins!");
		}
	}
	
	public void AddCoins(int coins)
	{
		int oldCoins = int.Parse(gFile[8]);
		oldCoins = oldCoins + coins;
		gFile[8] = oldCoins.ToString();
		Save ();
		GetComponent<GameUI>().UpdateCoinText();
	}
	public void RemoveCoins(int coins)
	{
		int oldCoins = int.Parse(gFile[8]);
		oldCoins = oldCoins - coins;
		gFile[8] = oldCoins.ToString();
		Save ();
		GetComponent<GameUI>().UpdateCoinText();
	}
	
	public void AddScore(int score)
	{
		int oldScore = int.Parse(gFile[7]);
		oldScore = oldScore + score;
		gFile[7] = oldScore.ToString();
		Save ();
	}
	public void RemoveScore(int score)
	{
		int oldScore = int.Parse(gFile[7]);
		oldScore = oldScore - score;
		gFile[7] = oldScore.ToString();
		Save ();
	}
	
	/// <summary>
	/// A fixed 25 coins buys 15 of the block type currently selected on PlayerScript; both steps
	/// save.
	/// </summary>
	public void BuyBlock()
	{
		if (Coins() >= 25)
		{
			GetComponent <InventoryManager> ().AddBlock (GetComponent<PlayerScript>().currentBlockInt, 15);
			RemoveCoins(25);
		}
		
		else
		{
			new MobileNativeMessage("Not Enough Coins", "You don't have enough coins to do this. Go through the portal next to the tree to get coins!");
		}
	}
	
	/// <summary>
	/// Converts the whole score at half rate, with integer division before rounding: a score of 7
	/// gives 3 coins, then the full score is removed, leaving 0.
	/// </summary>
	public void Swap(int min)
	{
		if(Score () >= min)
		{
			AddCoins(Mathf.RoundToInt(Score () / 2));
			RemoveScore(Score());
		}
		else
		{
			new MobileNativeMessage("Not Enough Score", "You need to have at least (" + min.ToString () + ") Score to convert to coins!");
		}
	}
		
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so this hides every open panel tagged
	/// Upgrades and clears guiOpen, which Jump sets when it opens the jump upgrade.
	/// </summary>
	public void closeChildren()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag ("Upgrades");
		foreach (GameObject g in obj) 
		{
			g.SetActive(false);
		}
		GetComponent<PlayerScript>().guiOpen = false;
	}
}
