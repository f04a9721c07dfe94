// Stands in for the Unity engine that hosts the part: only the members the code calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public Vector3(float x, float y, float z) { }
	}

	public class Camera
	{
		public static Camera main;
	}

	public class GameObject
	{
		private static readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
		private readonly List<object> _components = new List<object>();

		public GameObject(string name, params Type[] components)
		{
			foreach (var type in components) _components.Add(Activator.CreateInstance(type));
			_objects[name] = this;
		}

		public static GameObject Find(string name) => _objects.GetValueOrDefault(name);
		public T GetComponent<T>() where T : class => _components.Find(c => c is T) as T;
	}

	public class MonoBehaviour
	{
		// No frames: runs to the end at once, each yielded IEnumerator in its place.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator inner) StartCoroutine(inner);
			}
		}
	}

	public class WaitUntil : IEnumerator
	{
		private readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public object Current => null;
		public bool MoveNext() => !_predicate();
		public void Reset() { }
	}

	public class WaitForEndOfFrame { }

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string path) { }
	}
}
