// Stand-in for Unity's engine core (UnityEngine): scene objects and components, frames, coroutines,
// invokes, scene loads, values, and plain stand-ins for the devices and the renderer, with only
// what the game's scripts and the example call. Engine is the stand-in's own driver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene: its objects, frames, coroutines, invokes, delayed destroys and scene loads.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static Action<string> BuildScene;
		internal static readonly List<Routine> Routines = new List<Routine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		static readonly List<(Object target, float time)> Destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
		static string _pendingScene;
		static bool _inFrame;
		internal static int FrameCount;

		public static void Reset()
		{
			foreach (GameObject gameObject in Objects.ToList())
			{
				Kill(gameObject);
			}

			Routines.Clear();
			Invokes.Clear();
			Destroys.Clear();
			_pendingScene = null;
			Time.time = 0;
		}

		public static void LoadScene(string sceneName)
		{
			if (_inFrame)
			{
				_pendingScene = sceneName;
				return;
			}

			foreach (GameObject gameObject in Objects.Where(o => o.transform.parent == null && !o.Kept).ToList())
			{
				Kill(gameObject);
			}

			BuildScene?.Invoke(sceneName);
		}

		public static void Frame(float deltaTime)
		{
			_inFrame = true;
			FrameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GUI.Draws = 0;
			// Due times are met within a small margin for the float sum of the frames.
			float due = Time.time + 1e-4f;
			List<MonoBehaviour> behaviours = Objects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();

			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Started && !b.Destroyed))
			{
				behaviour.Started = true;
				Call(behaviour, "Start");
			}

			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Destroyed))
			{
				Call(behaviour, "Update");
			}

			foreach (Invocation invocation in Invokes.ToList().Where(i => i.Time <= due && Invokes.Contains(i) && !i.Owner.Destroyed))
			{
				invocation.Time = invocation.Rate > 0 ? invocation.Time + invocation.Rate : float.PositiveInfinity;
				Call(invocation.Owner, invocation.Method);
			}

			Invokes.RemoveAll(i => float.IsPositiveInfinity(i.Time) || i.Owner.Destroyed);

			foreach (Routine routine in Routines.ToList().Where(r => r.Frame != FrameCount && r.Wake <= due))
			{
				Step(routine);
			}

			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Destroyed))
			{
				// OnGUI runs once a frame here; Unity calls it at least twice a frame, for layout
				// and repaint events.
				Call(behaviour, "OnGUI");
			}

			foreach (var destroy in Destroys.Where(d => d.time <= due).ToList())
			{
				Destroys.Remove(destroy);
				Kill(destroy.target);
			}

			_inFrame = false;

			if (_pendingScene != null)
			{
				string sceneName = _pendingScene;
				_pendingScene = null;
				LoadScene(sceneName);
			}
		}

		internal static void Call(object target, string method)
		{
			Type type = target.GetType();

			if (!Methods.TryGetValue((type, method), out MethodInfo info))
			{
				info = Methods[(type, method)] = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}

			try
			{
				info?.Invoke(target, null);
			}
			catch (TargetInvocationException exception)
			{
				Report(exception.InnerException);
			}
		}

		public static void Report(Exception exception)
		{
			Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
		}

		internal static void Step(Routine routine)
		{
			routine.Frame = FrameCount;

			try
			{
				if (routine.Owner.Destroyed || !routine.Body.MoveNext())
				{
					Routines.Remove(routine);
					return;
				}
			}
			catch (Exception exception)
			{
				Routines.Remove(routine);
				Report(exception);
				return;
			}

			// Only WaitForSeconds delays a routine; any other yielded value, a yielded IEnumerator
			// included, waits a single frame, where Unity would wait for the nested coroutine to
			// finish.
			routine.Wake = routine.Body.Current is WaitForSeconds wait ? Time.time + wait.Seconds : 0;
		}

		internal static void Destroy(Object target, float delay)
		{
			if (delay > 0)
			{
				Destroys.Add((target, Time.time + delay));
			}
			else
			{
				Kill(target);
			}
		}

		static void Kill(Object target)
		{
			target?.Destroyed = true;

			if (target is Component component)
			{
				component.gameObject.Components.Remove(component);
				Call(component, "OnDestroy");
				return;
			}

			if (target is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.Children.ToList())
				{
					Kill(child.gameObject);
				}

				gameObject.transform.SetParent(null);
				Objects.Remove(gameObject);
				gameObject.Components.ForEach(c =>
				{
					c.Destroyed = true;
					Call(c, "OnDestroy");
				});
			}
		}

		/// <summary>
		/// Takes a GameObject out of the scene so it only serves as a prefab for Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject gameObject)
		{
			Objects.Remove(gameObject);
			return gameObject;
		}
	}

	internal class Routine
	{
		public MonoBehaviour Owner;
		public string Name;
		public IEnumerator Body;
		public float Wake;
		public int Frame;
	}

	internal class Invocation
	{
		public MonoBehaviour Owner;
		public string Method;
		public float Time;
		public float Rate;
	}

	public class Object
	{
		string _name = "";

		public string name
		{
			get => this is Component component ? component.gameObject.name : _name;
			// Setting a component's name only changes a field its getter never reads; Unity
			// renames the GameObject.
			set => _name = value;
		}

		/// <summary>
		/// A plain flag: this Object does not override ==, so a destroyed object still differs from
		/// null, unlike Unity.
		/// </summary>
		internal bool Destroyed;

		public static void Destroy(Object obj, float t = 0)
		{
			// A zero delay destroys at once here; Unity defers destruction to the end of the
			// current frame.
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Walks up to the root and keeps it; Unity keeps only root objects and warns when
			// given anything else.
			Transform root = ((target as GameObject) ?? ((Component)target).gameObject).transform;

			while (root.parent != null)
			{
				root = root.parent;
			}

			root.gameObject.Kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Copies a GameObject only, one level deep: no children, no Awake on the clones,
			// reference fields shared with the original, and a component passed in fails the cast;
			// Unity copies the whole hierarchy, calls Awake and accepts components.
			return ((GameObject)(Object)original).Copy() as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			Transform transform = ((GameObject)(Object)copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Objects.SelectMany(o => o.Components.Cast<Object>().Prepend(o)).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "";
		internal bool Kept;
		internal readonly List<Component> Components = new List<Component>();

		public GameObject(string name = "")
		{
			this.name = name;
			// Every object gets a RectTransform here; Unity gives a new GameObject a plain
			// Transform.
			transform = Attach(new RectTransform());
			Engine.Objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject => this;

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.Objects.FirstOrDefault(o => o.tag == tag);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return typeof(Transform).IsAssignableFrom(typeof(T)) ? transform as T : Attach(new T());
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return Components.OfType<T>().ToArray();
		}

		T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			Components.Add(component);

			// Like Unity's serializer, leaves no public event, array, list or string field null.
			foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.GetValue(component) == null))
			{
				Type type = field.FieldType;

				if (type == typeof(string))
				{
					field.SetValue(component, "");
				}
				else if (type.IsArray)
				{
					field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type == typeof(UnityEvent) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(component, Activator.CreateInstance(type));
				}
			}

			Engine.Call(component, "Awake");
			return component;
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name + "(Clone)") { tag = tag };
			copy.Components.Clear();

			foreach (Component component in Components)
			{
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.Components.Add(clone);

				if (clone is Transform transform)
				{
					copy.transform = transform;
					transform.parent = null;
					transform.Children = new List<Transform>();
				}
			}

			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool Started;

		public void StartCoroutine(IEnumerator routine)
		{
			Start(null, routine);
		}

		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Start(methodName, (IEnumerator)method.Invoke(this, null));
		}

		void Start(string name, IEnumerator body)
		{
			Routine routine = new Routine { Owner = this, Name = name, Body = body };
			Engine.Routines.Add(routine);
			Engine.Step(routine);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.Routines.RemoveAll(r => r.Owner == this && r.Name == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invokes.Add(new Invocation { Owner = this, Method = methodName, Time = Time.time + time, Rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Transform : Component
	{
		internal List<Transform> Children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get; internal set; }

		public int childCount => Children.Count;

		public Vector3 position
		{
			// Parent rotation and scale are ignored; Unity applies them.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Quaternion rotation
		{
			get => Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z);
			set => localEulerAngles = value.eulerAngles;
		}

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parent?.Children.Remove(this);
			parent = newParent;
			newParent?.Children.Add(this);

			if (worldPositionStays)
			{
				position = world;
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			// Same as localPosition here, with anchors and pivot ignored; Unity measures it from
			// the anchors.
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity => default;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
		{
		}

		public override string ToString() => $"(x:{x:0.##}, y:{y:0.##}, width:{width:0.##}, height:{height:0.##})";
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random Generator = new System.Random();

		public static int Range(int min, int max) => Generator.Next(min, max);

		public static float Range(float min, float max) => min + (float)Generator.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		WindowsEditor,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class TextAreaAttribute : Attribute
	{
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		/// <summary>
		/// material and sharedMaterial are one object here; Unity's material gives the renderer its
		/// own copy on first use.
		/// </summary>
		public Material sharedMaterial
		{
			get => material;
			set => material = value;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public enum TextAnchor
	{
		MiddleCenter
	}

	public class TextMesh : Component
	{
		public string text;
		public Font font;
		public TextAnchor anchor;
		public int fontSize;
		public Color color;

		// Like Unity's, a TextMesh comes with the renderer that draws it.
		void Awake()
		{
			gameObject.AddComponent<Renderer>();
		}
	}

	public class Animator : Component
	{
		public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => Parameters[name] = value;

		public void SetInteger(string name, int value) => Parameters[name] = value;

		/// <summary>
		/// Triggers are counted here; in Unity a trigger is a flag that stays set until a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) => Parameters[name] = (Parameters.GetValueOrDefault(name) as int? ?? 0) + 1;
	}

	public class AudioClip : Object
	{
		public int samples;
		public int frequency;

		public float length => samples / (float)frequency;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			Console.WriteLine($"Playing {clip?.name} on {gameObject.name}");
		}
	}

	public static class Microphone
	{
		static int _recordings;

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			// The clip has a length but no sample data, and End does nothing.
			return new AudioClip { name = $"recording {++_recordings}", samples = lengthSec * frequency, frequency = frequency };
		}

		public static void End(string deviceName)
		{
		}
	}

	public static class GUI
	{
		public static int Draws;

		public static void DrawTexture(Rect position, Texture image)
		{
			Draws++;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			// Names the texture after its size; Unity leaves a new texture unnamed.
			name = $"snapshot {width}x{height}";
		}

		public void SetPixels(Color[] colors) => _pixels = colors;

		public void Apply()
		{
		}

		/// <summary>
		/// A real RGBA PNG of the pixels, rows from the top, the first pixel at the bottom left.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();

			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				for (int y = height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);

					for (int x = 0; x < width; x++)
					{
						Color c = _pixels[y * width + x];
						zlib.Write(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Math.Clamp(v * 255, 0, 255)).ToArray());
					}
				}
			}

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typed = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;

			foreach (byte b in typed)
			{
				crc ^= b;

				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}

			png.Write(BigEndian(data.Length));
			png.Write(typed);
			png.Write(BigEndian((int)~crc));
		}
	}

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}

	/// <summary>
	/// A camera feed whose pixels come from its device and change with time; Stop freezes it.
	/// </summary>
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices =
		{
			new WebCamDevice { name = "Back Camera" },
			new WebCamDevice { name = "Front Camera", isFrontFacing = true }
		};

		public string deviceName = devices[0].name;
		float _shownTime;
		bool _playing;

		public WebCamTexture() : this(64, 48)
		{
		}

		public WebCamTexture(int requestedWidth, int requestedHeight)
		{
			width = requestedWidth;
			height = requestedHeight;
		}

		public void Play() => _playing = true;

		public void Stop()
		{
			_shownTime = Time.time;
			_playing = false;
		}

		public Color[] GetPixels()
		{
			float time = _playing ? Time.time : _shownTime;
			float device = Array.FindIndex(devices, d => d.name == deviceName);
			// Pixels are a made-up gradient from position, device index and time, not camera
			// images.
			return Enumerable.Range(0, width * height)
				.Select(i => new Color((i % width) / (float)width, device, time % 1))
				.ToArray();
		}

		public override string ToString() => $"{deviceName} {(_playing ? "live" : "stopped")}";
	}
}
