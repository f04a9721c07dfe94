/*
 * Holds the shared plumbing a game part runs on: a registry that switches parts, a process-wide
 * coroutine host, a string-keyed event bus, a scene loader and an application-wide value bundle.
 * Switching parts quits the current one first and enters the next only from the quit callback, so
 * a delayed quit delays the entry. The scene loader reattaches the avatar's camera after loading
 * and then broadcasts success. The bundle and the event bus both pass values by string key, so the
 * writer and the reader must agree on each value's type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameProcess;
using GameRole.Model;
using BS.PubStruct.Model.Scence;

namespace GameProcess
{
	public abstract class BaseGamePart
	{
		public abstract string Key { get; }
		public abstract void Enter(object data);
		public abstract void Quit(Action finishCb);
	}

	public class PartsMgr
	{
		private readonly Dictionary<string, BaseGamePart> _parts = new Dictionary<string, BaseGamePart>();
		private BaseGamePart _current;

		public void Register(BaseGamePart part)
		{
			// A second part with the same Key replaces the first.
			_parts[part.Key] = part;
		}

		/// <summary>
		/// An unknown key leaves no current part and enters nothing; until the old part calls its
		/// finish callback, _current still points at it.
		/// </summary>
		public void ChangeGamePart(string key, object data)
		{
			Action enterNext = delegate
			{
				_current = _parts.GetValueOrDefault(key);
				_current?.Enter(data);
			};
			if (_current == null)
			{
				enterNext();
			}
			else
			{
				_current.Quit(enterNext);
			}
		}
	}

	public class GameProcessor : MonoBehaviour
	{
		/// <summary>
		/// Program and ABSceneLoader reach the part registry and StartCoroutine through this one
		/// instance.
		/// </summary>
		public static readonly GameProcessor Instance = new GameProcessor();
		public readonly PartsMgr PartsMgr = new PartsMgr();
		public RoleInfo CurrentRoleInfo;
	}
}

namespace MessageHelper
{
	public static class MessageHelper
	{
		private static readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

		public static void AddListener<T>(string name, Action<T> listener)
		{
			// Listeners for one name form a multicast delegate; Delegate.Combine throws
			// ArgumentException if that name already holds a different Action type.
			_listeners[name] = Delegate.Combine(_listeners.GetValueOrDefault(name), listener);
		}

		public static void RemoveListener<T>(string name, Action<T> listener)
		{
			// Removing the last listener stores null, which Broadcast treats as no listeners.
			_listeners[name] = Delegate.Remove(_listeners.GetValueOrDefault(name), listener);
		}

		/// <summary>
		/// The as-cast gives null when nothing is registered or the listeners take another T, so
		/// the message is dropped without error.
		/// </summary>
		public static void Broadcast<T>(string name, T data)
		{
			(_listeners.GetValueOrDefault(name) as Action<T>)?.Invoke(data);
		}
	}
}

namespace BS.PubStruct.Model.Scence
{
	public class ChangeSceneData
	{
	}
}

namespace SRFramework
{
	public abstract class ABSceneLoader
	{
		public abstract Camera GetMainCamera();

		public void LoadScene(string path)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(path);
			// OnPostSceneLoad ends with yield break and never yields, so camera hookup and
			// broadcast both finish inside this call.
			GameProcessor.Instance.StartCoroutine(OnPostSceneLoad(true));
		}

		protected virtual IEnumerator OnPostSceneLoad(bool isSuccess)
		{
			var myself = GameRoleManager.GetInstance().GetMySelf();
			if (myself != null)
			{
				myself.FollowedCamera = GetMainCamera();
			}
			if (isSuccess)
			{
				MessageHelper.MessageHelper.Broadcast("LearningSpace_SceneManager.SceneLoadSucceed", new ChangeSceneData());
			}
			yield break;
		}
	}
}

namespace Context
{
	public class Bundle
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public void SetValue(string key, object value)
		{
			_values[key] = value;
		}

		public object GetValue(string key)
		{
			return _values.GetValueOrDefault(key);
		}

		/// <summary>
		/// A missing key returns null, which casts to any reference type but throws
		/// NullReferenceException when T is a value type.
		/// </summary>
		public T GetValue<T>(string key)
		{
			return (T)GetValue(key);
		}
	}

	public class ApplicationContext
	{
		public static readonly ApplicationContext Instance = new ApplicationContext();
		private readonly Bundle _bundle = new Bundle();

		public Bundle GetBundle()
		{
			return _bundle;
		}
	}
}
