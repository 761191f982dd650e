/*
 * Maps world positions onto 16-unit chunks kept in the static chunks list and forwards each block
 * read and write to the chunk that holds it, in chunk-local coordinates. Batch writes run as
 * coroutines: each block starts its own coroutine, a frame is yielded when a chunk must first be
 * created, and each touched chunk is rebuilt at the end, one per frame. The pathfinding helpers
 * score standing positions from the blocks around them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class World : MonoBehaviour 
{
	private static int chunkSize = 16;

	public static GameObject chunkFab;
	public GameObject theChunkFab;

	public static List<Chunk> chunks = new List<Chunk>();

	/// <summary>
	/// Only a World that has a prefab fills the shared static chunkFab, and only while it is still
	/// empty.
	/// </summary>
	void Awake()
	{
		if(chunkFab == null && theChunkFab != null)
		{
			chunkFab = theChunkFab;
		}
	}

	#region Get's/Set's
	/// <summary>
	/// Snaps to the chunk origin by flooring each axis: x of 17 gives 16 and x of -1 gives -16. The
	/// list is then searched linearly for an exact position match, and null means no chunk is
	/// there.
	/// </summary>
	public static Chunk GetChunk(Vector3 pos)
	{
		Vector3 cPos = new Vector3(Mathf.FloorToInt(pos.x / chunkSize) * chunkSize, 
	                           	   Mathf.FloorToInt(pos.y / chunkSize) * chunkSize, 
		                           Mathf.FloorToInt(pos.z / chunkSize) * chunkSize);

		for(int i = 0; i < chunks.Count; i++)
		{
			if(chunks[i].transform.position == cPos)
			{
				return chunks[i];
			}
		}

		return null;
	}

	public static Vector3 GetChunkPos(Vector3 pos)
	{
		Vector3 cPos = new Vector3(Mathf.FloorToInt(pos.x / chunkSize) * chunkSize, 
		                           Mathf.FloorToInt(pos.y / chunkSize) * chunkSize, 
		                           Mathf.FloorToInt(pos.z / chunkSize) * chunkSize);
		return cPos;
	}

	public static Vector3 GetBlockPos(Vector3 position)
	{
		int locX = Mathf.FloorToInt(position.x);
		int locY = Mathf.FloorToInt(position.y);
		int locZ = Mathf.FloorToInt(position.z);

		return new Vector3(locX, locY, locZ);
	}

	/// <summary>
	/// The position must lie in an existing chunk, because unlike GetBlock this uses GetChunk's
	/// result without a null check.
	/// </summary>
	public static void SetBlock(Vector3 position, Block block)
	{
		Chunk chunk = GetChunk(position);

		chunk.SetBlock(position - chunk.transform.position, block);
	}

	public static Block GetBlock(Vector3 position)
	{		
		Chunk chunk = GetChunk(position);
		
		if(chunk == null) return null;

		return chunk.GetBlock(position - chunk.transform.position);
	}

	public static void SetBlockNoUpdate(Vector3 position, Block block)
	{
		Chunk chunk = GetChunk(position);

		chunk.SetBlockNoUpdate(position - chunk.transform.position, block);
	}
	#endregion

	#region Optimization
	/// <summary>
	/// When the chunk is missing it is instantiated, and one frame passes before SetBlock looks it
	/// up again; it has to be in chunks by then.
	/// </summary>
	public static IEnumerator SetBlockWithNewChunk(Vector3 position, Block block)
	{
		Chunk chunk = GetChunk(position);

		if(chunk != null)
		{
			chunk.SetBlock(position - chunk.transform.position, block);
		}
		else
		{
			CreateChunk(position);
			yield return 0;
			SetBlock (position, block);
		}

		yield return 0;
	}

	public static IEnumerator SetBlockWithNewChunkNoUpdate(Vector3 position, Block block)
	{
		Chunk chunk = GetChunk(position);
		
		if(chunk != null)
		{
			chunk.SetBlockNoUpdate(position - chunk.transform.position, block);
		}
		else
		{
			CreateChunk(position);
			yield return 0;
			SetBlockNoUpdate(position, block);
		}

		yield return 0;
	}

	/// <summary>
	/// Mismatched array lengths end the coroutine with nothing written. A frame is yielded the
	/// first time an uncreated chunk is seen, so that later blocks in that chunk can find it.
	/// </summary>
	public static IEnumerator SetBlocks(Vector3[] positions, Block[] blocks, MonoBehaviour script)
	{
		if(positions.Length != blocks.Length) yield break;

		List<Vector3> chunksToUpdate = new List<Vector3>();

		for(int i = 0; i < positions.Length; i++)
		{
			Vector3 chunkPos = GetChunkPos(positions[i]);
			
			script.StartCoroutine(SetBlockWithNewChunkNoUpdate(positions[i], blocks[i]));
			
			if(!chunksToUpdate.Contains(chunkPos))
			{
				chunksToUpdate.Add(chunkPos);

				if(GetChunk(chunkPos) == null)
					yield return 0;
			}
		}

		// Rebuilds each touched chunk once, after all writes, one chunk per frame.
		for(int i = 0; i < chunksToUpdate.Count; i++)
		{
			if(GetChunk(chunksToUpdate[i]) != null)
				GetChunk(chunksToUpdate[i]).UpdateChunk();

			yield return 0;
		}
	}

	/// <summary>
	/// Both corners are included: Mathf.Sign gives the step and the bound sits one step past the
	/// far corner. With x 2 and xx 0, the step is -1 and the bound -3, so blocks land at x 2, 1 and
	/// 0. Equal corners give one layer, since Sign of 0 is 1.
	/// </summary>
	public static IEnumerator Fill(Vector3 corner1, Vector3 corner2, Block block, MonoBehaviour script)
	{	
		int x = Mathf.FloorToInt(corner1.x);
		int y = Mathf.FloorToInt(corner1.y);
		int z = Mathf.FloorToInt(corner1.z);
		
		int xx = Mathf.FloorToInt(corner2.x);
		int yy = Mathf.FloorToInt(corner2.y);
		int zz = Mathf.FloorToInt(corner2.z);

		List<Vector3> chunksToUpdate = new List<Vector3>();
		
		for(float i = 0; i != xx - x + Mathf.Sign(xx - x); i += Mathf.Sign(xx - x))
		{
			for(float j = 0; j != yy - y + Mathf.Sign(yy - y); j += Mathf.Sign(yy - y))
			{
				for(float k = 0; k != zz - z + Mathf.Sign(zz - z); k += Mathf.Sign(zz - z))
				{
					Vector3 blockPos = new Vector3(i, j, k) + new Vector3(x, y, z);
					Vector3 chunkPos = GetChunkPos(blockPos);

					script.StartCoroutine(SetBlockWithNewChunkNoUpdate(blockPos, block));
					
					if(!chunksToUpdate.Contains(chunkPos))
					{
						chunksToUpdate.Add(chunkPos);
						
						if(GetChunk(chunkPos) == null)
							yield return 0;
					}
				}
			}
		}
		
		for(int i = 0; i < chunksToUpdate.Count; i++)
		{
			if(GetChunk(chunksToUpdate[i]) != null)
				GetChunk(chunksToUpdate[i]).UpdateChunk();

			yield return 0;
		}

		yield return 0;
	}

	/// <summary>
	/// Instantiates at the snapped chunk origin without checking whether a chunk is already there.
	/// </summary>
	public static void CreateChunk(Vector3 pos)
	{
		Vector3 cPos = new Vector3(Mathf.FloorToInt(pos.x / chunkSize) * chunkSize, 
		                           Mathf.FloorToInt(pos.y / chunkSize) * chunkSize, 
		                           Mathf.FloorToInt(pos.z / chunkSize) * chunkSize);
	
		Object.Instantiate(chunkFab, cPos, Quaternion.identity);
	}
	#endregion

	#region Pathfinding
	/// <summary>
	/// A solid block at pos is stepped up onto and air below is stepped down into, both at cost 11,
	/// while level ground costs 10. A missing chunk counts as solid, since GetBlock then returns
	/// null, which differs from air.
	/// </summary>
	public static PathNode GetPathNode(Vector3 pos, Vector3 endPos)
	{
		if(GetBlock(pos) != Block.air)
		{
			return GetSimplePathNode(pos + Vector3.up, endPos, 11);
		}
		if(GetBlock(pos - Vector3.up) == Block.air)
		{
			return GetSimplePathNode(pos - Vector3.up, endPos, 11);
		}
		else
		{
			return GetSimplePathNode(pos, endPos, 10);
		}
	}

	/// <summary>
	/// A node needs pos and the block above it empty, and a loaded solid block below. distance is
	/// truncated before scaling, so 3.7 units gives 30.
	/// </summary>
	public static PathNode GetSimplePathNode(Vector3 pos, Vector3 endPos, int cost)
	{
		if(GetBlock(pos) != Block.air)
		{
			return null;
		}
		if(GetBlock(pos + Vector3.up) != Block.air)
		{
			return null;
		}
		if(GetBlock(pos - Vector3.up) == Block.air || GetBlock(pos - Vector3.up) == null)
		{
			return null;
		}
		else
		{
			return new PathNode { position = pos, cost = cost, distance = (int)Vector3.Distance(pos, endPos) * 10};
		}
	}
	#endregion
}
