// Stand-in for the Unity engine's player loop: frames, physics steps, Invoke, coroutines, message
// dispatch by name and level loading. The host and the tests drive it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The frame driver that the host and the tests call in Unity's place.</summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLevel;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys what is not kept by DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray())
				UnityEngine.Object.Destroy(go);
			scenes[name]();
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		/// <summary>Forgets every object, timer and setting, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) UnityEngine.Object.Destroy(go);
			invokes.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.time = 0;
			Input.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Resources.assets.Clear();
			PlayerPrefs.Load();
		}

		/// <summary>One frame of dt seconds: Start, Update, one physics step, invokes, coroutines.</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			List<MonoBehaviour> running = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in running)
				if (b.Running && b.awake && !b.started) { b.started = true; Messages.Call(b, "Start"); }
			foreach (MonoBehaviour b in running)
				if (b.Running && b.started) Messages.Call(b, "Update");
			foreach (MonoBehaviour b in running)
				if (b.Running && b.started) Messages.Call(b, "FixedUpdate");
			Physics.Step();
			foreach (Invocation i in invokes.ToArray())
				if (invokes.Contains(i) && Time.time >= i.due)
				{
					if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
					Messages.Call(i.target, i.method);
				}
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready()) c.Step();
			Input.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs frames of dt seconds until the given seconds of game time have passed.</summary>
		public static void Run(float seconds, float dt)
		{
			for (float t = 0; t < seconds - dt / 2 && !QuitRequested; t += dt) Frame(dt);
		}
	}

	/// <summary>Calls script methods by name, as Unity's messages do.</summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Send(GameObject target, string name, object value, bool hasValue)
		{
			foreach (Component c in target.components.ToArray())
				if (c is MonoBehaviour b) Call(b, name, value, hasValue);
		}

		internal static void Call(MonoBehaviour target, string name, object value = null, bool hasValue = false)
		{
			MethodInfo[] methods = target.GetType().GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
			MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods.FirstOrDefault();
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { value };
			try
			{
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of enumerators, resumed by the frames.</summary>
	public class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (owner.destroyed) { Finish(); return false; }
			if (waitingFor is WWW www) { www.Wait(); return true; }
			if (waitingFor is Coroutine c) return c.done;
			return Time.time >= resumeAt;
		}

		void Finish()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		internal void Step()
		{
			waitingFor = null;
			while (stack.Count > 0)
			{
				bool moved;
				try { moved = stack.Peek().MoveNext(); }
				catch (Exception e)
				{
					Debug.Log("Exception in coroutine of " + owner.GetType().Name + ": " + e);
					Finish();
					return;
				}
				if (!moved) { stack.Pop(); continue; }
				object current = stack.Peek().Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = current;
				resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
				if (current == null) resumeAt = Time.time + 1e-6f;
				return;
			}
			Finish();
		}
	}
}
