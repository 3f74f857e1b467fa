// Stand-in for the Unity engine (no Unity here). Engine is the host's side: it holds the one
// scene, runs its frames and takes the mouse; it is not a Unity API. Time, Input, Application,
// Debug and Camera are the engine statics the scripts read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static int frameCount;
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static bool mouseDownPending;
		static GameObject mousePressed;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float rate;
		}

		/// <summary>
		/// The code given to Application.Quit, or null while the game runs.
		/// </summary>
		public static int? ExitCode { get; internal set; }

		public static void Reset()
		{
			foreach (var o in objects.Cast<Object>().Concat(components))
				o.destroyed = true;
			objects.Clear();
			components.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			touching.Clear();
			frameCount = 0;
			Time.time = 0;
			Input.mousePosition = Vector3.zero;
			Input.mouseDown = false;
			mouseDownPending = false;
			mousePressed = null;
			ExitCode = null;
		}

		public static void MoveMouse(Vector3 worldPoint) => Input.mousePosition = worldPoint;

		/// <summary>
		/// A click at a world point: the button goes down in one frame and up in the next.
		/// </summary>
		public static void Click(Vector3 worldPoint)
		{
			MoveMouse(worldPoint);
			mouseDownPending = true;
			Step();
			Step();
		}

		/// <summary>
		/// Frames until that much game time has passed or the game has quit.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < frames && ExitCode == null; i++)
				Step();
		}

		public static void Step()
		{
			frameCount++;
			Time.time = frameCount * FrameTime;
			var behaviours = components.OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours)
			{
				if (!b.started && b.awakened && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					b.SendMessage("Start");
				}
			}
			DoPhysics();
			DoMouse();
			foreach (var b in behaviours)
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					b.SendMessage("Update");
			foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
			{
				// An invoke cancelled by one that ran before it this frame does not run.
				if (!invokes.Contains(inv))
					continue;
				if (inv.rate > 0)
					inv.at += inv.rate;
				else
					invokes.Remove(inv);
				if (!inv.owner.destroyed)
					inv.owner.SendMessage(inv.method);
			}
			RunCoroutines(false);
			RunCoroutines(true);
			foreach (var o in toDestroy.ToList())
				DestroyNow(o);
			toDestroy.Clear();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				if (!co.done && co.Ready(endOfFrame))
					co.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void DoPhysics()
		{
			foreach (var body in components.OfType<Rigidbody2D>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy).ToList())
			{
				body.velocity += Physics2D.gravity * body.gravityScale * FrameTime;
				body.transform.position += (Vector3)(body.velocity * FrameTime);
			}
			var colliders = components.OfType<Collider2D>().Where(c => c.IsLive).ToList();
			var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null))
						continue;
					// Colliders on one body never touch each other.
					if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]) || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						SendToObject(a.gameObject, "OnTriggerEnter2D", b);
						SendToObject(b.gameObject, "OnTriggerEnter2D", a);
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void DoMouse()
		{
			Input.mouseDown = false;
			if (mousePressed != null)
			{
				SendToObject(mousePressed, "OnMouseUp");
				SendToObject(mousePressed, "OnMouseUpAsButton");
				mousePressed = null;
			}
			if (mouseDownPending)
			{
				mouseDownPending = false;
				Input.mouseDown = true;
				mousePressed = Physics2D.ColliderAt(Input.mousePosition)?.gameObject;
				if (mousePressed != null)
					SendToObject(mousePressed, "OnMouseDown");
			}
		}

		static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach (var b in go.GetComponents<MonoBehaviour>())
				if (!b.destroyed)
					b.SendMessage(message, args);
		}

		internal static void Register(GameObject go) => objects.Add(go);

		internal static void Register(Component c) => components.Add(c);

		/// <summary>
		/// Wakes every component not yet awake in the active part of the hierarchy.
		/// </summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (var c in go.components.ToList())
				Awake(c);
			foreach (var child in go.transform.children.ToList())
				Activate(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awakened && !b.destroyed)
			{
				b.awakened = true;
				b.SendMessage("Awake");
			}
			else if (c is ParticleSystem ps && !ps.awakened)
				ps.Awake();
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList())
					DestroyComponent(c);
				go.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Transform t)
				DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awakened)
				b.SendMessage("OnDestroy");
			c.destroyed = true;
			components.Remove(c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static object Call(Func<object> call)
		{
			try
			{
				return call();
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				// Like the engine, an exception in a script is logged and the frame goes on.
				Console.Error.WriteLine(e);
				return null;
			}
		}

		internal static void Call(Action call) => Call(() => { call(); return null; });

		/// <summary>
		/// The renderer's stand-in: the active scene as text, one active object a line, indented
		/// under its parent, with its position; marked where its renderer or animator is off, its
		/// alpha is below 1 or its scale is 0.
		/// </summary>
		public static string Describe()
		{
			var sb = new StringBuilder();
			foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
				Describe(go, 0, sb);
			return sb.ToString();
		}

		static void Describe(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy || go.hideFlags != HideFlags.None)
				return;
			var p = go.transform.position;
			sb.Append(' ', depth * 2).Append(go.name).Append(" (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(')');
			var r = go.GetComponent<Renderer>();
			if (r != null && !r.enabled)
				sb.Append(" [off]");
			if (go.GetComponent<Animator>() is Animator a && !a.enabled)
				sb.Append(" [animator off]");
			if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.color.a < 1)
				sb.Append(" [alpha ").Append(F(sr.color.a)).Append(']');
			var s = go.transform.lossyScale;
			if (s.x == 0 || s.y == 0)
				sb.Append(" [scale 0]");
			if (go.GetComponent<TextMesh>() is TextMesh tm)
				sb.Append(" \"").Append(tm.text).Append('"');
			sb.Append('\n');
			foreach (var child in go.transform.children.ToList())
				Describe(child.gameObject, depth + 1, sb);
		}

		static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => Engine.FrameTime;
	}

	public static class Input
	{
		internal static bool mouseDown;

		/// <summary>
		/// The mouse's world point: the camera maps screen to world 1:1.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class Application
	{
		/// <summary>
		/// Scripts run as in the editor's play mode.
		/// </summary>
		public static bool isEditor => true;

		/// <summary>
		/// The host reads the code as the game's exit code.
		/// </summary>
		public static void Quit(int exitCode = 0) => Engine.ExitCode = exitCode;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && !c.destroyed);

		public Vector3 ScreenToWorldPoint(Vector3 position) => position;

		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
	}
}
