// The host's part: the four scenes that the editor's scene files would hold, built in code with the
// objects, tags, layers, components and inspector values that the scripts look up. Sounds are blank
// placeholders that have only a name.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. Register stores one builder per scene name, and Host.Load
/// runs that builder while it is building, so Awake goes out only after the whole scene exists, in
/// the order the objects were made.
/// </summary>
static class Scenes
{
	internal static void Register()
	{
		// The key must equal the name passed to Application.LoadLevel or Game.Begin; Host.Load
		// indexes the dictionary directly, so a name that is not registered throws
		// KeyNotFoundException.
		Host.scenes["LogoScene"] = Logo;
		Host.scenes["MainMenuScene"] = MainMenu;
		Host.scenes["LoadingScene"] = () => Make("Loading", "Loading", null, typeof(LoadingScript)).GetComponent<LoadingScript>().mTime = 3;
		Host.scenes["GameScene"] = Game;
	}

	/// <summary>
	/// A null tag keeps the object's "Untagged" default, and a null parent leaves it at the root.
	/// The GameObject constructor attaches the transform first and then each type in parts, in
	/// order, through Activator, so every part needs a parameterless constructor.
	/// </summary>
	static GameObject Make(string name, string tag, GameObject parent, params Type[] parts)
	{
		var g = new GameObject(name, parts);
		g.tag = tag ?? g.tag;
		g.transform.parent = parent?.transform;
		return g;
	}

	/// <summary>
	/// parts must include typeof(Button), or AddButton finds no Button and throws
	/// NullReferenceException.
	/// </summary>
	static GameObject Button(string name, string tag, GameObject parent, Action onClick, params Type[] parts)
	{
		var g = Make(name, tag, parent, parts);
		g.AddButton(onClick);
		return g;
	}

	/// <summary>
	/// Replaces any earlier handler. PauseButton and Blaze call this after Make because their
	/// handler is a method of a script on the same object, which exists only once Make returns.
	/// </summary>
	static void AddButton(this GameObject g, Action onClick) => g.GetComponent<Button>().onClick = onClick;

	/// <summary>
	/// Needs a BoxCollider on g. center is an offset from the object's position, and trigger
	/// chooses OnTriggerEnter over OnCollisionEnter when a pair begins to overlap.
	/// </summary>
	static void Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
	{
		var box = g.GetComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}

	static void Logo()
	{
		// The inner Make runs first, so LogoCanvas is the root and Logo is its child.
		Make("Logo", "Logo", Make("LogoCanvas", "LogoCanvas", null), typeof(Image), typeof(LogoController));
	}

	static void MainMenu()
	{
		Make("Admob", null, null, typeof(AdmobController));
		Make("Interstitial", "AdmobInterstitial", null, typeof(InterstitialController));
		var menu = Make("Menu", null, null, typeof(AudioSource), typeof(MenuScript));
		menu.GetComponent<AudioSource>().clip = new AudioClip("menu music");
		// Every menu handler below is bound to this one MenuScript instance.
		var script = menu.GetComponent<MenuScript>();
		Make("ButtonSound", "ButtonSound", null, typeof(AudioSource));
		Make("Loader", null, null, typeof(LoadAsync));
		var canvas = Make("CanvasMenu", "CanvasMenu", null);
		Button("PlayButton", "PlayButton", canvas, script.OnClickPlay, typeof(RectTransform), typeof(Image), typeof(Button));
		Button("CreditsButton", "CreditsButton", canvas, script.OnClickCredits, typeof(Image), typeof(Button));
		Button("TutorialButton", "TutorialButton", canvas, script.OnClickTutorial, typeof(Image), typeof(Button));
		// LogoButton has no Image, so the click command's Image check sees null rather than false
		// and still presses it.
		Button("LogoButton", null, canvas, script.OnClickLogo, typeof(Button));
		// The panel is made inside the argument list, so the close button becomes its child and is
		// hidden whenever the panel is inactive.
		Button("CloseCredits", null, Make("PanelCredits", "PanelCredits", canvas), () => script.OnClose("credits"), typeof(Button));
		Button("CloseTutorial", null, Make("PanelTutorial", "PanelTutorial", canvas), () => script.OnClose("tutorial"), typeof(Button));
	}

