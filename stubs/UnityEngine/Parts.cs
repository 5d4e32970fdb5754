// Stand-in for the game engine (UnityEngine): time, input set by the host, the top-down camera, kept
// state of lights, sounds, particles and animators, scenes and stored preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => 0.02f * timeScale;
		public static float fixedDeltaTime => 0.02f;
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	// Touches and the key held that the host sets for one frame.
	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static string key;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList;
		public static Touch GetTouch(int index) => touchList[index];
		public static bool GetKey(string name) => key == name;
	}

	// Looks straight down: a screen point names the world's x and z under the camera.
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
	}

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10;
		public Color color = Color.white;
	}

	public class AudioClip
	{
		public readonly string name;
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		internal AudioClip shot;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale) => shot = clip;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => flags[name] = value;
		public bool GetBool(string name) => flags.TryGetValue(name, out var v) && v;
	}

	public class RectTransform : Component
	{
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Host.pending = name;
		public static void Quit() => Host.quit = true;
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
	}

	// Save writes the keys to a file in the working directory that the next run reads.
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> keys = System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => keys.TryGetValue(key, out var v) ? v : 0;
		public static void SetInt(string key, int value) => keys[key] = value;
		public static bool HasKey(string key) => keys.ContainsKey(key);
		public static void DeleteAll() => keys.Clear();
		public static void Save() => System.IO.File.WriteAllLines(File, keys.Select(k => k.Key + "=" + k.Value));
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	// The scene wires onClick to a script's method; the host presses it.
	public class Button : Behaviour
	{
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	// No UI hit-testing here: a touch is never over a UI object.
	public class EventSystem : Behaviour
	{
		public static EventSystem current = new EventSystem();
		public bool IsPointerOverGameObject(int pointerId = -1) => false;
	}
}
