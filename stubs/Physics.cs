// Stand-in for the Unity engine (UnityEngine): meshes, raycasts against mesh colliders and a
// character controller that moves by those raycasts. No physics engine.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	/// <summary>
	/// Its object is placed, not turned or scaled: the mesh stands at the object's position.
	/// </summary>
	public class MeshCollider : Component
	{
		public Mesh sharedMesh;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest front face of the active mesh colliders within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject obj in Engine.objects)
			{
				MeshCollider collider = obj.GetComponent<MeshCollider>();
				if (collider == null || collider.sharedMesh == null || !obj.activeInHierarchy)
					continue;
				Vector3[] vertices = collider.sharedMesh.vertices;
				int[] triangles = collider.sharedMesh.triangles;
				Vector3 origin = ray.origin - obj.transform.position;
				for (int i = 0; i < triangles.Length; i += 3)
				{
					Vector3 a = vertices[triangles[i]];
					Vector3 edge1 = vertices[triangles[i + 1]] - a;
					Vector3 edge2 = vertices[triangles[i + 2]] - a;
					Vector3 normal = Vector3.Cross(edge1, edge2);
					float det = -Vector3.Dot(normal, ray.direction);
					// Back faces and faces along the ray are not hit.
					if (det <= 0)
						continue;
					Vector3 toOrigin = origin - a;
					Vector3 p = Vector3.Cross(ray.direction, edge2);
					float u = Vector3.Dot(toOrigin, p) / det;
					Vector3 q = Vector3.Cross(toOrigin, edge1);
					float v = Vector3.Dot(ray.direction, q) / det;
					float distance = Vector3.Dot(edge2, q) / det;
					if (u < 0 || v < 0 || u + v > 1 || distance < 0 || distance > maxDistance || (found && distance >= hitInfo.distance))
						continue;
					hitInfo.point = ray.origin + ray.direction * distance;
					hitInfo.normal = normal.normalized;
					hitInfo.distance = distance;
					found = true;
				}
			}
			return found;
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		CollidedSides = 1,
		CollidedAbove = 2,
		CollidedBelow = 4
	}

	public class ControllerColliderHit
	{
		public Vector3 normal;
	}

	/// <summary>
	/// A body 2 high and 0.8 wide, its position at its middle. isGrounded, collisionFlags and
	/// velocity tell what the Moves of the last frame did, since two scripts move the player.
	/// slopeLimit and stepOffset are kept, not used.
	/// </summary>
	public class CharacterController : Component
	{
		public float slopeLimit;
		public float stepOffset;

		const float half = 1, radius = .4f, skin = .05f;
		int frame;
		CollisionFlags lastFlags, frameFlags;
		Vector3 lastMoved, frameMoved;

		public CollisionFlags collisionFlags
		{
			get { NextFrame(); return lastFlags; }
		}

		public bool isGrounded
		{
			get { return (collisionFlags & CollisionFlags.CollidedBelow) != 0; }
		}

		public Vector3 velocity
		{
			get { NextFrame(); return lastMoved / Time.deltaTime; }
		}

		public CollisionFlags Move(Vector3 motion)
		{
			NextFrame();
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			RaycastHit hit;
			// Sideways: up to the face, then along it.
			Vector3 side = new Vector3(motion.x, 0, motion.z);
			for (int i = 0; i < 2 && side.magnitude > 0; i++)
			{
				if (!SideCast(side, out hit))
				{
					transform.position += side;
					break;
				}
				Vector3 free = side.normalized * Math.Max(hit.distance - radius, 0);
				transform.position += free;
				side -= free;
				side -= hit.normal * Vector3.Dot(side, hit.normal);
				flags |= CollisionFlags.CollidedSides;
				ControllerColliderHit colliderHit = new ControllerColliderHit();
				colliderHit.normal = hit.normal;
				gameObject.SendMessage("OnControllerColliderHit", colliderHit);
			}
			// Up it stops under a face; down it stands on one within the skin.
			if (motion.y > 0 && Physics.Raycast(new Ray(transform.position, Vector3.up), out hit, half + motion.y))
			{
				transform.position += Vector3.up * Math.Max(hit.distance - half, 0);
				flags |= CollisionFlags.CollidedAbove;
			}
			else if (motion.y <= 0 && Physics.Raycast(new Ray(transform.position, -Vector3.up), out hit, half + skin - motion.y))
			{
				transform.position -= Vector3.up * (hit.distance - half);
				flags |= CollisionFlags.CollidedBelow;
			}
			else
			{
				transform.position += Vector3.up * motion.y;
			}
			frameFlags |= flags;
			frameMoved += transform.position - start;
			return flags;
		}

		bool SideCast(Vector3 side, out RaycastHit nearest)
		{
			nearest = new RaycastHit();
			bool found = false;
			foreach (float height in new float[] { skin - half, 0, half - skin })
			{
				RaycastHit hit;
				if (Physics.Raycast(new Ray(transform.position + Vector3.up * height, side), out hit, side.magnitude + radius) && (!found || hit.distance < nearest.distance))
				{
					nearest = hit;
					found = true;
				}
			}
			return found;
		}

		void NextFrame()
		{
			if (frame == Time.frameCount)
				return;
			lastFlags = frame == Time.frameCount - 1 ? frameFlags : CollisionFlags.None;
			lastMoved = frame == Time.frameCount - 1 ? frameMoved : Vector3.zero;
			frame = Time.frameCount;
			frameFlags = CollisionFlags.None;
			frameMoved = Vector3.zero;
		}
	}
}
