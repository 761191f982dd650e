// The start: plays the host's part that Unity does for the game. It builds the scenes "Menu" and
// "Game" in place of the scene files, runs the frames and takes typed commands, one a line.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main(string[] args)
	{
		// With no argument the data folder is "save", relative to the working directory, and
		// Path.GetFullPath in Start turns it into an absolute persistentDataPath.
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		// Input ends at end of stream or at a line that is "quit" once trimmed; Engine.Quit then
		// lets the active behaviours run OnApplicationQuit.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Command(line);
		Engine.Quit();
	}

	/// <summary>
	/// Opens the Menu scene with dataDir as persistentDataPath and runs its first frame.
	/// </summary>
	public static void Start(string dataDir)
	{
		Directory.CreateDirectory(dataDir);
		// This must be set before the scene loads, since AddComponent runs Awake at once and a
		// script may read the path there.
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		// Each frame counts as 0.02 seconds of game time, whatever time really passes between
		// commands.
		Time.deltaTime = .02f;
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		// Application.LoadLevel clears the objects and then calls Engine.loadScene, so the loader
		// has to be installed before the first LoadLevel.
		Engine.loadScene = LoadScene;
		Application.LoadLevel("Menu");
		Engine.Frame();
	}

	public static void Command(string line)
	{
		// Runs of spaces count as one, so "  frames   3" works; a blank line does nothing.
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// A missing word, a bad number or a name that is not found throws, and the catch prints
		// "error: ..." so the loop keeps reading commands.
		try
		{
			switch (words[0])
			{
			case "frames":
				// A count of 0 or below runs no frame.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Engine.Frame();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "button":
				Input.SetButton(words[1], Down(words[2]));
				break;
			case "axis":
				Input.SetAxis(words[1], float.Parse(words[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				break;
			case "click":
				Input.SetMouseButton(int.Parse(words[1]), Down(words[2]));
				break;
			case "look":
				// The first number pitches the camera and the second turns the whole player around
				// y, so the camera's yaw comes from its parent.
				Camera.main.transform.localRotation = Quaternion.Euler(float.Parse(words[1]), 0, 0);
				GameObject.FindGameObjectWithTag("Player").transform.localRotation = Quaternion.Euler(0, float.Parse(words[2]), 0);
				break;
			case "send":
				int number;
				// A missing fourth word sends null, "12" sends the int 12 and any other word goes
				// as a string; words after the fourth are ignored.
				object value = words.Length < 4 ? null : int.TryParse(words[3], out number) ? (object)number : words[3];
				GameObject.Find(words[1]).SendMessage(words[2], value);
				break;
			case "show":
				Show();
				break;
			case "block":
				Block block = World.GetBlock(new Vector3(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])));
				Console.WriteLine(block == null ? "none" : block.name);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// Only the lowercase words "down" and "up" are accepted, so "Down" throws and the command
	/// prints an error.
	/// </summary>
	static bool Down(string word)
	{
		if (word != "down" && word != "up")
			throw new FormatException("down or up, not " + word);
		return word == "down";
	}

	static void Show()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			Console.WriteLine("player " + player.transform.position + (player.GetComponent<CharacterController>().isGrounded ? " grounded" : " in the air"));
		foreach (GameObject obj in Engine.objects)
		{
			// Only active objects are checked, so a hidden panel's texts are not listed.
			if (obj.activeInHierarchy && obj.GetComponent<Text>() != null)
				Console.WriteLine(obj.name + ": " + obj.GetComponent<Text>().text);
			if (obj.activeInHierarchy && obj.tag == "Upgrades")
				Console.WriteLine("panel open: " + obj.name);
		}
		Console.WriteLine("window: " + PlayerGUI.currentGuiState);
		GameObject canvas = GameObject.Find("Canvas");
		if (canvas != null)
			Console.WriteLine("canvas: " + (canvas.GetComponent<Canvas>().enabled ? "on" : "off"));
	}

	/// <summary>
	/// Any name other than Menu or Game leaves the cleared scene empty.
	/// </summary>
	static void LoadScene(string name)
	{
		if (name == "Menu")
		{
			GameObject menu = new GameObject("Menu");
			menu.AddComponent<FileCreate>();
			menu.AddComponent<ChangeScene>();
		}
		else if (name == "Game")
		{
			Game();
		}
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject obj = new GameObject(name);
		if (parent != null)
			obj.transform.SetParent(parent.transform);
		// SetActive runs Awake on any new active behaviours, so the object is parented before it
		// is activated.
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// The Game scene: the world with four floored chunks, the player with its camera, the canvas.
	/// Public fields are set as the inspector would.
	/// </summary>
	static void Game()
	{
		// The prefab stays inactive, so the frame loop never starts or updates its Chunk and
		// raycasts skip it; Instantiate makes active clones with copies of its three components.
		GameObject chunkFab = Make("Chunk", null, false);
		chunkFab.AddComponent<Chunk>();
		chunkFab.AddComponent<MeshFilter>();
		chunkFab.AddComponent<MeshCollider>();
		// World starts inactive so that AddComponent's Awake pass skips it; its Awake runs on
		// SetActive(true), after theChunkFab is set.
		GameObject world = Make("World", null, false);
		world.AddComponent<World>().theChunkFab = chunkFab;
		world.SetActive(true);
		foreach (Vector3 pos in new Vector3[] { new Vector3(0, 0, 0), new Vector3(16, 0, 0), new Vector3(0, 0, 16), new Vector3(16, 0, 16) })
		{
			Chunk chunk = ((GameObject)UnityEngine.Object.Instantiate(World.chunkFab, pos, Quaternion.identity)).GetComponent<Chunk>();
			// Called here so the array exists before it is filled; the clone's Start calls it
			// again later, and it returns at once because the array is already set.
			chunk.Initialize();
			for (int x = 0; x < Chunk.chunkSize; x++)
			{
				for (int z = 0; z < Chunk.chunkSize; z++)
				{
					// Rows 0 to 2 are stone and row 3 is sand, so the ground's top is at y 4
					// across the four chunks, x and z from 0 to 31.
					for (int y = 0; y <= 3; y++)
						chunk.SetBlockNoUpdate(new Vector3(x, y, z), y == 3 ? Block.sand : Block.stone);
				}
			}
			// The mesh is built once per chunk after all of its blocks are set, rather than once
			// per block.
			chunk.UpdateChunk();
		}

		GameObject player = Make("Player", null);
		player.tag = "Player";
		player.transform.localPosition = new Vector3(10, 20, 10);
		player.AddComponent<CharacterController>();
		player.AddComponent<InventoryManager>();
		// Components update each frame in the order they are added here.
		G g = player.AddComponent<G>();
		GameUI ui = player.AddComponent<GameUI>();
		PlayerScript script = player.AddComponent<PlayerScript>();
		player.AddComponent<Jump>();
		PlayerMovment movement = player.AddComponent<PlayerMovment>();
		player.AddComponent<PlayerGUI>();
		// AddComponent has already run Awake with default fields; these values are in place before
		// Start runs on the first frame.
		script.buildDistance = 5;
		script.chunkFab = chunkFab;
		movement.horizontalSpeed = 6;
		movement.verticalSpeed = 6;
		movement.sprintSpeed = 12;
		movement.jumpHeigt = 10;
		movement.gravity = 25;
		movement.maxFallSpeed = 30;
		movement.wallRunTime = 1.5f;
		movement.wallRunCoolDown = 1;
		movement.cameraRotateAmount = 3;
		movement.cameraRotateSpeed = .2f;
		GameObject camera = Make("Main Camera", player);
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, .6f, 0);
		camera.AddComponent<Camera>();

		GameObject canvas = Make("Canvas", null);
		canvas.AddComponent<Canvas>();
		ui.inv1 = Make("inv1", canvas);
		ui.inv2 = Make("inv2", canvas);
		for (int i = 1; i <= 8; i++)
			Make("Text" + i, i <= 4 ? ui.inv1 : ui.inv2).AddComponent<Text>();
		ui.upgradepanel = Make("UpgradePanel", canvas, false);
		ui.cointext = Make("Coins", canvas).AddComponent<Text>();
		script.selectedb = Make("Selected", canvas).AddComponent<Text>();
		ui.right = new Sprite();
		ui.right.name = "right";
		ui.left = new Sprite();
		ui.left.name = "left";
		ui.change = Make("change", canvas).AddComponent<Button>();
		ui.change.gameObject.AddComponent<Image>().sprite = ui.right;
		g.upgrades = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			g.upgrades[i] = Make("Upgrade" + i, canvas, false);
			g.upgrades[i].tag = "Upgrades";
		}
		script.minepanel = Make("MinePanel", canvas).transform;
		GameObject particles = Make("Particles", canvas, false);
		script.particlesys = particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParticleSystemRenderer>();
	}
}
