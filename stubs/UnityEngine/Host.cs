// Stand-in for the game engine (UnityEngine): its player loop. Scenes that the start registers, the
// 0.02 s frame, messages found by reflection in creation order, coroutines and invokes on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Host
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double at; public int frame; public bool done; }
		internal class Call { public MonoBehaviour owner; public string name; public double at; public float rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Call> calls = new List<Call>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pending;
		internal static bool quit;
		internal static double now;
		static int frame;
		static bool building;

		// A fresh run: nothing kept from before, then the scene.
		internal static void Start(string scene)
		{
			foreach (var g in objects) Kill(g);
			objects.Clear(); doomed.Clear(); routines.Clear(); calls.Clear();
			pending = null; quit = false; now = 0; frame = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			Load(scene);
		}

		internal static void Frame()
		{
			// Each frame advances time by exactly one 0.02 s step and runs FixedUpdate at most
			// once, whereas Unity runs FixedUpdate zero or more times per frame, depending on the
			// time that has really elapsed.
			frame++;
			now += Time.deltaTime;
			Begin();
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Begin();
			Broadcast("Update");
			foreach (var r in routines.ToList())
				if (!Active(r.owner)) r.done = true;
				else if (!r.done && r.frame < frame && now >= r.at - 1e-6) Step(r);
			routines.RemoveAll(r => r.done);
			foreach (var c in calls.ToList())
				if (c.owner.destroyed) calls.Remove(c);
				else if (now >= c.at - 1e-6)
				{
					c.at += c.rate;
					Send(c.owner, c.name);
				}
			Flush();
			if (pending != null)
			{
				var scene = pending;
				pending = null;
				Load(scene);
				Flush();
			}
			Input.touchList = new Touch[0];
			Input.key = null;
		}

		static void Load(string scene)
		{
			foreach (var g in objects) if (!Root(g).kept) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = scene;
			int first = objects.Count;
			building = true;
			scenes[scene]();
			building = false;
			foreach (var g in objects.Skip(first).ToList()) Wake(g);
		}

		static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

		static void Flush()
		{
			foreach (var g in doomed) Kill(g);
			doomed.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			foreach (var t in g.transform.children) Kill(t.gameObject);
		}

		internal static void Wake(GameObject g)
		{
			// Awake goes only to objects that are active now. Unlike Unity, which sends Awake when
			// an inactive object is first activated, this stub never sends it later.
			if (!building && g.activeInHierarchy)
				foreach (var b in g.GetComponents<MonoBehaviour>()) Send(b, "Awake");
		}

		static bool Active(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;
		static bool Live(MonoBehaviour b) => Active(b) && b.enabled;
		static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

		// Start, once, for each behaviour that is live and has not started.
		static void Begin()
		{
			foreach (var b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (var b in Behaviours()) if (Live(b)) Send(b, message);
		}

		// A message to every live behaviour of one object, such as OnTriggerEnter.
		internal static void Send(GameObject g, string message, object arg)
		{
			foreach (var b in g.GetComponents<MonoBehaviour>()) if (Live(b)) Send(b, message, arg);
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			try { Method(b.GetType(), message)?.Invoke(b, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		internal static MethodInfo Method(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try { r.done = !r.it.MoveNext(); }
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				r.done = true;
			}
			r.frame = frame;
			r.at = now + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}
}