	static void Game()
	{
		// The two AudioSources come back from GetComponents in the order they were added: index 0
		// holds the music and index 1 the death sound. The y of 20 is the height ScreenPointToRay
		// starts its rays from.
		var camera = Make("Main Camera", "MainCamera", null, typeof(Camera), typeof(AudioSource), typeof(AudioSource), typeof(CameraController));
		camera.transform.position = new Vector3(10, 20, 5);
		var sounds = camera.GetComponents<AudioSource>();
		sounds[0].clip = new AudioClip("music");
		// Play runs during building, so the first show already prints "playing music".
		sounds[0].Play();
		sounds[1].clip = new AudioClip("death");

		var hud = Make("HUDCanvas", "HUDCanvas", null);
		Make("AmmoText", "AmmoText", hud, typeof(Text), typeof(AmmoController));
		Make("WaveText", "WaveText", hud, typeof(Text), typeof(ScoreController));
		Make("WaveImage", "WaveImage", hud, typeof(Image), typeof(WaveTextController));
		Make("WaveNumber", "WaveNumber", hud, typeof(Text));
		var pause = Make("PauseButton", "PauseButton", hud, typeof(Image), typeof(Button), typeof(PauseController));
		pause.AddButton(pause.GetComponent<PauseController>().pause);
		// The pause overlay starts hidden; only its Image is disabled, and the object stays
		// active.
		Make("PauseImage", "PauseImage", hud, typeof(Image)).GetComponent<Image>().enabled = false;
		var blaze = Make("Blaze", "Blaze", hud, typeof(Image), typeof(Button), typeof(LightButton));
		blaze.AddButton(blaze.GetComponent<LightButton>().activateLight);
		Make("BlazeLight", "BlazeLight", hud, typeof(Image)).GetComponent<Image>().enabled = false;

		// The death fade starts both disabled and fully transparent.
		var deadFade = Make("DeadFade", "DeadFade", null, typeof(Image)).GetComponent<Image>();
		deadFade.enabled = false;
		deadFade.color = Color.clear;
		Make("GameFade", "GameFade", null, typeof(Image), typeof(GameFade)).GetComponent<Image>().color = Color.black;

		var player = Make("Player", "Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(PlayerController));
		player.transform.position = new Vector3(10, 0, 5);
		// Box centre (0,1,0) and size (1,2,1) at position (10,0,5) span x 9.5–10.5, y 0–2 and z
		// 4.5–5.5.
		Box(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		Make("Luger", null, player, typeof(ParticleSystem), typeof(AudioSource), typeof(GunController)).GetComponent<AudioSource>().clip = new AudioClip("gunshot");
		var floor = Make("Floor", "Floor", null, typeof(BoxCollider));
		// Layer 8 is shared with the zombie, so a raycast masked to 1 << 8 can hit the floor or
		// enemies.
		floor.layer = 8;
		// Spans x −20 to 40, y −0.1 to 0 and z −25 to 35. Its top at y 0 only touches the player's
		// bottom, and Overlap's strict comparisons do not count that as contact.
		Box(floor, new Vector3(10, -0.05f, 5), new Vector3(60, 0.1f, 60));
		Make("Cave", "Cave", null);
		Make("AmmoManager", "AmmoManager", null, typeof(AmmoManager));
		Make("EnemyManager", "EnemyManager", null, typeof(EnemyHealthManager));
		var spawner = Make("Spawner", "Spawner", null, typeof(SpawnerController)).GetComponent<SpawnerController>();
		// Both bounds are 1, so any value taken between them is 1.
		spawner.minSpawnTime = spawner.maxSpawnTime = 1;

		var cart = Make("Minecart", "Minecart", null, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(MineCartController));
		cart.transform.position = new Vector3(3.33f, -1, 3.32f);
		// A trigger box spanning x 2.73–3.93, y −1.5 to −0.5 and z 2.72–3.92. The bullets' box
		// begins at y 0.5, so the two do not overlap at the start.
		Box(cart, Vector3.zero, new Vector3(1.2f, 1, 1.2f), true);
		cart.GetComponent<AudioSource>().clip = new AudioClip("minecart");
		var bullets = Make("Bullets", "Bullets", null, typeof(Rigidbody), typeof(BoxCollider), typeof(Light), typeof(BulletsController));
		bullets.transform.position = new Vector3(3.33f, 0.8f, 3.28f);
		Box(bullets, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f));
		Make("CenterLight", "CenterLight", null, typeof(Light), typeof(LightController));
		Make("Destroyer", null, null, typeof(DestroyerController));
		var deadMenu = Make("DeadMenu", null, null, typeof(DeadMenuScript));
		Make("ScoreText", "ScoreText", deadMenu, typeof(Text));
		Make("HighScoreText", "HighScoreText", deadMenu, typeof(Text));
		// The return button is a child of DeadMenu, so it is hidden together with that object.
		Button("ReturnButton", null, deadMenu, deadMenu.GetComponent<DeadMenuScript>().OnClickReturn, typeof(Button));

		// The zombie prefab: kept inactive outside the scene's play, for the spawner to clone.
		var zombie = Make("Zombie", "Enemy", null, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Animator), typeof(EnemyController));
		zombie.layer = 8;
		Box(zombie, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		zombie.GetComponent<AudioSource>().clip = new AudioClip("zombie death");
		// Inactive, the prefab gets no Awake, is skipped by tag searches and by physics, and is
		// still destroyed with the scene on the next load.
		zombie.SetActive(false);
		spawner.enemyPrefabs = new[] { zombie };
	}
}
