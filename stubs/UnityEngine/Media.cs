// Stand-in for the Unity engine (no Unity here): plain stand-ins for the renderer, audio,
// animation, particles, UI text and UnityEvent. Nothing is drawn or heard; Engine.Describe shows
// the scene and AudioSource.Play writes the sound's name to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material mat;

		public Material material
		{
			get => mat ?? (mat = new Material((Shader)null));
			set => mat = value;
		}

		/// <summary>
		/// A unit box with the object's scale; a text's box grows with its text, half a unit a
		/// character wide and a unit a line high.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y), 0);
				if (GetComponent<TextMesh>() is TextMesh mesh)
				{
					string[] lines = mesh.text.Split('\n');
					size.x *= 0.5f * lines.Max(l => l.Length);
					size.y *= lines.Length;
				}
				return new Bounds(transform.position, size);
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX;
	}

	public class MeshRenderer : Renderer { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
	}

	public class Font : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// The project ships no shaders, so none is found.
		/// </summary>
		public static Shader Find(string name) => null;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader) { }

		public void SetFloat(string property, float value) => floats[property] = value;
		public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
	}

	public static class Resources
	{
		/// <summary>
		/// The project ships no Resources folder, so nothing is found.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) => null;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// The last state played; nothing is animated.
		/// </summary>
		public string state;

		public void Play(string stateName, int layer = -1) => state = stateName;
	}

	public class ParticleSystem : Component
	{
		// A copy plays anew from its own Awake.
		[NonSerialized] internal bool awakened;
		[NonSerialized] float startTime;
		float startSize = 1;
		float duration = 1;

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }

			public float startSize { get => system.startSize; set => system.startSize = value; }
			public float duration { get => system.duration; set => system.duration = value; }
		}

		public MainModule main => new MainModule(this);

		/// <summary>
		/// Plays from its Awake for its duration.
		/// </summary>
		internal void Awake()
		{
			awakened = true;
			startTime = Time.time;
		}

		public bool isPlaying => awakened && Time.time < startTime + duration;
		public bool isStopped => awakened && !isPlaying;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		[NonSerialized] float playedAt = float.NegativeInfinity;

		public void Play()
		{
			playedAt = Time.time;
			Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
		}

		public bool isPlaying => clip != null && Time.time < playedAt + clip.length;
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public int fontSize = 14;

		public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = fontSize };
	}

	public class TextGenerator
	{
		public int fontSizeUsedForBestFit;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (var l in listeners.ToArray())
				l();
		}
	}
}
