// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Advertisements): the
// user-interface and effect components that the game's scripts hold. Nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class ParticleSystemRenderer : Component
	{
		public Material material;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
	}
}

// Nothing in the game calls the ads; the namespace is only named by a using.
namespace UnityEngine.Advertisements
{
	internal class Advertisement
	{
	}
}
