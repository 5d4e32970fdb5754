// The start: does the engine player's part. It registers the scenes, loads the first, then reads commands
// from standard input, one a line, runs the frames and prints the screen. It ends at the end of input or
// on Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	public static void Begin(string scene = "LogoScene")
	{
		Scenes.Register();
		Host.Start(scene);
	}

	public static bool Quit => Host.quit;

	// wait S | tap X Z | click NAME | key NAME | show
	public static void Do(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault())
		{
			case "wait":
				for (int n = (int)Math.Round(Number(1) / 0.02f); n > 0 && !Host.quit; n--) Host.Frame();
				break;
			case "tap":
				Input.touchList = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(1), Number(2)) } };
				Host.Frame();
				break;
			case "key":
				Input.key = words[1];
				Host.Frame();
				break;
			case "click":
				var button = Host.objects.FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy)?.GetComponent<Button>();
				if (button == null || button.GetComponent<Image>()?.enabled == false) Console.WriteLine("no button to press: " + words[1]);
				else button.onClick();
				break;
			case "show":
				Show();
				break;
			case null:
				break;
			default:
				Console.WriteLine("commands: wait S, tap X Z, click NAME, key NAME, show");
				break;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (var g in Host.objects.Where(g => g.activeInHierarchy))
		{
			var line = "  " + g.name + " " + g.transform.position;
			foreach (var part in g.GetComponents<Component>())
				switch (part)
				{
					case Text t when t.enabled: line += " text \"" + t.text + "\" " + t.color; break;
					case Image i when i.enabled: line += " image " + i.color; break;
					case Light l: line += " light " + (l.enabled ? l.intensity.ToString("0.##", CultureInfo.InvariantCulture) : "off") + " " + l.color; break;
					case AudioSource a:
						if (a.isPlaying) line += " playing " + a.clip?.name;
						if (a.shot != null) line += " played " + a.shot.name;
						break;
					case ParticleSystem p when p.isPlaying: line += " particles"; break;
					case Animator m: line += string.Concat(m.flags.Where(f => f.Value).Select(f => " " + f.Key)); break;
				}
			Console.WriteLine(line);
		}
	}

	static void Main()
	{
		Begin();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Do(line);
	}
}
