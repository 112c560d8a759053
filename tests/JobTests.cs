/*
 * Tests that drive the stubbed engine frame by frame through the menu and game scenes that Scenes
 * builds, checking score, taps, pickups, the tile pools, tile colours, ads and level changes. Each
 * test starts by loading a level, and that load destroys whatever the previous test left in the
 * shared scene. The scene list, PlayerPrefs, Advertisement and Time are all static and shared, so
 * the tests sit in one class, which xUnit runs one test at a time.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Vector3 = System.Numerics.Vector3;

// One class, as the scene is shared.
public class JobTests {

	/// <summary>
	/// The tile colour expected at the start of a run and after game over.
	/// </summary>
	static readonly Color start = new(0.235f, 0.831f, 0.949f);

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	static void Load(string level) {
		Scenes.Register();
		Application.LoadLevel(level);
		// A zero-length frame applies the load without advancing time; the new behaviours start on
		// the next frame.
		Application.Frame(0);
	}

	static void Run(float seconds, bool tap = false) {
		// Each step is 0.25 s, which is exact in binary, so Run(5) is exactly 20 frames. Only the
		// first frame carries the tap.
		for (float time = 0; time < seconds; time += 0.25f, tap = false)
			Application.Frame(0.25f, tap);
	}

	static Player Game() {
		// The best score is reset so the end-of-run texts in the tests are predictable.
		PlayerPrefs.SetInt("highestScore", 0);
		Load("game");
		Run(0.25f);
		return Find<Player>();
	}

	static void Move(Player player, Vector3? spot = null) {
		// The default spot (50, 0, 50) lies off the path, so the raycast finds no tile. The 0.7
		// height matches the runner's start height.
		player.transform.position = (spot ?? new Vector3(50, 0, 50)) + new Vector3(0, 0.7f, 0);
		Run(0.25f);
	}

	[Fact]
	public void MenuShowsBestScoreAndAsksForAds() {
		PlayerPrefs.SetInt("highestScore", 7);
		Load("menu");
		Run(0.25f);
		var ad = Find<GoogleMobileAdsDemoScript>();
		Assert.Equal(("7", 1, 1), (Find<MainMenu>().HighestScore.text, ad.interstitials, ad.banners));
	}

	[Fact]
	public void PlayLoadsGameAndAsksForInterstitial() {
		Load("menu");
		Run(0.25f);
		var ad = Find<GoogleMobileAdsDemoScript>();
		Find<MainMenu>().playButton();
		Run(0.25f);
		Assert.Equal((2, 1), (ad.interstitials, Application.loadedLevel));
	}

	[Fact]
	public void TapsScoreAndTurnTheRunner() {
		var player = Game();
		var at = player.transform.position;
		player.speed = 1;
		Run(5);
		// Untapped for 5 s, the runner has not moved and the tap prompt still shows.
		Assert.Equal((at, "0", false, true, start), (player.transform.position, player.scoreText.text, player.scoreText.enabled, player.tapText.enabled, TileManager.Instance.tileMaterial.color));
		Run(0.25f, true);
		Run(0.25f, true);
		Run(0.25f, true);
		// Three frames of 0.25 s at speed 1 cover 0.75 units, here split 0.25 along -X and 0.5
		// along +Z.
		Assert.Equal((at + new Vector3(-0.25f, 0, 0.5f), "3", true, false), (player.transform.position, player.scoreText.text, player.scoreText.enabled, player.tapText.enabled));
	}

	[Fact]
	public void PickupScoresThreeWithSoundAndEffect() {
		var player = Game();
		var pickup = GameObject.FindGameObjectWithTag("tile").transform.GetChild(1).gameObject;
		pickup.SetActive(true);
		Run(0.25f);
		Assert.Equal((false, "3", 1, 1, player.transform.position), (pickup.activeSelf, player.scoreText.text, player.pickupSound.plays, pickup.GetComponent<AudioSource>().plays, Find<ParticlesCntroller>().transform.position));
		Run(1.25f);
		// The effect copy is gone once the stub particle system's one second has passed.
		Assert.Null(Find<ParticlesCntroller>());
	}

	[Fact]
	public void FallingOffEndsRunAndKeepsOnlyABeatenBest() {
		var player = Game();
		Run(0.25f, true);
		// The colour is cleared first, so the later check proves that game over restores it.
		TileManager.Instance.tileMaterial.color = default;
		Move(player);
		Run(5, true);
		Assert.Equal(("gameover", 0, start), (player.GameOverAnim.trigger, player.transform.childCount, TileManager.Instance.tileMaterial.color));
		Assert.Equal(("1", "1", "1"), (player.scoreText.text, player.gameEndHighestScore.text, player.CurrentScore.text));
		player.replayButton();
		Run(0.5f);
		// Replay builds a new Player, so it is looked up again; sent off the path at once, it ends
		// with current score 0 while the best stays 1.
		Move(player = Find<Player>());
		Assert.Equal(("1", "0"), (player.gameEndHighestScore.text, player.CurrentScore.text));
	}

	[Fact]
	public void ReplayReloadsGameAndHomeLoadsMenu() {
		var player = Game();
		var ad = Find<GoogleMobileAdsDemoScript>();
		player.replayButton();
		Run(0.25f);
		Assert.NotSame(player, Find<Player>());
		var next = Find<GoogleMobileAdsDemoScript>();
		Find<Player>().homeButton();
		Application.Frame(0);
		// Each load builds a fresh ad object, and each counted exactly one interstitial.
		Assert.Equal((1, 1, 0), (ad.interstitials, next.interstitials, Application.loadedLevel));
	}

	[Fact]
	public void PathIsLaidFromPoolsThatRefill() {
		Game();
		var manager = TileManager.Instance;
		Assert.Equal(20, manager.LeftTiles.Count + manager.TopTiles.Count);
		int pickups = 0;
		for (int i = 0; i < 300; i++) {
			var end = manager.currentTile.transform.position;
			manager.spawnTile();
			var tile = manager.currentTile;
			Assert.Equal(tile.name == "leftTile" ? -Vector3.UnitX : Vector3.UnitZ, tile.transform.position - end);
			pickups += tile.transform.GetChild(1).gameObject.activeSelf ? 1 : 0;
		}
		// The wide range allows for the random draws; the fixed seed still makes the count repeat
		// for the same test order.
		Assert.InRange(pickups, 15, 45);
	}

	[Fact]
	public void TileFallsThenReturnsToItsPool() {
		var player = Game();
		var manager = TileManager.Instance;
		while (manager.currentTile.name != "leftTile")
			manager.spawnTile();
		var tile = manager.currentTile;
		var body = tile.GetComponent<Rigidbody>();
		// Standing on the tile, the raycast hits, so the run does not end.
		Move(player, tile.transform.position);
		Assert.Null(player.GameOverAnim.trigger);
		var end = manager.currentTile;
		Move(player);
		var pickup = tile.transform.GetChild(1).gameObject;
		pickup.SetActive(true);
		Run(0.75f);
		// After 0.75 s the path has grown and the tile is still kinematic; it begins to fall in
		// the next 0.25 s.
		Assert.Equal((false, true), (end == manager.currentTile, body.isKinematic));
		Run(0.25f);
		Assert.False(body.isKinematic);
		Run(2);
		Assert.Equal((false, true, false), (tile.activeSelf, body.isKinematic, pickup.activeSelf));
		Assert.Contains(tile, manager.LeftTiles);
	}

	[Fact]
	public void TilesChangeColourEveryFiveSecondsOfARun() {
		// At speed 0 the runner stays on the first tile, so the run started by the tap never ends
		// and colours change at 5 s and 10 s.
		Game().speed = 0;
		var material = TileManager.Instance.tileMaterial;
		Run(4.75f, true);
		Assert.Equal(start, material.color);
		Run(0.25f);
		var first = material.color;
		Run(4.75f);
		Assert.Equal((false, first), (first == start, material.color));
		Run(0.25f);
		Assert.NotEqual(first, material.color);
	}

	[Fact]
	public void UIManagerStartsWithScoreHiddenAndPrompt() {
		Load("game");
		// With the Player removed, only UIManager's start-up is checked; tapText is turned off
		// first to show that its Start turns it back on.
		Object.Destroy(Find<Player>().gameObject);
		var ui = UIManager.Instance;
		ui.tapText.enabled = false;
		Run(0.25f);
		Assert.Equal((ui, "0", false, true), (Find<UIManager>(), ui.scoreText.text, ui.scoreText.enabled, ui.tapText.enabled));
	}

	[Fact]
	public void WatchVideoShowsAdOrPanelAndOkHidesIt() {
		// Cleared so the later check proves the menu initialises the ad service.
		Advertisement.gameId = null;
		Load("menu");
		Run(0.25f);
		var ads = Find<unityAds>();
		Assert.Equal((false, true), (ads.noVideoPanel.activeSelf, Advertisement.gameId != null));
		ads.watchVideo();
		Assert.True(ads.noVideoPanel.activeSelf);
		ads.okButton();
		// IsReady now returns true, so watchVideo shows an ad instead of the panel.
		Advertisement.ready = true;
		ads.watchVideo();
		Assert.Equal((false, 1), (ads.noVideoPanel.activeSelf, Advertisement.shown));
	}
}
