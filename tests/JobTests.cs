/*
 * Plays the game headless by passing text commands (waits, clicks, taps, keys) to Game.Do, then
 * checks the scene objects, UI values and log lines the game's scripts leave behind. Console
 * output and errors are captured for each test. A mark into the output picks out just the lines
 * one command produced, and the error stream must still be empty when the test is disposed. Fight
 * and Until advance the game in 0.02-second frames until a condition holds, counting frames so
 * that spawn gaps can be measured. Tests run one at a time because they share the console,
 * PlayerPrefs and static game state such as ScoreController.wave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the start's scenes and commands, as a player would, and checks what the
// game's own scripts computed.
public class JobTests : IDisposable
{
	/// <summary>
	/// The constructor swaps both writers in for the process-wide console streams. Output only
	/// grows during a test and is never cleared, which is what makes marks work.
	/// </summary>
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	/// <summary>
	/// Counts one per Step or Tap, so 50 frames is one second of game time.
	/// </summary>
	int frames;

	public JobTests()
	{
		Console.SetOut(output);
		Console.SetError(errors);
		// Clears saved values such as highScore so no test sees another's score; tests that need a
		// score set it after this.
		PlayerPrefs.DeleteAll();
		// A fixed seed makes the random draws, and with them spawn places and timings, repeat on
		// every run.
		UnityEngine.Random.seed = 7;
	}

	// No script threw on the way.
	public void Dispose() => Assert.Equal("", errors.ToString());

	/// <summary>
	/// Since returns only text written after a mark: with a mark of 120 and 150 characters of
	/// output, it gives the last 30.
	/// </summary>
	int Mark => output.ToString().Length;
	string Since(int mark) => output.ToString().Substring(mark);

	/// <summary>
	/// Feeds each command to the game in order and returns only what the game printed meanwhile.
	/// </summary>
	string Run(params string[] lines)
	{
		int mark = Mark;
		foreach (var line in lines) Game.Do(line);
		return Since(mark);
	}

	void Step() { Run("wait 0.02"); frames++; }

	/// <summary>
	/// Sends the world x and z of the point and drops y. Invariant formatting keeps the decimal
	/// separator a dot whatever the machine's locale.
	/// </summary>
	void Tap(Vector3 at) { Run(FormattableString.Invariant($"tap {at.x} {at.z}")); frames++; }

	/// <summary>
	/// FindGameObjectWithTag returns null when nothing carries the tag, so this throws a null
	/// reference instead of returning null.
	/// </summary>
	static T Tagged<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
	static GameObject[] Zombies => GameObject.FindGameObjectsWithTag("Enemy");
	/// <summary>
	/// The player's fixed spot; the camera hangs above (10, y, 5), and zombie distances are
	/// measured from here.
	/// </summary>
	static Vector3 PlayerAt => new Vector3(10, 0, 5);
	static int Ammo => Tagged<AmmoManager>("AmmoManager").getAmmoCount();

	void Menu()
	{
		// Starts directly in the menu scene, skipping the logo intro that a bare Game.Begin()
		// plays.
		Game.Begin("MainMenuScene");
		Run("wait 0.1");
	}

	// Into the game: after Play, loading, the black fade and most of the wave 1 banner.
	void EnterGame()
	{
		Menu();
		// The camera test shows the fade gone by 6.8 s after Play and the wave number hidden by
		// 11.3 s, so 10.5 s lands late in the banner.
		Run("click PlayButton", "wait 10.5");
	}

	// Plays until done holds: every fifth frame it shoots each zombie still standing within reach of the
	// player, and it taps the ammo pickup as soon as its light turns green, unless a zombie stands by it.
	void Fight(Func<bool> done, float reach = 99, bool grab = true)
	{
		// Keeps the previous frame's colour so the pickup is tapped only on the frame its light
		// turns green.
		var wasGreen = false;
		for (int n = 0; !done(); n++)
		{
			// 60000 frames is 1200 seconds of game time; reaching it fails the test instead of
			// looping forever.
			Assert.True(n < 60000, "the game never got there");
			var pickup = GameObject.FindGameObjectWithTag("Bullets");
			var green = pickup != null && pickup.GetComponent<Light>().color == Color.green;
			// A shot zombie has its collider switched off, so it is not shot again while dying.
			var standing = Zombies.Where(z => z.GetComponent<BoxCollider>().enabled && (z.transform.position - PlayerAt).magnitude < reach).ToList();
			// Grabbing takes priority over shooting. If a zombie is within 1.5 units of the
			// pickup, no tap is made, and because wasGreen is then set, that whole green phase is
			// skipped.
			if (grab && green && !wasGreen && !Zombies.Any(z => (z.transform.position - pickup.transform.position).magnitude < 1.5f)) Tap(pickup.transform.position);
			else if (n % 5 == 0 && standing.Count > 0) standing.ForEach(z => Tap(z.transform.position));
			else Step();
			wasGreen = green;
		}
	}

	void Until(Func<bool> done)
	{
		// Only plain frames with no shooting, so zombies keep coming; 5000 frames is 100 seconds.
		for (int n = 0; !done(); n++)
		{
			Assert.True(n < 5000, "the game never got there");
			Step();
		}
	}

	[Fact]
	public void LogoFadesInAndOutThenTheMenuAppears()
	{
		Game.Begin();
		Run("wait 0.1");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		var logo = Tagged<Image>("Logo");
		Run("wait 1.4");
		// At 1.5 s the alpha is about half, a fade-in of roughly a third per second.
		Assert.InRange(logo.color.a, 0.45f, 0.55f);
		Run("wait 2.6");
		// By 4.1 s the alpha has passed 1, yet the menu stays absent until the logo goes.
		Assert.True(logo.color.a > 1);
		Assert.Null(GameObject.FindGameObjectWithTag("CanvasMenu"));
		Run("wait 5");
		// Unity's overloaded == is true for a destroyed object even though the C# reference
		// remains.
		Assert.True(logo == null);
		Assert.NotNull(GameObject.FindGameObjectWithTag("CanvasMenu"));
	}

	[Fact]
	public void MenuPlaysMusicShowsTheBannerAndPlayLocksTheMenu()
	{
		Game.Begin("MainMenuScene");
		// The banner is shown within the first frame of the menu.
		Assert.EndsWith("ads: banner shown", Run("wait 0.02").Trim());
		var music = GameObject.Find("/Menu").GetComponent<AudioSource>();
		var credits = Tagged<Image>("CreditsButton");
		Assert.True(music.isPlaying);
		// The second Play and the Credits click come after the menu is locked, so they must do
		// nothing visible and the credits button stays white.
		var played = Run("click PlayButton", "click PlayButton", "click CreditsButton", "wait 0.02");
		Assert.Equal(Color.white, credits.color);
		Assert.Contains("ads: banner hidden", played);
		Assert.False(music.isPlaying);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}

	[Fact]
	public void PanelsOpenAfterTheButtonTurnsWhiteAndLockTheOtherButtons()
	{
		Menu();
		var credits = Tagged<Image>("CreditsButton");
		var tutorial = Tagged<Image>("TutorialButton");
		Run("click CreditsButton");
		// A click only tints the button magenta; the panel opens a frame later, and the tutorial
		// click made once it is open is ignored.
		Assert.Equal(Color.magenta, credits.color);
		Assert.Null(GameObject.FindGameObjectWithTag("PanelCredits"));
		Run("wait 0.02", "click TutorialButton", "wait 0.1");
		Assert.Equal(Color.white, credits.color);
		Assert.NotNull(GameObject.FindGameObjectWithTag("PanelCredits"));
		Assert.Null(GameObject.FindGameObjectWithTag("PanelTutorial"));
		Run("click CloseCredits", "wait 0.02");
		Assert.Null(GameObject.FindGameObjectWithTag("PanelCredits"));
		Run("click TutorialButton");
		// The tutorial button tints grey rather than magenta before its panel opens.
		Assert.Equal(Color.grey, tutorial.color);
		Run("wait 0.02");
		Assert.NotNull(GameObject.FindGameObjectWithTag("PanelTutorial"));
		Run("click CloseTutorial", "wait 0.02");
		Assert.Null(GameObject.FindGameObjectWithTag("PanelTutorial"));
	}

	[Fact]
	public void LogoButtonOpensTheSiteButNotWhileAPanelIsUp()
	{
		Menu();
		// With the credits panel up, the logo button logs nothing; once the panel is closed, the
		// same click opens the site.
		Assert.DoesNotContain("open url", Run("click CreditsButton", "wait 0.1", "click LogoButton"));
		Assert.StartsWith("open url: http", Run("click CloseCredits", "click LogoButton"));
	}

	[Fact]
	public void BackKeyQuits()
	{
		Menu();
		Assert.False(Game.Quit);
		Run("key escape");
		Assert.True(Game.Quit);
	}

	[Fact]
	public void LoadingDropsTheBannerReloadsTheInterstitialAndLoadsTheGame()
	{
		Menu();
		// For the first 0.3 s after Play, no ad has been torn down yet.
		Assert.DoesNotContain("destroyed", Run("click PlayButton", "wait 0.3"));
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		// In the next three frames, both ads are rebuilt in exactly this order and GameScene
		// loads. Each line is trimmed so line endings do not matter.
		Assert.Equal(new[] { "ads: banner destroyed", "ads: banner made", "ads: interstitial destroyed", "ads: interstitial made", "ads: interstitial loaded" }, Run("wait 0.06").Trim().Split('\n').Select(l => l.Trim()));
		Assert.Equal("GameScene", Application.loadedLevelName);
		Run("wait 2.5");
		// The loading overlay is still up 2.86 s after Play and gone by 3.06 s.
		Assert.NotNull(GameObject.FindGameObjectWithTag("Loading"));
		Run("wait 0.2");
		Assert.Null(GameObject.FindGameObjectWithTag("Loading"));
	}

	[Fact]
	public void CameraJumpsToTheGameThenTheFadeClearsAndWaveOneShows()
	{
		Menu();
		Run("click PlayButton", "wait 1");
		Assert.Null(GameObject.FindGameObjectWithTag("HUDCanvas"));
		// One second after Play, the camera hangs 20 units above the player's spot; by 3.1 s it
		// has dropped to 7, and the HUD exists with a full 33 rounds.
		Assert.Equal(new Vector3(10, 20, 5), Camera.main.transform.position);
		Run("wait 2.1");
		Assert.Equal(new Vector3(10, 7, 5), Camera.main.transform.position);
		Assert.NotNull(GameObject.FindGameObjectWithTag("HUDCanvas"));
		Assert.Equal("Ammo: 33", Tagged<Text>("AmmoText").text);
		Assert.True(Tagged<GameFade>("GameFade").isBlocked());
		var fade = Tagged<Image>("GameFade");
		var number = Tagged<Text>("WaveNumber");
		Run("wait 1.8");
		// The fade is half clear at 4.9 s and gone by 6.8 s, when wave number 1 appears. The
		// number is nearly opaque at 8.8 s and hidden by 11.3 s.
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		Run("wait 1.9");
		Assert.Null(GameObject.FindGameObjectWithTag("GameFade"));
		Assert.True(number.enabled);
		Assert.Equal("1", number.text);
		Run("wait 2");
		Assert.True(number.color.a > 0.9f);
		Run("wait 2.5");
		Assert.False(number.enabled);
	}

	[Fact]
	public void ZombiesSpawnAtTheEdgesUpToTheWaveTotalAndNotDuringTheBanner()
	{
		EnterGame();
		// No zombie exists yet, 10.5 s in, during the wave 1 banner.
		Assert.Empty(Zombies);
		int total = Tagged<SpawnerController>("Spawner").getTotal();
		var seen = new HashSet<GameObject>();
		Vector3? first = null;
		Fight(() =>
		{
			// seen.Add is true only for a zombie not met before, so the filter keeps new ones and
			// first records the earliest spawn.
			foreach (var z in Zombies.Where(seen.Add)) first ??= z.transform.position;
			return ScoreController.wave == 2;
		}, reach: 3);
		var p = first.Value;
		// Spawns lie on one of the four edges: x = 1, x = 19, z = 13 or z = -4.
		Assert.True(p.x == 1 || p.x == 19 || p.z == 13 || p.z == -4);
		Assert.Equal(total, seen.Count);
		Fight(() => !Tagged<Image>("WaveImage").enabled);
		// While the wave 2 banner shows, every zombie present was already seen, so none spawned
		// during it.
		Assert.DoesNotContain(Zombies, seen.Add);
	}

	[Fact]
	public void SpawnRateRisesAtWaveFive()
	{
		EnterGame();
		var seen = new HashSet<GameObject>();
		var spawns = new Dictionary<int, List<int>> { [4] = new List<int>(), [5] = new List<int>() };
		Fight(() =>
		{
			// Records the frame at which each new zombie appears, but only in waves 4 and 5.
			foreach (var z in Zombies.Where(seen.Add)) if (spawns.ContainsKey(ScoreController.wave)) spawns[ScoreController.wave].Add(frames);
			return ScoreController.wave == 5 && spawns[5].Count == 6;
		});
		// Takes the lower middle of the sorted gaps: six spawns give five gaps, and index 6 / 2 -
		// 1 = 2 is the median, so one odd gap cannot move it.
		int Gap(List<int> at) => at.Zip(at.Skip(1), (a, b) => b - a).OrderBy(g => g).ElementAt(at.Count / 2 - 1);
		// At 50 frames a second, this is one spawn a second in wave 4 and one every 0.8 s in wave
		// 5.
		Assert.InRange(Gap(spawns[4]), 49, 51);
		Assert.InRange(Gap(spawns[5]), 39, 41);
	}

	[Fact]
	public void ZombiesTurnToAndWalkAtThePlayerAndKillHimOnTouch()
	{
		EnterGame();
		var player = Tagged<PlayerController>("Player");
		Until(() => Zombies.Length > 0);
		var zombie = Zombies[0].transform;
		Run("wait 1");
		// Both vectors are unit length, so a dot product above 0.95 means the zombie faces the
		// player to within about 18 degrees.
		Assert.True(Dot(zombie.forward, (PlayerAt - zombie.position).normalized) > 0.95f);
		float before = (zombie.position - PlayerAt).magnitude;
		Run("wait 1");
		// In one second, the zombie closes about 2 units.
		Assert.InRange(before - (zombie.position - PlayerAt).magnitude, 1.9f, 2.01f);
		Assert.False(player.isDead());
		Until(() => player.isDead());
		// On death, the zombie stands within 1.5 units of the player's spot on both axes.
		Assert.True(zombie.position.x > 8.5f && zombie.position.x < 11.5f && zombie.position.z > 3.5f && zombie.position.z < 6.5f);
	}

	/// <summary>
	/// Plain dot product of the three components.
	/// </summary>
	static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

	[Fact]
	public void TapTurnsThePlayerAndFiresUntilTheAmmoRunsOut()
	{
		Menu();
		Run("click PlayButton", "wait 7.5");
		var player = GameObject.FindGameObjectWithTag("Player").transform;
		var gun = GameObject.Find("/Player/Luger");
		// A tap at x 14, to the player's right, turns him to +x; one shot costs one round, taking
		// 33 to 32.
		Run("tap 14 5", "wait 0.02");
		Assert.True(player.forward.x > 0.99f);
		Assert.True(gun.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(gun.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Ammo: 32", Tagged<Text>("AmmoText").text);
		// 33 more taps against 32 rounds leave the count at 0, not below.
		for (int i = 0; i < 33; i++) Run("tap 10 9");
		Assert.Equal(0, Ammo);
		Run("tap 6 5", "wait 0.02");
		// With an empty gun, a tap still turns the player.
		Assert.True(player.forward.x < -0.99f);
		Assert.Equal("Ammo: 0", Tagged<Text>("AmmoText").text);
	}

	[Fact]
	public void AShotZombieDiesWithItsSoundAndGoesAfterAMoment()
	{
		EnterGame();
		Until(() => Zombies.Length > 0);
		var zombie = Zombies[0];
		Tap(zombie.transform.position);
		Assert.True(zombie.GetComponent<Animator>().GetBool("Die"));
		Assert.True(zombie.GetComponent<AudioSource>().isPlaying);
		Assert.False(zombie.GetComponent<BoxCollider>().enabled);
		// The body is still there 0.26 s after the shot and gone 0.06 s later.
		Run("wait 0.26");
		Assert.False(zombie == null);
		Run("wait 0.06");
		Assert.True(zombie == null);
	}

	[Fact]
	public void KillingTheWaveRaisesTheWaveAndTheNextHasOneZombieMore()
	{
		EnterGame();
		int total = Tagged<SpawnerController>("Spawner").getTotal();
		Fight(() => ScoreController.wave == 2);
		Run("wait 0.02");
		Assert.Equal("2", Tagged<Text>("WaveText").text);
		Assert.Equal("2", Tagged<Text>("WaveNumber").text);
		Assert.True(Tagged<Image>("WaveImage").enabled);
		// Each wave has one zombie more than the last, and at wave 2 a single hit still kills.
		Assert.Equal(total + 1, Tagged<SpawnerController>("Spawner").getTotal());
		Assert.Equal(1, Tagged<EnemyHealthManager>("EnemyManager").getStartingHealth());
	}

	[Fact]
	public void FromWaveTwoTheMinecartCrossesWithAFlashingPickupThenResets()
	{
		EnterGame();
		Fight(() => ScoreController.wave == 2);
		var cart = GameObject.FindGameObjectWithTag("Minecart").transform;
		Fight(() => cart.position.x > 4, grab: false);
		var pickup = GameObject.FindGameObjectWithTag("Bullets");
		var colours = new HashSet<string>();
		Fight(() =>
		{
			// The pickup rides on the cart, keeping its x within 0.1 of the cart's for the whole
			// crossing.
			Assert.Equal(cart.position.x, pickup.transform.position.x, 0.1);
			colours.Add(pickup.GetComponent<Light>().color.ToString());
			return cart.position.x > 16.9f;
		}, grab: false);
		// Over the run, its light shows exactly two colours; as strings, green's text sorts before
		// red's.
		Assert.Equal(new[] { Color.green.ToString(), Color.red.ToString() }, colours.OrderBy(c => c));
		Fight(() => cart.position.x < 4, grab: false);
		// After the run, the cart is back at its start point and the pickup is hidden.
		Assert.Equal(new Vector3(3.33f, -1, 3.32f), cart.position);
		Assert.False(pickup.activeSelf);
	}

	[Fact]
	public void GreenPickupGivesTheBonusRedTakesItDownToZeroAndAHiddenPickupGivesNothing()
	{
		EnterGame();
		Fight(() => ScoreController.wave == 2);
		Fight(() => GameObject.FindGameObjectWithTag("Bullets") != null, grab: false);
		var pickup = GameObject.FindGameObjectWithTag("Bullets");
		var light = pickup.GetComponent<Light>();
		Fight(() => light.color == Color.green, grab: false);
		int before = Ammo, bonus = Tagged<AmmoManager>("AmmoManager").getBonusCount();
		Tap(pickup.transform.position);
		// The tap costs one shot and adds the bonus: with 20 rounds and a bonus of 11, the count
		// becomes 30.
		Assert.Equal(before - 1 + bonus, Ammo);
		Assert.False(pickup.activeSelf);
		Tap(pickup.transform.position);
		// A hidden pickup gives nothing; the tap only costs its shot.
		Assert.Equal(before - 2 + bonus, Ammo);
		Fight(() => ScoreController.wave == 3, grab: false);
		Fight(() => pickup.activeSelf && light.color == Color.red, grab: false);
		Assert.True(Ammo < Tagged<AmmoManager>("AmmoManager").getBonusCount());
		Tap(pickup.transform.position);
		// A red pickup takes the count straight to zero.
		Assert.Equal(0, Ammo);
	}

	[Fact]
	public void MinecartRunsZombiesOverAndTheyCountAsKills()
	{
		EnterGame();
		Fight(() => ScoreController.wave == 2);
		// Zombies are shot only near the player, so one that dies further out was run over.
		var dead = new HashSet<GameObject>(Zombies);
		int runOver = 0;
		Fight(() =>
		{
			// dead starts with every zombie alive at wave 2's start, and Add skips any death
			// already counted.
			foreach (var z in Zombies.Where(z => z.GetComponent<Animator>().GetBool("Die") && dead.Add(z)))
				if ((z.transform.position - PlayerAt).magnitude > 4) runOver++;
			return ScoreController.wave == 3;
		}, reach: 2.5f);
		// The wave still ends, so run-over zombies count toward it.
		Assert.True(runOver > 0);
	}

	[Fact]
	public void CaveLightGoesUpBlinksAndFallsBackWhileThePickupHaloFollows()
	{
		EnterGame();
		var light = Tagged<Light>("CenterLight");
		var glow = Tagged<Image>("BlazeLight");
		Assert.Equal(0.4f, light.intensity);
		// Reseeding just before the click makes the random draws that follow repeat on every run.
		UnityEngine.Random.seed = 18;
		Run("click Blaze", "wait 2.5");
		// The light rises from 0.4 to above 1.15, and the glow comes on.
		Assert.True(light.intensity > 1.15f && glow.enabled);
		Run("click Blaze", "wait 1.5");
		// A second click within 1.5 s leaves the light no longer fully on and turns the glow off.
		Assert.NotEqual(LightController.LIGHT_STATE.LIGHT_ON, Tagged<LightController>("CenterLight").getLightInfo());
		Assert.False(glow.enabled);
		// 400 frames is 8 seconds, after which the light is back at 0.4.
		int end = frames + 400;
		Fight(() => frames >= end);
		Assert.Equal(0.4f, light.intensity);
		Fight(() => ScoreController.wave == 2);
		var cart = GameObject.FindGameObjectWithTag("Minecart").transform;
		Fight(() => cart.position.x > 8.5f, grab: false);
		var halo = GameObject.FindGameObjectWithTag("Bullets").GetComponent<Light>();
		Assert.False(halo.enabled);
		Run("click Blaze", "wait 0.1");
		// The pickup's halo is off until Blaze and then shines at 1.6.
		Assert.True(halo.enabled);
		Assert.Equal(1.6f, halo.intensity);
	}

	[Fact]
	public void PauseStopsTimeAndHidesTheHudUntilATap()
	{
		Menu();
		Run("click PlayButton", "wait 8");
		var number = Tagged<Text>("WaveNumber");
		Run("click Blaze", "click PauseButton", "wait 1");
		float alpha = number.color.a;
		Run("wait 1");
		Assert.Equal(0, Time.timeScale);
		// Time is stopped: a further second leaves the wave number's alpha unchanged.
		Assert.Equal(alpha, number.color.a);
		Assert.True(Tagged<Image>("PauseImage").enabled);
		Assert.False(Tagged<Image>("PauseButton").enabled || Tagged<Image>("Blaze").enabled || Tagged<Image>("BlazeLight").enabled);
		Assert.False(Tagged<Text>("AmmoText").enabled || Tagged<Text>("WaveText").enabled);
		// The hidden pause button cannot be clicked again.
		Assert.Contains("no button to press", Run("click PauseButton"));
		// Any tap resumes play and brings the HUD back.
		Run("tap 10 9");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Tagged<Image>("PauseImage").enabled);
		Assert.True(Tagged<Image>("PauseButton").enabled && Tagged<Image>("Blaze").enabled && Tagged<Image>("BlazeLight").enabled);
		Assert.True(Tagged<Text>("AmmoText").enabled && Tagged<Text>("WaveText").enabled);
	}

	[Fact]
	public void DeathFadesRedEmptiesTheCaveSavesTheHighScoreAndShowsTheInterstitialOnce()
	{
		PlayerPrefs.SetInt("highScore", 0);
		EnterGame();
		var player = Tagged<PlayerController>("Player");
		var music = Camera.main.GetComponent<AudioSource>();
		var fade = Tagged<Image>("DeadFade");
		Until(() => player.isDead());
		// Half a second after death, the output mentions the death sound.
		Assert.Contains("played death", Run("wait 0.5", "show"));
		Assert.True(fade.enabled && fade.color.r > 0.5f && fade.color.a > 0.5f);
		// Every gameplay object, the HUD text included, is gone.
		Assert.DoesNotContain(new[] { "Player", "Enemy", "Minecart", "Cave", "Spawner", "AmmoText" }, t => GameObject.FindGameObjectWithTag(t) != null);
		// Dying in wave 1 stores a high score of 1.
		Assert.Equal(1, PlayerPrefs.GetInt("highScore"));
		var later = Run("wait 3");
		Assert.False(music.isPlaying);
		Assert.Equal(new Vector3(10, 14, 5), Camera.main.transform.position);
		Assert.True(fade.color.a < 0.1f);
		Assert.Null(GameObject.FindGameObjectWithTag("HUDCanvas"));
		// Within the next 3 s, the interstitial is shown exactly once.
		Assert.Single(later.Split('\n'), l => l.Contains("interstitial shown"));
		Assert.True(InterstitialController.manager.isClosed());
	}

	[Fact]
	public void ScoreScreenShowsTheWaveAndHighScoreAndReturnsToTheMenu()
	{
		EnterGame();
		// Starts at 0 because the constructor cleared the saved values.
		Assert.Equal(": 0", Tagged<Text>("HighScoreText").text);
		var player = Tagged<PlayerController>("Player");
		Until(() => player.isDead());
		Run("wait 3");
		Assert.Equal(": 1", Tagged<Text>("ScoreText").text);
		Assert.Equal(": 1", Tagged<Text>("HighScoreText").text);
		var back = Run("click ReturnButton", "wait 0.2");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		// Back in the menu, the banner loads and shows, and no ad objects are made again.
		Assert.EndsWith("ads: banner loaded\nads: banner shown", back.Trim().Replace("\r", ""));
		Assert.DoesNotContain("made", back);
	}

	[Fact]
	public void BannerLoadsHiddenAndAFailedLoadLoadsAgainAndShows()
	{
		Game.Begin("MainMenuScene");
		// On start, the banner loads and is first hidden.
		Assert.StartsWith("ads: banner loaded\nads: banner hidden\n", Run("wait 0.02"));
		int mark = Mark;
		// The failure handler is called directly; the banner loads again and this time shows.
		AdmobController.instance.HandleAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
		Assert.Equal("ads: banner loaded\nads: banner shown\n", Since(mark));
	}

	[Fact]
	public void InterstitialIsShownOnceWhenAskedAndAFailedLoadLoadsAgain()
	{
		Game.Begin("MainMenuScene");
		Assert.Contains("ads: interstitial loaded", Run("wait 0.02"));
		var ad = InterstitialController.manager;
		// A loaded interstitial stays unshown until asked for.
		Assert.Equal("", Run("wait 0.1"));
		ad.loadInterstitial();
		Assert.Equal("ads: interstitial shown\n", Run("wait 0.1"));
		Assert.True(ad.isClosed());
		int mark = Mark;
		// After a failed load, it loads again without being shown.
		ad.HandleAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
		Assert.Equal("ads: interstitial loaded\n", Since(mark));
	}

	[Fact]
	public void FromTheTenthWaveZombiesTakeTwoHitsAndEvery22ShotsBringAPickupOf11()
	{
		EnterGame();
		Fight(() => ScoreController.wave == 10);
		// From wave 10, each zombie takes two hits.
		Assert.Equal(2, Tagged<EnemyHealthManager>("EnemyManager").getStartingHealth());
		var cart = Tagged<MineCartController>("Minecart");
		Fight(() => cart.isOnRun());
		// Waits out one full cart run before picking a freshly spawned zombie.
		Fight(() => !cart.isOnRun());
		var old = new HashSet<GameObject>(Zombies);
		Fight(() => Zombies.Any(z => !old.Contains(z)));
		var zombie = Zombies.First(z => !old.Contains(z));
		float before = (zombie.transform.position - PlayerAt).magnitude;
		Tap(zombie.transform.position);
		Run("wait 0.1");
		Assert.False(zombie.GetComponent<Animator>().GetBool("Die"));
		// The first hit leaves it alive and pushes it more than 0.3 units back.
		Assert.True((zombie.transform.position - PlayerAt).magnitude > before + 0.3f);
		Tap(zombie.transform.position);
		Assert.True(zombie.GetComponent<Animator>().GetBool("Die"));
		// The loop fails if more than 22 further taps pass without a pickup appearing.
		for (int shots = 1; GameObject.FindGameObjectWithTag("Bullets") == null; shots++)
		{
			Assert.True(shots <= 22);
			Run("tap 10 9");
		}
		var light = Tagged<Light>("Bullets");
		Fight(() => light.color == Color.green, grab: false);
		int ammo = Ammo;
		Tap(light.transform.position);
		// This pickup's bonus is 11 rounds.
		Assert.Equal(ammo - 1 + 11, Ammo);
	}

	[Fact]
	public void DeathKeepsAHigherHighScoreAndCannotBePaused()
	{
		PlayerPrefs.SetInt("highScore", 5);
		EnterGame();
		var player = Tagged<PlayerController>("Player");
		var pause = Tagged<PauseController>("PauseButton");
		Until(() => player.isDead());
		// Pausing after death has no effect, so the time scale stays 1.
		pause.pause();
		Run("wait 3");
		Assert.Equal(1, Time.timeScale);
		// The stored 5 beats the new 1 and is kept.
		Assert.Equal(5, PlayerPrefs.GetInt("highScore"));
		Assert.Equal(": 5", Tagged<Text>("HighScoreText").text);
	}
}
