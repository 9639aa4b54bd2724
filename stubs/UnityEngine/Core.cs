// Stand-in for the Unity engine's object model: objects, components, the frame loop and
// coroutines. Not the engine: it lets the scripts in src/ run, with no rendering and no sound.
// Engine is the host's entry, which Unity does not have: Step runs one frame, Reset clears the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object exists)
		{
			return exists != null && !exists.destroyed;
		}

		public static void Destroy(Object obj)
		{
			// Destroys at once here; Unity's Destroy waits until the end of the current frame.
			DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj)
			{
				return;
			}
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (var component in go.components.ToArray())
				{
					DestroyImmediate(component);
				}
				foreach (var child in go.transform.children.ToArray())
				{
					DestroyImmediate(child.gameObject);
				}
				Engine.objects.Remove(go);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour mono && mono.awoken)
				{
					mono.Call("OnDestroy");
				}
			}
		}

		/// <summary>
		/// Does nothing here; Unity keeps the target alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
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
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal void Call(string method, params object[] args)
		{
			var key = (GetType(), method);
			if (!methods.TryGetValue(key, out var info))
			{
				info = methods[key] = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (info != null)
			{
				info.Invoke(this, info.GetParameters().Length == 0 ? null : args);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.coroutines.Remove(routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only Awake is run here; Unity also calls OnEnable and OnDisable when activation changes.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			Awake();
		}

		// Awake runs once for each component of an object that is active in the hierarchy.
		void Awake()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (var mono in components.ToArray())
			{
				if (mono is MonoBehaviour behaviour && !behaviour.awoken)
				{
					behaviour.awoken = true;
					behaviour.Call("Awake");
				}
			}
			foreach (var child in transform.children.ToArray())
			{
				child.gameObject.Awake();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Awake();
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default;
		}

		public void SendMessage(string methodName, object value)
		{
			// A method that no component has is skipped silently here; Unity's SendMessage logs an
			// error by default.
			foreach (var component in components.ToArray())
			{
				(component as MonoBehaviour)?.Call(methodName, value);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			// Adds only the parent's position; Unity also applies the parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// As in Unity, a new parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		float wakeTime;
		bool realtime;

		internal bool Ready { get { return (realtime ? Time.realtimeSinceStartup : Time.time) >= wakeTime; } }

		internal void Resume()
		{
			if (!routine.MoveNext())
			{
				Engine.coroutines.Remove(this);
				return;
			}
			realtime = routine.Current is WaitForSecondsRealtime;
			wakeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds
				: routine.Current is WaitForSecondsRealtime real ? Time.realtimeSinceStartup + real.seconds : Time.time;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		internal static float realtimeSinceStartup;
		public static float timeScale = 1;
	}

	/// <summary>
	/// The host's side of the engine: one call of Step is one frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Action> nextStep = new List<Action>();

		/// <summary>
		/// Runs once on the next Step, as an SDK's callback would.
		/// </summary>
		internal static void Later(Action action)
		{
			nextStep.Add(action);
		}

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			var due = nextStep;
			nextStep = new List<Action>();
			due.ForEach(action => action());
			foreach (var mono in Behaviours())
			{
				if (!mono.started)
				{
					mono.started = true;
					mono.Call("Start");
				}
			}
			foreach (var mono in Behaviours())
			{
				mono.Call("Update");
			}
			foreach (var coroutine in coroutines.ToArray())
			{
				// Coroutines go on here while their object is inactive; Unity stops them when the
				// object is deactivated.
				if (coroutines.Contains(coroutine) && coroutine.owner && coroutine.Ready)
				{
					coroutine.Resume();
				}
			}
			foreach (var mono in Behaviours())
			{
				mono.Call("LateUpdate");
			}
			// Physics runs once per frame here, after LateUpdate and with the frame's delta; Unity
			// steps it at a fixed rate before Update.
			Physics2D.Simulate(Time.deltaTime);
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray())
			{
				go.destroyed = true;
				go.components.ForEach(component => component.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			nextStep.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Physics2D.gravity = new Vector2(0, -9.81f);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.values.Clear();
			if (System.IO.Directory.Exists(Application.persistentDataPath))
			{
				System.IO.Directory.Delete(Application.persistentDataPath, true);
			}
			GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
		}

		internal static IEnumerable<Component> Components()
		{
			foreach (var go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (var component in go.components.ToArray())
					{
						if (!component.destroyed)
						{
							yield return component;
						}
					}
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var component in Components())
			{
				if (component is MonoBehaviour mono && mono.enabled && mono.awoken)
				{
					yield return mono;
				}
			}
		}
	}
}
