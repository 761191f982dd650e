/*
 * Saves and loads the world as one chunk_info.sav index plus one CLZF2-compressed chunk_N.sav per
 * chunk, inside a map folder. Block data is flattened to one byte per block in x, y, z order. The
 * index stores a chunk count, three offsets and one byte triple per chunk for its grid cell.
 * SaveMap numbers files in World.chunks order and LoadMap reads chunk file i for index entry i, so
 * the index order and file numbers must match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class WorldSerializer
{
	private static int chunkSize = 16;

	#region Blocks
	/// <summary>
	/// Yields 16 cubed, or 4096, bytes with z varying fastest; ByteToChunk must read them in the
	/// same order.
	/// </summary>
	public static byte[] ChunkToByte(Block[,,] chunk)
	{
		List<byte> bytes = new List<byte>();

		for(int x = 0; x < chunkSize; x++)
		{
			for(int y = 0; y < chunkSize; y++)
			{
				for(int z = 0; z < chunkSize; z++)
				{
					bytes.Add(chunk[x, y, z].index);
				}
			}
		}
		
		return bytes.ToArray();
	}
	
	public static Block[,,] ByteToChunk(byte[] b)
	{
		Block[,,] blocks = new Block[chunkSize, chunkSize, chunkSize];
		
		int index = 0;
		
		for(int x = 0; x < chunkSize; x++)
		{
			for(int y = 0; y < chunkSize; y++)
			{
				for(int z = 0; z < chunkSize; z++)
				{
					blocks[x, y, z] = Block.GetBlock(b[index]);
					index++;
				}
			}
		}
		
		return blocks;
	}
	
	/// <summary>
	/// Compression happens here and decompression in FileToByte, so chunk files are readable only
	/// through that pair. FileMode.Create overwrites an existing file.
	/// </summary>
	public static void ByteToFile(byte[] b, string path, string name, int index)
	{	
		if(!Directory.Exists(path + "/" + name))
		{
			Directory.CreateDirectory(path + "/" + name);
		}
		
		FileStream fileStream = new FileStream(path + "/" + name + "/chunk_" + index + ".sav", FileMode.Create);
		
		b = CLZF2.Compress(b);
		
		fileStream.Write(b, 0, b.Length);
		
		fileStream.Close();
	}
	
	/// <summary>
	/// Returns null only when the map folder is missing; a missing chunk file inside that folder
	/// fails at FileMode.Open.
	/// </summary>
	public static byte[] FileToByte(string path, string name, int index)
	{
		if(!Directory.Exists(path + "/" + name))
		{
			return null;
		}

		FileStream fileStream = new FileStream(path + "/" + name + "/chunk_" + index + ".sav", FileMode.Open);
		
		byte[] b = new byte[fileStream.Length];

		for(int i = 0; i < fileStream.Length; i++)
		{
			b[i] = (byte)fileStream.ReadByte();
		}
		
		fileStream.Close();

		b = CLZF2.Decompress(b);

		return b;
	}
	#endregion

	#region Chunks
	/// <summary>
	/// The minima start at 0, so only negative positions produce an offset. Cells are stored
	/// relative to the minimum: with chunks at x -16 and 32, the offset is 16 and the cells are 0
	/// and 3.
	/// </summary>
	public static byte[] GetChunkInfo(List<Chunk> chunks)
	{
		List<byte> chunkInfo = new List<byte>();		
		
		int minX = 0;
		int minY = 0;
		int minZ = 0;
		
		chunkInfo.Add((byte)chunks.Count);
		
		for(int i = 0; i < chunks.Count; i++)
		{
			if(chunks[i].transform.position.x < minX)
			{
				minX = (int)chunks[i].transform.position.x;
			}
			if(chunks[i].transform.position.y < minY)
			{
				minY = (int)chunks[i].transform.position.y;
			}
			if(chunks[i].transform.position.z < minZ)
			{
				minZ = (int)chunks[i].transform.position.z;
			}
		}
		
		int offsetX = Mathf.Abs(minX);
		int offsetY = Mathf.Abs(minY);
		int offsetZ = Mathf.Abs(minZ);
		
		chunkInfo.Add((byte)offsetX);
		chunkInfo.Add((byte)offsetY);
		chunkInfo.Add((byte)offsetZ);
		
		for(int i = 0; i < chunks.Count; i++)
		{
			chunkInfo.Add((byte)((chunks[i].transform.position.x - minX) / chunkSize));
			chunkInfo.Add((byte)((chunks[i].transform.position.y - minY) / chunkSize));
			chunkInfo.Add((byte)((chunks[i].transform.position.z - minZ) / chunkSize));
		}
		
		return chunkInfo.ToArray();
	}
	
	public static void ChunkInfoToFile(byte[] b, string path, string name)
	{						
		if(!Directory.Exists(path + "/" + name))
		{
			Directory.CreateDirectory(path + "/" + name);
		}
		
		FileStream fileStream = new FileStream(path + "/" + name + "/chunk_info.sav", FileMode.Create);
		
		fileStream.Write(b, 0, b.Length);
		
		fileStream.Close();
	}
	
	public static byte[] FileToChunkInfo(string path, string name)
	{
		if(!Directory.Exists(path + "/" + name))
		{
			return null;
		}
		
		FileStream fileStream = new FileStream(path + "/" + name + "/chunk_info.sav", FileMode.Open);
		
		byte[] b = new byte[fileStream.Length];
		
		for(int i = 0; i < fileStream.Length; i++)
		{
			b[i] = (byte)fileStream.ReadByte();
		}
		
		fileStream.Close();

		return b;
	}
	#endregion

	#region Load/Save Map
	/// <summary>
	/// Reads header bytes 0 to 3, then each chunk's triple at k+1 to k+3, with k starting at 3 and
	/// rising by 3. A cell of 3 with offset 16 gives 3 times 16 minus 16, which is 32, reversing
	/// GetChunkInfo.
	/// </summary>
	public static IEnumerator LoadMap(string mapName)
	{
		byte[] chunkInfo = FileToChunkInfo(Application.persistentDataPath + "/Maps", mapName);
		if (chunkInfo == null)
			yield break;
		
		int k = 3;
		
		float offsetX = chunkInfo[1];
		float offsetY = chunkInfo[2];
		float offsetZ = chunkInfo[3];
		
		for(int i = 0; i < chunkInfo[0]; i++)
		{
			Vector3 currentPos = new Vector3(chunkInfo[k + 1] * Chunk.chunkSize - offsetX, 
			                                 chunkInfo[k + 2] * Chunk.chunkSize - offsetY, 
			                                 chunkInfo[k + 3] * Chunk.chunkSize - offsetZ);
		
			// A new chunk is initialized and given a frame before its blocks are set, while an
			// existing chunk is overwritten in place.
			if(World.GetChunk(currentPos) == null)
			{
				GameObject clone = (GameObject)Object.Instantiate(World.chunkFab, currentPos, Quaternion.identity);
				
				clone.GetComponent<Chunk>().Initialize();

				yield return 0;

				clone.GetComponent<Chunk>().SetBlockArray(WorldSerializer.ByteToChunk(WorldSerializer.FileToByte(Application.persistentDataPath + "/Maps", mapName, i)));
				
				clone.GetComponent<Chunk>().UpdateChunk();
			}
			else
			{
				World.GetChunk(currentPos).SetBlockArray(WorldSerializer.ByteToChunk(WorldSerializer.FileToByte(Application.persistentDataPath + "/Maps", mapName, i)));
				World.GetChunk(currentPos).UpdateChunk();
			}
			k += 3;
			
			yield return 0;
		}

		yield return 0;
	}
	
	/// <summary>
	/// Nothing is written unless at least four chunks exist and the object tagged Player is
	/// grounded; the chunk count is also stored in the Chunks preference.
	/// </summary>
	public static void SaveMap(string mapName)
	{
		if(World.chunks.Count >= 4)
		if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().isGrounded)
		{
		WorldSerializer.ChunkInfoToFile(WorldSerializer.GetChunkInfo(World.chunks), Application.persistentDataPath + "/Maps", mapName);
		
			for(int i = 0; i < World.chunks.Count; i++)
			{
				WorldSerializer.ByteToFile(WorldSerializer.ChunkToByte(World.chunks[i].GetBlockArray()), Application.persistentDataPath + "/Maps", mapName, i);
			}
			PlayerPrefs.SetInt("Chunks", World.chunks.Count);
		}
	}
	#endregion
}
