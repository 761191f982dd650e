/*
 * Defines the block kinds as shared static instances, each with a byte index, a name and a
 * transparency flag, and maps a stored index back to its instance. Constructing any block also
 * appends it to the static list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Block 
{
	//blocks
	public static List<Block> blocks = new List<Block>();
	/// <summary>
	/// Static fields initialize in text order, so the list must stay declared above these instances
	/// or their constructors would add to a null list.
	/// </summary>
	public static Block air = new Block(0, "Air", true);
	public static Block brick = new Block(1, "Brick", false);
	public static Block cobble = new Block(2, "Cobble", false);
	public static Block sandbrick = new Block(3, "Sandbrick", false);
	public static Block glass = new Block(4, "Glass", true);
	public static Block stonebrick = new Block(5, "Stonebrick", false);
	public static Block sand = new Block(6, "Sand", false);
	public static Block wood = new Block(7, "Wood", false);
	public static Block stone = new Block(8, "Stone", false);

	//more state
	public byte index;
	public string name;
	public bool isTransparent;

	public Block (byte index, string name, bool isTransparent)
	{
		this.index = index;
		this.isTransparent = isTransparent;
		this.name = name;
		// Each block adds itself to the shared list once, in index order.
		blocks.Add (this);
	}


	/// <summary>
	/// Index 0 and any index above 8 fall through to air, so GetBlock(200) returns air rather than
	/// failing.
	/// </summary>
	public static Block GetBlock (byte index)
	{
		switch (index)
		{
		    case 1: return brick;
			case 2: return cobble;
			case 3: return sandbrick;
			case 4: return glass;
			case 5: return stonebrick;
			case 6: return sand;
			case 7: return wood;
			case 8: return stone;
		}

		return air;
	}
}
