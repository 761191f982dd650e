/*
 * Resets the Load preference to 0 and, on first run, creates inv.txt and g.txt in persistent
 * storage with default comma-separated values that InventoryManager and G later parse.
 */
using UnityEngine;
using System.IO;

public class FileCreate : MonoBehaviour {

	/// <summary>
	/// Each default has nine fields, and both readers index up to 8.
	/// </summary>
	private string blankInvFile = "1,100,5,5,5,5,5,5,5";
	private string blankGFile = "0,0,0,2,1,0,0,0,0";
	
	void Start ()
	{
		PlayerPrefs.SetInt ("Load", 0);
			if (!File.Exists(Application.persistentDataPath + "/inv.txt"))
			{
				new FileStream(Application.persistentDataPath + "/inv.txt", FileMode.CreateNew).Close();
				File.AppendAllText(Application.persistentDataPath + "/inv.txt", blankInvFile);
			}
			if (!File.Exists(Application.persistentDataPath + "/g.txt"))
			{
				new FileStream(Application.persistentDataPath + "/g.txt", FileMode.CreateNew).Close();
				File.AppendAllText(Application.persistentDataPath + "/g.txt", blankGFile);
			}
	}
}
