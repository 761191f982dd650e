// Stand-in for the Unity engine (UnityEngine): application, saved preferences, resources, input,
// screen, camera and immediate-mode GUI, as far as the game's scripts and the example call them.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath;

		/// <summary>
		/// Clears the scene and hands the name to the host's scene loader.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.objects.Clear();
			Engine.coroutines.Clear();
			Engine.loadScene(name);
		}

		// Only one scene is loaded at a time, so there is nothing else to unload.
		public static void UnloadLevel(string name)
		{
		}
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, a "key=value" line each, so they outlast a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int value;
			Read().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pref in prefs)
				lines.Add(pref.Key + "=" + pref.Value);
			File.WriteAllLines(Application.persistentDataPath + "/PlayerPrefs.txt", lines);
		}

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			string path = Application.persistentDataPath + "/PlayerPrefs.txt";
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
					prefs[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
			}
			return prefs;
		}
	}

	public static class Resources
	{
		// The art is missing: a blank material named after the path.
		public static Object Load(string path)
		{
			Material material = new Material();
			material.name = path;
			return material;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public enum KeyCode
	{
		I,
		M,
		O
	}

	/// <summary>
	/// What the host sets for the next frame; the down and up flags last that one frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttons = new HashSet<string>();
		static HashSet<string> buttonsDown = new HashSet<string>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool[] mouseDown = new bool[3];
		static bool[] mouseUp = new bool[3];

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetButton(string buttonName, bool down)
		{
			if (down && buttons.Add(buttonName))
				buttonsDown.Add(buttonName);
			if (!down)
				buttons.Remove(buttonName);
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (down)
				mouseDown[button] = true;
			else
				mouseUp[button] = true;
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			keysDown.Clear();
			mouseDown = new bool[3];
			mouseUp = new bool[3];
		}
	}

	public enum ScreenOrientation
	{
		LandscapeLeft
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static ScreenOrientation orientation;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The camera of the object tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
				return obj == null ? null : obj.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// A ray from the camera through the pixel (0,0 at the bottom left), in perspective.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
			Vector3 direction = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public static class GUI
	{
		/// <summary>
		/// True when mouse button 0 went down this frame inside the rect; GUI y counts from the top.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			float x = Input.mousePosition.x;
			float y = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonDown(0) && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
	}
}
