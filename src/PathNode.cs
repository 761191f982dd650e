using UnityEngine;

/// <summary>
/// A step that World.GetPathNode finds: where, what the step costs and ten times the distance left.
/// </summary>
public class PathNode
{
	public Vector3 position;
	public int cost;
	public int distance;
}
