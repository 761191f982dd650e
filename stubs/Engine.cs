// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and the frame loop
// that the host calls. Not Unity itself: only what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// The original stands for a prefab asset: the clone is active, gets a copy of every
		/// component and wakes at once.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				Component copy = (Component)component.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			Engine.Awake();
			return clone;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Awake();
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T)
					return component as T;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Awake();
			return component;
		}

		/// <summary>
		/// Calls the method on every component that has it, with the value when it takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
				Engine.Call(component, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject obj in Engine.objects)
			{
				if (obj.name == name && obj.activeInHierarchy)
					return obj;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject obj in Engine.objects)
			{
				if (obj.tag == tag && obj.activeInHierarchy)
					found.Add(obj);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			// Runs to its first yield at once; the frame loop resumes it once a frame.
			if (routine.MoveNext())
				Engine.coroutines.Add(routine);
		}
	}

	/// <summary>
	/// Position and rotation follow the parent; the parent's scale is left out.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get; private set; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
		}

		/// <summary>
		/// Keeps the local position and rotation, which the host sets afterwards.
		/// </summary>
		public void SetParent(Transform parent)
		{
			this.parent = parent;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static int frameCount;
	}

	/// <summary>
	/// The host's side of the engine: the objects of the scene, the scene loader and the frame.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> loadScene;
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();

		/// <summary>
		/// Start of behaviours not yet started, Update, coroutines resumed, then OnGUI. An
		/// exception from a script is printed and the frame goes on.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour.started && behaviour.enabled)
				{
					behaviour.started = true;
					Run(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
				Run(behaviour, "Update");
			foreach (IEnumerator routine in coroutines.ToArray())
			{
				try
				{
					if (!routine.MoveNext())
						coroutines.Remove(routine);
				}
				catch (Exception e)
				{
					coroutines.Remove(routine);
					Console.WriteLine(e);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
				Run(behaviour, "OnGUI");
			Input.EndFrame();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				Run(behaviour, "OnApplicationQuit");
		}

		internal static void Awake()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Run(behaviour, "Awake");
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray())
			{
				foreach (Component component in obj.components)
				{
					if (component is MonoBehaviour && obj.activeInHierarchy)
						behaviours.Add((MonoBehaviour)component);
				}
			}
			return behaviours;
		}

		static void Run(MonoBehaviour behaviour, string methodName)
		{
			// What an earlier script of the frame disabled, hid or unloaded is skipped.
			if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy || !objects.Contains(behaviour.gameObject))
				return;
			try
			{
				Call(behaviour, methodName, null);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		internal static void Call(Component component, string methodName, object value)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new object[] { value }, null);
		}
	}
}
