// Stand-in for the Unity engine: the members the scripts call, and Engine.Step, the frame that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static Action pendingLoad;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var behaviour in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.isActiveAndEnabled))
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					// Start is sent here just before the first Update; no Awake is ever sent,
					// unlike Unity, which calls Awake when an object is created or loaded.
					behaviour.Send("Start");
				}
				if (behaviour.isActiveAndEnabled)
					behaviour.Send("Update");
			}
			// Any two active colliders closer than their radii added get trigger messages here,
			// with no Rigidbody or trigger flag needed as Unity needs; OnTriggerExit is never
			// sent, unlike Unity.
			var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
						continue;
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					now.Add((a, b));
					a.gameObject.SendToBehaviours(message, b);
					b.gameObject.SendToBehaviours(message, a);
				}
			}
			touching = now;
			foreach (var call in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList())
			{
				invokes.Remove(call);
				if (!call.behaviour.gameObject.destroyed)
					call.behaviour.Send(call.method);
			}
			// Each coroutine advances once a step whatever it yields, unlike Unity, which honours
			// yield instructions such as WaitForSeconds.
			foreach (var coroutine in coroutines.ToList())
			{
				if (!coroutine.behaviour.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			}
			var load = pendingLoad;
			pendingLoad = null;
			load?.Invoke();
		}
	}

	public class Object
	{
		public string name;

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Destroy takes effect at once here and sends no OnDisable or OnDestroy, whereas Unity
		/// destroys at the end of the frame.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			obj.transform.parent?.children.Remove(obj.transform);
			Remove(obj);
		}

		static void Remove(GameObject obj)
		{
			obj.destroyed = true;
			Engine.objects.Remove(obj);
			foreach (var child in obj.transform.children)
				Remove(child.gameObject);
		}

		/// <summary>
		/// Only the object's own components are copied, shallowly, without its children and without
		/// Awake or OnEnable, unlike Unity, which copies the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (var component in original.components.Where(c => !(c is Transform)))
				copy.components.Add(component.CopyTo(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool destroyed;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is Behaviour behaviour && activeInHierarchy)
				behaviour.Send("OnEnable");
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				SendOnEnable();
		}

		void SendOnEnable()
		{
			foreach (var behaviour in components.OfType<Behaviour>().Where(b => b.enabled).ToList())
				behaviour.Send("OnEnable");
			foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
				child.gameObject.SendOnEnable();
		}

		internal void SendToBehaviours(string message, object argument)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				if (activeInHierarchy)
					behaviour.Send(message, argument);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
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

		internal Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool started;

		public bool enabled
		{
			get { return on; }
			set
			{
				bool was = isActiveAndEnabled;
				on = value;
				if (!was && isActiveAndEnabled)
					Send("OnEnable");
			}
		}

		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }

		// Messages are found by name, private or public; an exception is written out and the frame goes on.
		internal void Send(string message, params object[] arguments)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(this, arguments);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add((this, routine));
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return this / magnitude; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// As in Unity, equal when closer than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) / distance * maxDistanceDelta;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(axis, v);
			return v + q.w * t + Vector3.Cross(axis, t);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		// Degrees; z is applied first, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Turn(y, new Vector3(0, 1, 0)) * Turn(x, new Vector3(1, 0, 0)) * Turn(z, new Vector3(0, 0, 1));
		}

		static Quaternion Turn(float degrees, Vector3 axis)
		{
			float half = degrees * MathF.PI / 360;
			return new Quaternion(axis.x * MathF.Sin(half), axis.y * MathF.Sin(half), axis.z * MathF.Sin(half), MathF.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float pitch = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float yaw = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(float radians)
		{
			return (radians * 180 / MathF.PI + 360) % 360;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName)
		{
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		// Not Unity's: the host moves an axis, as a device would.
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory for the process, unlike Unity, which saves them to disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object value) && value is int i ? i : 0; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object value) && value is string s ? s : ""; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: would open " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit: would quit");
		}
	}

	public class Sprite : Object
	{
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
	}

	// A sphere of the radius the host sets, around its object's position.
	public class Collider : Component
	{
		public float radius = .5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public class AudioSource : Behaviour
	{
		float level = 1;

		public float volume
		{
			get { return level; }
			set { level = Math.Clamp(value, 0, 1); }
		}
	}

	public class Animator : Behaviour
	{
		// Not Unity's: the state last played.
		public string state;

		public void Play(string stateName)
		{
			state = stateName;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 value) ? value : new Vector2(0, 0); }
	}
}
