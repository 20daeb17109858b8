// Stand-in for the Unity engine: the members the scripts call, and Host, the frame loop Unity runs itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Calls OnDestroy at once, on the object's behaviours and its children's.
		public static void Destroy(GameObject obj)
		{
			Host.objects.Remove(obj);
			foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>()) b.Send("OnDestroy");
			foreach (Transform child in obj.transform.children) Destroy(child.gameObject);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal List<Component> components = new();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		// Runs the new behaviour's Awake at once, as Unity does on an active object.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Send("Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new();
		public Vector3 localPosition;

		public void SetParent(Transform parent) => parent.children.Add(this);

		// Follows a path such as "A/B/C" by name; null when a step is missing.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string name in path.Split('/')) t = t?.children.Find(c => c.gameObject.name == name);
			return t;
		}
	}

	public class MonoBehaviour : Component
	{
		// Awake, Update and OnDestroy are reached by name, as Unity does.
		internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public static class Host
	{
		public static readonly List<GameObject> objects = new();

		// One frame: Update on the behaviours of each active object not destroyed by then.
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (GameObject g in objects.ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
					if (g.activeSelf && objects.Contains(g)) b.Send("Update");
		}
	}

	public class SkinnedMeshRenderer : Component
	{
		readonly Dictionary<int, float> weights = new();
		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
		public float GetBlendShapeWeight(int index) => weights.GetValueOrDefault(index);
	}

	public class MeshRenderer : Component
	{
		public Material material = new();
	}

	public class Material
	{
		public readonly Dictionary<string, float> floats = new();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class Shader
	{
		public string name;
		public static Shader Find(string name) => new() { name = name };
	}

	public class AudioSource : Component
	{
		public int playCount;
		public void Play() => playCount++;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Application
	{
		public static event Action quitting;
		// Tells the quitting listeners; the process goes on.
		public static void Quit() => quitting?.Invoke();
	}

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene last asked for; nothing is loaded.
		public static string loadedScene;
		public static void LoadScene(string sceneName) => loadedScene = sceneName;
	}
}
