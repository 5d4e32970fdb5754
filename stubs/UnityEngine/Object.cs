// Stand-in for the game engine (UnityEngine): the object model. Objects, components, transforms and
// behaviours; destroyed objects compare equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !(Alive(a) || Alive(b)) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		// Destroyed at the end of the frame, with its children.
		public static void Destroy(Object obj)
		{
			// Anything that is not a GameObject is ignored here; Unity's Destroy also removes a
			// single component.
			if (obj is GameObject g) Host.doomed.Add(g);
		}

		public static void DestroyObject(Object obj) => Destroy(obj);

		public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;

		// Clones a prefab, kept inactive outside the scene, into a live scene object; public fields are copied.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var prefab = (GameObject)original;
			var g = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag, layer = prefab.layer };
			g.transform.position = position;
			g.transform.rotation = rotation;
			// Only the prefab's own components are copied, with their public fields. Unity also
			// clones children and serialized private fields, and its clone keeps the original's
			// inactive state, whereas this clone starts active.
			foreach (var c in prefab.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(copy, f.GetValue(c));
				g.Attach(copy);
			}
			Host.Wake(g);
			return g;
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(transform);
			Host.objects.Add(this);
			foreach (var t in components) Attach((Component)Activator.CreateInstance(t));
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// A path from the root, such as "/Player/Luger".
		public static GameObject Find(string path)
		{
			Transform at = null;
			// Every name must match one level down from the root. In Unity, a name without a slash
			// matches an active object at any depth.
			foreach (var name in path.Trim('/').Split('/'))
			{
				at = Host.objects.FirstOrDefault(g => g.name == name && g.transform.parent == at && g.activeInHierarchy)?.transform;
				if (at == null) return null;
			}
			return at.gameObject;
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Light light => GetComponent<Light>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	// World position and rotation; the parent names paths and hides its children.
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent
		{
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.calls.Add(new Host.Call { owner = this, name = methodName, at = Host.now + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => Host.calls.RemoveAll(c => ReferenceEquals(c.owner, this) && c.name == methodName);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
