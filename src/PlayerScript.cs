/*
 * Drives building and breaking from mouse raycasts, autosaves, and restores the saved position
 * once the world has loaded. A press on a solid block starts a break timer that removes the block
 * and adds it to the inventory after btime seconds. A release under 0.3 s on the same block places
 * the selected block instead, and in fill mode a press and release mark two corners that
 * World.Fill clears to air. The shared hit field holds the latest raycast for the helpers and
 * Update, and guiOpen blocks actions while a panel is shown.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PlayerScript : MonoBehaviour 
{
	public float buildDistance;
	public Block currentBlock;
	public int currentBlockInt;
	public GameObject chunkFab;
	/// <summary>
	/// Set in Start, so the last instance to start is the one exposed.
	/// </summary>
	public static PlayerScript player;
	public Transform minepanel;
	public ParticleSystem particlesys;
	public bool canBuild = true;
	
	
	InventoryManager im;
	G g;
	/// <summary>
	/// Seconds a block must be held to break, and the divisor for the mining bar.
	/// </summary>
	float btime = 1;
	float breaktimer;
	/// <summary>
	/// Seconds since start; the upgrade panel in buildBlock is not shown before 7.
	/// </summary>
	float gameOpen;
	float saveTimer;
	Vector3 saveVec;
	Vector3 resetVec;
	bool breaktimerbool;
	bool canbuild;
	public bool guiOpen;
	bool putinposition;
	public string[] playerPos;
	public Text selectedb;
	
	/// <summary>
	/// Each call to bbCast or CastB overwrites this field, so later reads of hit.point or
	/// hit.normal use the latest raycast.
	/// </summary>
	RaycastHit hit;
	Vector3 blockhit;
	Vector3 particlepos;
	
	string pPos;

	Vector3 corner1;
	Vector3 corner2;

	bool fillMode;

	/// <summary>
	/// On quit, saves the map and position and raises the stored Chunks count, which Update uses as
	/// the threshold before moving the player to the saved position.
	/// </summary>
	void OnApplicationQuit()
	{
		WorldSerializer.SaveMap("TheMap");
		im.Save2(transform.position.x,transform.position.y,transform.position.z);
		if (World.chunks.Count >= PlayerPrefs.GetInt("Chunks"))
		{
			PlayerPrefs.SetInt("Chunks",World.chunks.Count);
		}
	}

	public void openGUI()
	{
		if (guiOpen)
			guiOpen = false;
		else 
			guiOpen = true;
	}
	// Use this for initialization
	void Start () 
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		resetVec = new Vector3(10,20,10);
		player = this;
		im = GetComponent<InventoryManager>();
		g = GetComponent<G>();
		// The default "10,20,10" matches the comma-split, three-float parse in Update.
		if (File.Exists(Application.persistentDataPath+"/pos.txt"))
		{
			pPos = File.ReadAllText(Application.persistentDataPath+"/pos.txt");

		}else
		{
			new FileStream(Application.persistentDataPath+"/pos.txt", FileMode.CreateNew).Close();
			File.AppendAllText(Application.persistentDataPath+"/pos.txt","10,20,10");
			pPos = "10,20,10";
		}
		if (!PlayerPrefs.HasKey("Chunks")) 
			PlayerPrefs.SetInt("Chunks",4);
		// A saved map comes back when the game starts.
		StartCoroutine(WorldSerializer.LoadMap("TheMap"));
		selectBlock (1);
	}


	public void ResetPos()
	{
		transform.position = resetVec;
	}

	/// <summary>
	/// These numbers are not Block indices: 1 selects sand (index 6). A number outside 1 to 8 keeps
	/// the previous block but still updates the label and currentBlockInt.
	/// </summary>
	public void selectBlock(int num)
	{
		if (num == 1)
			currentBlock = Block.sand;
		if (num == 2)
			currentBlock = Block.cobble;
		if (num == 3)
			currentBlock = Block.sandbrick;
		if (num == 4)
			currentBlock = Block.wood;
		if (num == 5)
			currentBlock = Block.stonebrick;
		if (num == 6)
			currentBlock = Block.glass;
		if (num == 7)
			currentBlock = Block.brick;
		if (num == 8)
			currentBlock = Block.stone;

		selectedb.text = "Block Selected : " + GetComponent<InventoryManager>().BlockString(num);
		currentBlockInt = num;
	}

	#region helper

	/// <summary>
	/// The argument is ignored; the bar height is breaktimer/btime, so 0.5 of 1 gives half height.
	/// </summary>
	void adjustMineScale(float dtime)
	{
		Vector3 scale = minepanel.localScale;
		scale.y = breaktimer/btime;
		minepanel.localScale = scale;
	}

	/// <summary>
	/// Mode 2 steps half a unit into the surface to reach the block hit, and other modes step out
	/// to the empty cell. With hit (3,2,5), normal (0,0,-1), mode 2 gives (3,2,5.5) and mode 1
	/// gives (3,2,4.5). A miss returns a point near the origin, not a flag.
	/// </summary>
	Vector3 bbCast(int buildorbreak)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray,out hit, buildDistance))
		{
			Vector3 blockCenter;
			if (buildorbreak == 2)
			{
				blockCenter = hit.point + hit.normal * -.5f;
			}else
			{
				blockCenter = hit.point + hit.normal * .5f;
			}
			return blockCenter;
		}
		return Vector3.zero + hit.normal * -.5f;
	}

	bool CastB()
	{
		//mouse position
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray,out hit, buildDistance))
		{
			return true;
		}
		return false;
	}

	void StopBBPRoc()
	{
		breaktimer = 0;
		breaktimerbool = false;
		adjustMineScale(btime);
		particlesys.gameObject.SetActive(false);

	}

	void buildBlock()
	{
		if(fillMode == false)
		{
			// Building needs at least one of the block in stock, g.canBuild() true and no open
			// panel. Otherwise upgrades[0] opens when stock exists, or upgrades[3] when the stock
			// is empty.
			if (im.GetBlockAmount(im.BlockInt(currentBlock.name))>=1 && g.canBuild() && guiOpen == false)
			{
				StartCoroutine(World.SetBlockWithNewChunk(bbCast(1), currentBlock));
				im.RemoveBlock(im.BlockInt(currentBlock.name),1);

			}
			else if (g.canBuild() == false && im.GetBlockAmount(im.BlockInt(currentBlock.name))>=1)
			{
				if (guiOpen == false && gameOpen>7)
				{
					g.upgrades[0].SetActive(true);
					guiOpen = true;
				}
			}
			else if (im.GetBlockAmount(im.BlockInt(currentBlock.name))<1 &&g.canBuild() && guiOpen == false)
			{
				g.upgrades[3].SetActive(true);
				guiOpen = true;
			}
		}else {
			// bbCast(1) already steps half a unit out, so this corner lands a full unit off the
			// surface.
			corner1 = bbCast (1) + hit.normal * .5f;
		}
		GetComponent<GameUI>().UpdateTextInventory();




	}
	#endregion
	
	#region Update
	void Update () 
	{
		gameOpen+=Time.deltaTime;
		if(transform.position.y <= -180)
		{
			ResetPos();
		}
		if (saveTimer >= 30)
		{
			WorldSerializer.SaveMap("TheMap");
			im.Save2(transform.position.x,transform.position.y,transform.position.z);
			saveTimer = 0;
		}else
		{
			saveTimer += Time.deltaTime;
		}
		// Waits until the chunk count reaches the stored threshold so ground exists, and runs only
		// once per session.
		if (World.chunks.Count >= PlayerPrefs.GetInt("Chunks") && putinposition == false)
		{

			playerPos = pPos.Split(',');
			saveVec = new Vector3(float.Parse(playerPos[0]),float.Parse(playerPos[1]),float.Parse(playerPos[2]));
			transform.position = saveVec;
			putinposition = true;
		}


		if (breaktimerbool)
		{
			particlesys.gameObject.SetActive(true);
			adjustMineScale(breaktimer);
			// The break is cancelled if the aim moves more than half a unit from the target or the
			// ray misses.
			if (Vector3.Distance(bbCast(2),blockhit)>.5f || CastB() == false)
			{
				StopBBPRoc();
			}
			breaktimer += Time.deltaTime;
			particlepos = blockhit;
			// Rounding y up places the particles at the block's top face.
			particlepos.y = Mathf.Ceil(blockhit.y);
			particlesys.transform.position = particlepos;
			if (breaktimer >= btime)
			{
				// On completion the block's kind goes into the inventory before the cell becomes
				// air; if g.canBreak() is false, upgrades[1] opens instead.
				if (g.canBreak() && guiOpen == false)
				{
					im.AddBlock(im.BlockInt(World.GetBlock(blockhit).name),1);
					World.SetBlock(blockhit, Block.air);
				}else if (guiOpen == false)
				{
					g.upgrades[1].SetActive(true);
					guiOpen = true;
				}

				GetComponent<GameUI>().UpdateTextInventory();
				StopBBPRoc();
			}
		}

		if (Input.GetKeyDown(KeyCode.M))
		{
			fillMode = !fillMode;

		}
	if (Input.GetKeyDown(KeyCode.I))
	{
		if (PlayerGUI.currentGuiState == PlayerGUI.GuiState.Save)
		{
			PlayerGUI.currentGuiState = PlayerGUI.GuiState.None;
		}else
		{
			PlayerGUI.currentGuiState = PlayerGUI.GuiState.Save;
		}

	}
	if (Input.GetKeyDown(KeyCode.O))
	{
		if (PlayerGUI.currentGuiState == PlayerGUI.GuiState.Load)
		{
			PlayerGUI.currentGuiState = PlayerGUI.GuiState.None;
		}else
		{
			PlayerGUI.currentGuiState = PlayerGUI.GuiState.Load;
		}
		
	}
		// Clicks in the lowest fifth of the screen are ignored.
		if (canBuild && Input.mousePosition.y > Screen.height * .2)
		{
			if (CastB()) 
			{ 
				
				if (Input.GetMouseButtonDown(0) && World.GetBlock(bbCast(2)).name != Block.air.name && guiOpen == false)
				{
					particlesys.GetComponent<ParticleSystemRenderer>().material = Resources.Load("Materials/"+World.GetBlock(bbCast(2)).name) as Material;
					breaktimerbool = true;
					// The target is captured only at the start of a new break, so holding across
					// frames keeps the first block.
					if (fillMode == false && breaktimer == 0)
						blockhit = bbCast(2);
				}
				if (Input.GetMouseButtonDown(0)){
					corner1 = bbCast(1);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				
				// A release under 0.3 s counts as a tap and builds only if the aim is still on the
				// block that was pressed.
				if (breaktimer < .3f)
				{

					if (Vector3.Distance(blockhit,bbCast(2))<.5f)
					{
						buildBlock();
					}
				}

				StopBBPRoc();
				if (fillMode == true)
				{
					// The second corner is the block under the latest hit, and the box between the
					// corners is filled with air.
					corner2 = hit.point + hit.normal * -.5f;
					StartCoroutine(World.Fill(corner1,corner2,Block.air,this));
				}
			}
			if (Input.GetMouseButtonDown(2))
			{
				if (GameObject.Find("Canvas").GetComponent<Canvas>().enabled)
				{
					GameObject.Find("Canvas").GetComponent<Canvas>().enabled = false;
				}
				else 
				{
					GameObject.Find("Canvas").GetComponent<Canvas>().enabled = true;
				}
				// The block under the aim becomes currentBlock, while currentBlockInt and the
				// label keep the old selection.
				Block b = World.GetBlock(hit.point + hit.normal * -.5f);
				currentBlock = b;
			}
		}
	}
	#endregion
}
