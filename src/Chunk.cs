using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A 16-cube of blocks on the chunk prefab. Its mesh has a face on each side of a solid block that
/// shows, so the raycasts hit what the player sees.
/// </summary>
public class Chunk : MonoBehaviour
{
	public static int chunkSize = 16;

	Block[,,] blocks;

	static Vector3[] faces = { Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward };

	void Start ()
	{
		Initialize();
	}

	/// <summary>
	/// Fills the chunk with air and registers it in World.chunks, only the first time.
	/// </summary>
	public void Initialize()
	{
		if (blocks != null)
			return;
		blocks = new Block[chunkSize, chunkSize, chunkSize];
		for (int x = 0; x < chunkSize; x++)
		{
			for (int y = 0; y < chunkSize; y++)
			{
				for (int z = 0; z < chunkSize; z++)
				{
					blocks[x, y, z] = Block.air;
				}
			}
		}
		World.chunks.Add(this);
	}

	public Block GetBlock(Vector3 pos)
	{
		return blocks[Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z)];
	}

	public void SetBlockNoUpdate(Vector3 pos, Block block)
	{
		blocks[Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z)] = block;
	}

	public void SetBlock(Vector3 pos, Block block)
	{
		SetBlockNoUpdate(pos, block);
		UpdateChunk();
	}

	public Block[,,] GetBlockArray()
	{
		return blocks;
	}

	public void SetBlockArray(Block[,,] blocks)
	{
		this.blocks = blocks;
	}

	/// <summary>
	/// One quad for each face of a solid block whose neighbour is transparent or outside the chunk.
	/// </summary>
	public void UpdateChunk()
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		for (int x = 0; x < chunkSize; x++)
		{
			for (int y = 0; y < chunkSize; y++)
			{
				for (int z = 0; z < chunkSize; z++)
				{
					if (blocks[x, y, z] == Block.air)
						continue;
					Vector3 pos = new Vector3(x, y, z);
					foreach (Vector3 face in faces)
					{
						Vector3 next = pos + face;
						if (next.x >= 0 && next.y >= 0 && next.z >= 0 && next.x < chunkSize && next.y < chunkSize && next.z < chunkSize && !GetBlock(next).isTransparent)
							continue;
						// The corners go round the face so that each triangle's normal points out of it.
						Vector3 u = new Vector3(face.y, face.z, face.x) * .5f;
						Vector3 v = Vector3.Cross(u, face);
						Vector3 center = pos + (Vector3.one + face) * .5f;
						int i = vertices.Count;
						vertices.AddRange(new Vector3[] { center - u - v, center - u + v, center + u + v, center + u - v });
						triangles.AddRange(new int[] { i, i + 1, i + 2, i, i + 2, i + 3 });
					}
				}
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		GetComponent<MeshFilter>().mesh = mesh;
		GetComponent<MeshCollider>().sharedMesh = mesh;
	}
}
