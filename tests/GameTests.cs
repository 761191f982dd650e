/*
 * Drives the game end to end through Host. Each test writes the save files it needs into its own
 * temp directory, starts the host there and feeds it typed commands (send, frames, axis, button,
 * key, look, mouse, click). It then checks scene objects, World blocks and the files left on disk.
 * The constructor empties the static chunk list and the GUI state, and tests that start the game
 * twice clear World.chunks again before the second Play. The small helpers find the Player, a
 * block's name, a label's text, or whether an object exists.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays the game as the example joins it, with typed commands, in a fresh
/// persistentDataPath. The game's statics outlive a scene, so the tests run one at a time (one
/// class) and each starts from a cleared World.chunks.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Chosen when the instance is built, and xUnit builds a new instance for each test, so no two
	/// tests share a directory.
	/// </summary>
	string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public GameTests()
	{
		// The chunk list is static, so without this a new scene would start with the previous
		// test's chunks still listed.
		World.chunks.Clear();
		// A window left current by an earlier test, such as the save window in SaveAndLoadWindow,
		// would otherwise still be current.
		PlayerGUI.currentGuiState = PlayerGUI.GuiState.None;
		Directory.CreateDirectory(dir);
	}

	/// <summary>
	/// Starts at the menu with g.txt when given (flags at 0 to 2, score at 7, coins at 8), plays,
	/// and waits for the player to stand at the spawn (10,5,10).
	/// </summary>
	void Play(string g = null)
	{
		// With g null nothing is written here, so the game runs on whatever g.txt the menu finds
		// or makes.
		if (g != null)
			File.WriteAllText(dir + "/g.txt", g);
		Host.Start(dir);
		// After these 80 frames the player is found resting at y 5, although pos.txt holds y 20.
		Run("send Menu Play", "frames 80");
	}

	/// <summary>
	/// Each command returns before the next one starts, so only a "frames N" between two inputs
	/// lets game time pass.
	/// </summary>
	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Command(command);
	}

	/// <summary>
	/// Only the Player object is searched, so T must be a component the player carries, such as
	/// PlayerScript, Jump or InventoryManager.
	/// </summary>
	static T Get<T>() where T : class
	{
		return GameObject.Find("Player").GetComponent<T>();
	}

	static string BlockAt(float x, float y, float z)
	{
		return World.GetBlock(new Vector3(x, y, z)).name;
	}

	/// <summary>
	/// If no object has the name, GameObject.Find gives null and the GetComponent call throws; use
	/// Open to test for presence.
	/// </summary>
	static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static bool Open(string name)
	{
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void MenuWritesMissingFilesAndResetsLoad()
	{
		Application.persistentDataPath = dir;
		// Load starts at 1, so the 0 checked at the end can only come from the menu's start.
		PlayerPrefs.SetInt("Load", 1);
		File.WriteAllText(dir + "/g.txt", "1,1,1,2,1,0,0,0,9");
		Host.Start(dir);
		// inv.txt was missing, so the menu wrote it. The 100 for block one is the count that later
		// tests start from, for example Craft takes it to 97.
		Assert.Equal("1,100,5,5,5,5,5,5,5", File.ReadAllText(dir + "/inv.txt"));
		// An existing g.txt is left exactly as written.
		Assert.Equal("1,1,1,2,1,0,0,0,9", File.ReadAllText(dir + "/g.txt"));
		Assert.Equal(0, PlayerPrefs.GetInt("Load"));
	}

	[Fact]
	public void PlayLoadsTheGameScene()
	{
		Host.Start(dir);
		Run("send Menu Play");
		Assert.Null(GameObject.Find("Menu"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void SpawnsAtPosTxtAndResetsAfterAFall()
	{
		Play();
		// With no pos.txt the game writes one with y 20, yet the player stands grounded at y 5.
		Assert.Equal("10,20,10", File.ReadAllText(dir + "/pos.txt"));
		Assert.Equal(new Vector3(10, 5, 10), GameObject.Find("Player").transform.position);
		Assert.True(Get<CharacterController>().isGrounded);
		// From y -181, a single frame is enough to put the player back at the spawn's x of 10.
		GameObject.Find("Player").transform.position = new Vector3(3, -181, 3);
		Run("frames 1");
		Assert.Equal(10, Mathf.RoundToInt(GameObject.Find("Player").transform.position.x));
	}

	[Fact]
	public void WalksAndJumps()
	{
		Play();
		// 25 frames of forward input move the player exactly 3 units along z, from 10 to 13, with
		// x and y unchanged.
		Run("axis Vertical 1", "frames 25", "axis Vertical 0", "frames 1");
		Assert.Equal(new Vector3(10, 5, 13), GameObject.Find("Player").transform.position);
		Run("button Jump down", "frames 10", "button Jump up");
		float height = GameObject.Find("Player").transform.position.y;
		// height records where the player is after 10 frames of held jump, for the comparison
		// below.
		Assert.True(height > 5.5f);

		// The same 0.2 s of jump at twice the frame rate rises as high.
		Run("frames 100");
		// This setting holds for the rest of the test, so the 20 frames below cover the same time
		// as the 10 frames above.
		Time.deltaTime = .01f;
		Run("button Jump down", "frames 20", "button Jump up");
		// A tolerance of a tenth of a unit means jump height must follow elapsed time, not the
		// number of frames.
		Assert.InRange(GameObject.Find("Player").transform.position.y, height - .1f, height + .1f);
	}

	[Fact]
	public void WallRunTiltsTheCamera()
	{
		Play();
		// Builds a brick wall at x 12, four blocks high (y 4 to 7) and 32 long in z, two blocks to
		// the side of the spawn at x 10.
		for (int y = 4; y <= 7; y++)
		{
			for (int z = 0; z < 32; z++)
				World.SetBlock(new Vector3(12, y, z), Block.brick);
		}
		// Sprinting right and forward for 20 frames brings the player to the wall, then the jump
		// is held for 6 frames before the camera's roll is read.
		Run("button Sprint down", "axis Horizontal 1", "axis Vertical 1", "frames 20", "button Jump down", "frames 6");
		Run("button Sprint up", "axis Horizontal 0", "axis Vertical 0", "button Jump up");
		// localRotation is a quaternion, so z above 0.05 means a roll of more than about 5.7
		// degrees.
		Assert.True(Camera.main.transform.localRotation.z > .05f);
	}

	[Fact]
	public void JumpNeedsTheUpgrade()
	{
		Play();
		// Without the upgrade, jump opens the Upgrade2 panel and the GUI instead, so y stays at 5.
		Run("send Player jump", "frames 5");
		Assert.True(Open("Upgrade2"));
		Assert.True(Get<PlayerScript>().guiOpen);
		Assert.Equal(5, GameObject.Find("Player").transform.position.y, 3);

		World.chunks.Clear();
		// The only change from the default start is field 2 set to 1, and in this run the jump
		// does lift the player.
		Play("0,0,1,2,1,0,0,0,0");
		Run("send Player jump", "frames 5");
		Assert.True(GameObject.Find("Player").transform.position.y > 5.5f);
	}

	[Fact]
	public void SelectsABlock()
	{
		Play();
		Run("send Player selectBlock 3");
		Assert.Equal(Block.sandbrick, Get<PlayerScript>().currentBlock);
		Assert.Equal("Block Selected : Sand Brick", Label("Selected"));
	}

	[Fact]
	public void MinesWithTheBreakUpgradeOnly()
	{
		// The last field gives 50 coins and no upgrade flag is set, so this first attempt at
		// mining is refused.
		Play("0,0,0,2,1,0,0,0,50");
		// Holding the click for 55 frames leaves the sand in place and opens Upgrade1.
		Run("look 45 10", "click 0 down", "frames 55", "click 0 up", "frames 1");
		Assert.Equal("Sand", BlockAt(10, 3, 11));
		Assert.True(Open("Upgrade1"));

		// After buying breakUpgrade for 50, mining works. 26 of the 55 frames leave the bar at
		// about half height (26 / 55 ≈ 0.47), so progress grows with hold time.
		Run("send Player closeChildren", "send Player breakUpgrade 50", "click 0 down", "frames 26");
		Assert.Equal(.5f, GameObject.Find("MinePanel").transform.localScale.y, 1);
		Assert.True(Open("Particles"));
		// 26 + 29 = 55 frames complete the mining. The block turns to air, block one's count goes
		// from 100 to 101, and the particles are gone.
		Run("frames 29", "click 0 up", "frames 1");
		Assert.Equal("Air", BlockAt(10, 3, 11));
		Assert.Equal("101", Label("Text1"));
		Assert.False(Open("Particles"));
	}

	[Fact]
	public void TapPlacesTheSelectedBlock()
	{
		Play("0,0,0,2,1,0,0,0,50");
		// A single tap with the build upgrade places one sand, and block one's count drops from
		// 100 to 99.
		Run("send Player buildUpgrade 50", "look 30 10", "click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.Equal("Sand", BlockAt(10, 4, 12));
		Assert.Equal("99", Label("Text1"));
		RaycastHit hit;
		// The mouse ray now meets the placed block's near face: normal -z, at z 12, the block's
		// lower edge in z.
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 5));
		Assert.Equal(new Vector3(0, 0, -1), hit.normal);
		Assert.Equal(12, hit.point.z, 3);
	}

	[Fact]
	public void PlaceRefusalsOpenTheirPanels()
	{
		// Field i holds block i's count (see LabelsFollowTheInventoryPage). Here block one has 0
		// and the others 5.
		File.WriteAllText(dir + "/inv.txt", "1,0,5,5,5,5,5,5,5");
		Play();
		Run("send Player selectBlock 2", "look 30 10", "click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.False(Open("Upgrade0"));
		// After 300 frames a second tap opens Upgrade0 and places nothing.
		Run("frames 300", "click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.True(Open("Upgrade0"));
		Assert.Equal("Air", BlockAt(10, 4, 12));

		// After switching to block one, which has none left, placing opens Upgrade3 even though
		// the build upgrade has been bought.
		Run("send Player closeChildren", "send Player selectBlock 1", "send Player buildUpgrade 0");
		Run("click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.True(Open("Upgrade3"));
		Assert.Equal("Air", BlockAt(10, 4, 12));
	}

	[Fact]
	public void FillModeClearsTheBox()
	{
		Play();
		// M turns fill mode on. Pressing and releasing on one block clears just that block and,
		// unlike mining, leaves the count at 100.
		Run("key M", "look 45 10", "click 0 down", "frames 1", "click 0 up", "frames 3");
		Assert.Equal("Air", BlockAt(10, 3, 11));
		Assert.Equal("100", Label("Text1"));
		// The second M turns fill mode off, so this tap leaves (9,3,11) as sand.
		Run("key M", "look 45 -10", "click 0 down", "frames 1", "click 0 up", "frames 3");
		Assert.Equal("Sand", BlockAt(9, 3, 11));

		// Dragged from the block pressed to the block released, it clears the box between them.
		Run("key M", "look 45 -10", "click 0 down", "frames 2", "look 30 -30", "frames 2", "click 0 up", "frames 3");
		// The box from the pressed block (9,3,11) to the released one (8,3,12) is cleared, while
		// (7,3,12), one past it, stays sand.
		Assert.Equal("Air", BlockAt(9, 3, 11));
		Assert.Equal("Air", BlockAt(8, 3, 12));
		Assert.Equal("Sand", BlockAt(7, 3, 12));
	}

	[Fact]
	public void MiddleClickTogglesTheCanvasAndPicksTheBlock()
	{
		Play();
		// A middle click hides the canvas and makes the block under the cursor current, replacing
		// the selection made just before.
		Run("send Player selectBlock 2", "look 45 10", "click 2 down", "frames 1");
		Assert.False(GameObject.Find("Canvas").GetComponent<Canvas>().enabled);
		Assert.Equal(Block.sand, Get<PlayerScript>().currentBlock);
		Run("click 2 down", "frames 1");
		Assert.True(GameObject.Find("Canvas").GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void LabelsFollowTheInventoryPage()
	{
		// Each count equals its field index (fields 1 to 8 hold 1 to 8), so a label's text shows
		// which field it reads.
		File.WriteAllText(dir + "/inv.txt", "1,1,2,3,4,5,6,7,8");
		Play();
		Assert.Equal("1", Label("Text1"));
		Assert.Equal("4", Label("Text4"));
		// Change shows the second page, with Text8 present and Text1 gone, and the arrow turns
		// left. A second Change sets it back to right.
		Run("send Player Change");
		Assert.Equal("8", Label("Text8"));
		Assert.False(Open("Text1"));
		Assert.Equal("left", GameObject.Find("change").GetComponent<Image>().sprite.name);
		Run("send Player Change");
		Assert.Equal("right", GameObject.Find("change").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void CraftTurnsThreeOfBlockOneIntoOne()
	{
		Play();
		// Craft 8 takes 3 from block one (100 to 97) and adds one to block 8 (5 to 6).
		Run("send Player Craft 8");
		Assert.Equal("97", Label("Text1"));
		Assert.Equal("1,97,5,5,5,5,5,5,6", File.ReadAllText(dir + "/inv.txt"));
	}

	[Fact]
	public void CraftCostsThreeOfBlockOneWhateverTheRecipe()
	{
		File.WriteAllText(dir + "/inv.txt", "1,5,5,5,5,5,5,5,5");
		Play();
		// Between the two crafts only one charge of 3 comes out of block one's 5, and no other
		// count grows.
		Run("send Player Craft 9", "send Player Craft 2");
		Assert.Equal("1,2,5,5,5,5,5,5,5", File.ReadAllText(dir + "/inv.txt"));
	}

	[Fact]
	public void CoinsBuyUpgradesAndBlocks()
	{
		// From 80 coins only the build upgrade (flag field 0) is bought. The 30 left is too little
		// for break at 50 or unlimited at 40.
		Play("0,0,0,2,1,0,0,0,80");
		Run("send Player buildUpgrade 50", "send Player breakUpgrade 50", "send Player unlimitedUpgrade 40");
		Assert.Equal("1,0,0,2,1,0,0,0,30", File.ReadAllText(dir + "/g.txt"));
		Assert.Equal("30", Label("Coins"));
		Run("send Player selectBlock 6", "send Player BuyBlock", "send Player BuyBlock");
		Assert.Equal(20, Get<InventoryManager>().GetBlockAmount(6));
		Assert.Equal("5", Label("Coins"));
	}

	[Fact]
	public void SwapHalvesTheScoreAndCoinGTopsUp()
	{
		Application.persistentDataPath = dir;
		PlayerPrefs.SetInt("CoinG", 12);
		// The coins label reads 12 at start, and CoinG is set back to 0.
		Play("0,0,0,2,1,0,0,7,2");
		Assert.Equal("12", Label("Coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("CoinG"));
		// Swap 8 asks for more than the score of 7 and leaves it at 7.
		Run("send Player Swap 8");
		Assert.Equal(7, Get<G>().Score());
		// Swap 7 spends the whole score and adds 7 / 2 = 3 coins in integer division, so coins go
		// from 12 to 15.
		Run("send Player Swap 7");
		Assert.Equal("0,0,0,2,1,0,0,0,15", File.ReadAllText(dir + "/g.txt"));
	}

	[Fact]
	public void PanelsOpenAndClose()
	{
		Play();
		Run("send Player OpenCloseUpgrade");
		Assert.True(Open("UpgradePanel"));
		// The second OpenCloseUpgrade closes the panel. Jump, lacking the upgrade, then opens
		// Upgrade2.
		Run("send Player OpenCloseUpgrade", "send Player jump");
		Assert.False(Open("UpgradePanel"));
		Assert.True(Open("Upgrade2"));
		// closeChildren closes Upgrade2 and also clears guiOpen, which openGUI sets again.
		Run("send Player closeChildren");
		Assert.False(Open("Upgrade2"));
		Assert.False(Get<PlayerScript>().guiOpen);
		Run("send Player openGUI");
		Assert.True(Get<PlayerScript>().guiOpen);
	}

	[Fact]
	public void FlyingTurnsGravityOff()
	{
		Play();
		// With gravity off, a player placed at y 12 stays there for 20 frames, and the Jump
		// component is disabled.
		Run("send Player DisableGravity");
		GameObject.Find("Player").transform.position = new Vector3(10, 12, 10);
		Run("frames 20");
		Assert.False(Get<Jump>().enabled);
		Assert.Equal(12, GameObject.Find("Player").transform.position.y, 3);
	}

	[Fact]
	public void SaveWritesTheMapAndPosition()
	{
		Play();
		// The same walk to z 13 as in WalksAndJumps, then two frames for the player to settle
		// before saving.
		Run("axis Vertical 1", "frames 25", "axis Vertical 0", "frames 2", "send Player Save");
		Assert.Equal("10,5,13", File.ReadAllText(dir + "/pos.txt"));
		// The info file is compared byte for byte, and Chunks in PlayerPrefs ends up holding 4.
		Assert.Equal(new byte[] { 4, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 1, 0, 1 }, File.ReadAllBytes(dir + "/Maps/TheMap/chunk_info.sav"));
		Assert.True(File.Exists(dir + "/Maps/TheMap/chunk_3.sav"));
		Assert.Equal(4, PlayerPrefs.GetInt("Chunks"));
	}

	[Fact]
	public void SaveMapRefusesWithFewChunksOrInTheAir()
	{
		Play();
		// With one of the four chunks removed, SaveMap writes nothing, not even the Maps
		// directory.
		World.chunks.RemoveAt(3);
		WorldSerializer.SaveMap("TheMap");
		Assert.False(Directory.Exists(dir + "/Maps"));

		World.chunks.Clear();
		Play();
		// In the air at y 12, Save writes no map and leaves pos.txt at its first 10,20,10.
		GameObject.Find("Player").transform.position = new Vector3(10, 12, 10);
		Run("frames 2", "send Player Save");
		Assert.False(Directory.Exists(dir + "/Maps"));
		Assert.Equal("10,20,10", File.ReadAllText(dir + "/pos.txt"));
	}

	[Fact]
	public void SavedMapAndPositionComeBackAtStart()
	{
		Play("0,0,0,2,1,0,0,0,50");
		// Places sand at (10,4,12), then walks 3 units left, from x 10 to x 7.
		Run("send Player buildUpgrade 50", "look 30 10", "click 0 down", "frames 1", "click 0 up", "frames 1");
		Run("look 0 0", "axis Horizontal -1", "frames 25", "axis Horizontal 0", "frames 2");
		// The second Play finds both the block and the x 7 position, so quitting wrote the map and
		// pos.txt.
		Engine.Quit();

		World.chunks.Clear();
		Play();
		Assert.Equal("Sand", BlockAt(10, 4, 12));
		Assert.Equal(new Vector3(7, 5, 10), GameObject.Find("Player").transform.position);
	}

	[Fact]
	public void SaveAndLoadWindow()
	{
		Play("0,0,0,2,1,0,0,0,0");
		// Loading before any save finds no map and closes the window.
		Run("key O", "frames 1", "mouse 50 580", "click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.Equal(PlayerGUI.GuiState.None, PlayerGUI.currentGuiState);
		Run("key I", "frames 1");
		Assert.Equal(PlayerGUI.GuiState.Save, PlayerGUI.currentGuiState);
		Run("click 0 down", "frames 1", "click 0 up", "frames 1");
		Assert.Equal(PlayerGUI.GuiState.None, PlayerGUI.currentGuiState);
		Assert.True(File.Exists(dir + "/Maps/TheMap/chunk_info.sav"));

		// The block is cleared after saving, so only a load from TheMap can bring the sand back.
		World.SetBlock(new Vector3(10, 3, 11), Block.air);
		Run("key O", "frames 1", "click 0 down", "frames 1", "click 0 up", "frames 6");
		Assert.Equal("Sand", BlockAt(10, 3, 11));
	}

	[Fact]
	public void WorldSetsBlocksAndMakesMissingChunks()
	{
		Play();
		PlayerScript script = Get<PlayerScript>();
		Assert.Null(World.GetChunk(new Vector3(-1, 5, 33)));
		// SetBlocks is a coroutine run on the player's script, so it needs frames to finish and
		// creates the chunk that was missing.
		script.StartCoroutine(World.SetBlocks(new Vector3[] { new Vector3(5, 4, 5), new Vector3(-1, 5, 33), new Vector3(-2, 6, 34) }, new Block[] { Block.glass, Block.wood, Block.brick }, script));
		Run("frames 5");
		// Chunks are 16 blocks on a side: x -1 floors to -16, y 5 to 0 and z 33 to 32, which makes
		// a fifth chunk.
		Assert.Equal(new Vector3(-16, 0, 32), World.GetChunk(new Vector3(-1, 5, 33)).transform.position);
		Assert.Equal(5, World.chunks.Count);
		Assert.Equal("Glass", BlockAt(5, 4, 5));
		Assert.Equal("Wood", BlockAt(-1, 5, 33));
		Assert.Equal("Brick", BlockAt(-2, 6, 34));
	}

	[Fact]
	public void FillRunsEitherWayAndOverZeroWidth()
	{
		Play();
		PlayerScript script = Get<PlayerScript>();
		// The ends are given with x reversed and with fractions. x from 3.5 to 1 covers 1 to 3, y
		// 3 and 3.9 both fall on 3, and z is fixed at 2, yet one row is still cleared.
		script.StartCoroutine(World.Fill(new Vector3(3.5f, 3, 2), new Vector3(1, 3.9f, 2), Block.air, script));
		Run("frames 3");
		Assert.Equal("Air", BlockAt(3, 3, 2));
		Assert.Equal("Air", BlockAt(1, 3, 2));
		Assert.Equal("Sand", BlockAt(0, 3, 2));
		Assert.Equal("Sand", BlockAt(4, 3, 2));
		Assert.Equal("Sand", BlockAt(2, 3, 1));
		Assert.Equal("Sand", BlockAt(2, 3, 3));
	}

	[Fact]
	public void PathNodesStepUpDownOrStop()
	{
		Play();
		// A level step gives cost 10, and here distance 30 toward a target 3.9 away in z.
		PathNode flat = World.GetPathNode(new Vector3(5, 4, 5), new Vector3(5, 4, 8.9f));
		Assert.Equal(new Vector3(5, 4, 5), flat.position);
		Assert.Equal(10, flat.cost);
		Assert.Equal(30, flat.distance);

		World.SetBlock(new Vector3(5, 4, 5), Block.stone);
		// Stone at the node raises it one block at cost 11. With stone two above as well, there is
		// no node and the result is null.
		Assert.Equal(new Vector3(5, 5, 5), World.GetPathNode(new Vector3(5, 4, 5), Vector3.zero).position);
		Assert.Equal(11, World.GetPathNode(new Vector3(5, 4, 5), Vector3.zero).cost);
		World.SetBlock(new Vector3(5, 6, 5), Block.stone);
		Assert.Null(World.GetPathNode(new Vector3(5, 4, 5), Vector3.zero));

		// Air under the node lowers it one block, also at cost 11.
		World.SetBlock(new Vector3(7, 3, 7), Block.air);
		Assert.Equal(new Vector3(7, 3, 7), World.GetPathNode(new Vector3(7, 4, 7), Vector3.zero).position);
		Assert.Equal(11, World.GetPathNode(new Vector3(7, 4, 7), Vector3.zero).cost);
		World.SetBlock(new Vector3(9, 0, 9), Block.air);
		Assert.Null(World.GetSimplePathNode(new Vector3(9, 0, 9), Vector3.zero, 10));
	}

	[Fact]
	public void ChunkBytesRoundTrip()
	{
		Play();
		Chunk chunk = World.GetChunk(Vector3.zero);
		chunk.SetBlock(new Vector3(1, 2, 3), Block.glass);
		// Blocks are laid out as x*256 + y*16 + z, so (1,2,3) is byte 291, which holds glass's
		// index 4.
		byte[] bytes = WorldSerializer.ChunkToByte(chunk.GetBlockArray());
		Assert.Equal(4096, bytes.Length);
		Assert.Equal(4, bytes[1 * 256 + 2 * 16 + 3]);
		WorldSerializer.ByteToFile(bytes, dir, "Map", 0);
		Block[,,] blocks = WorldSerializer.ByteToChunk(WorldSerializer.FileToByte(dir, "Map", 0));
		Assert.Equal(Block.glass, blocks[1, 2, 3]);
		Assert.Equal(Block.sand, blocks[1, 3, 3]);
		Assert.Equal(Block.air, blocks[1, 4, 3]);
		// When no file exists for a map name, FileToByte gives null.
		Assert.Null(WorldSerializer.FileToByte(dir, "None", 0));
	}

	[Fact]
	public void BlockBytesAndNames()
	{
		// Blocks listed by byte value, 0 to 8. Any byte outside that range, such as 200, gives
		// air.
		Block[] order = { Block.air, Block.brick, Block.cobble, Block.sandbrick, Block.glass, Block.stonebrick, Block.sand, Block.wood, Block.stone };
		for (int i = 0; i < order.Length; i++)
		{
			Assert.Equal(order[i], Block.GetBlock((byte)i));
			Assert.Equal(i, order[i].index);
		}
		Assert.Equal(Block.air, Block.GetBlock(200));
		Play();
		Assert.Equal(0, Get<InventoryManager>().BlockInt("Grass"));
		Assert.Equal(8, Get<InventoryManager>().BlockInt("Stone"));
	}

	[Fact]
	public void ChunksAtNegativePositionsSaveAndLoad()
	{
		Play();
		// The new chunk gets one frame before a block is set in it.
		World.CreateChunk(new Vector3(-20, 3, -1));
		Run("frames 1");
		World.SetBlock(new Vector3(-20, 3, -1), Block.wood);
		byte[] info = WorldSerializer.GetChunkInfo(World.chunks);
		Assert.Equal(new byte[] { 5, 32, 0, 16 }, new byte[] { info[0], info[1], info[2], info[3] });
		Assert.Equal(new byte[] { 0, 0, 0 }, new byte[] { info[16], info[17], info[18] });
		Run("send Player Save");

		World.chunks.Clear();
		Play();
		// The reloaded fifth chunk sits at (-32,0,-16), because x -20 and z -1 are floored in
		// steps of 16, not rounded toward zero.
		Assert.Equal(new Vector3(-32, 0, -16), World.chunks[4].transform.position);
		Assert.Equal("Wood", BlockAt(-20, 3, -1));
	}
}
