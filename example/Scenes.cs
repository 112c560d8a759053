// The start: builds the scenes out of the scripts in src/ and plays them, tapping at the given times (s).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static System.Console;

public static class Scenes {

	/// <summary>
	/// Seconds per simulated frame, so the 60 s limit in Play allows up to 1200 frames.
	/// </summary>
	const float frame = 0.05f;

	/// <summary>
	/// Replaces any earlier registration; the list order gives menu index 0 and game index 1, the
	/// indices the tests read from loadedLevel.
	/// </summary>
	public static void Register() => Application.levels = new() { ("menu", Menu), ("game", Game) };

	/// <summary>
	/// Each component gets its own new GameObject, which joins the scene in its constructor and can
	/// then be found by FindObjectOfType.
	/// </summary>
	static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	/// <summary>
	/// The world position is set before parenting, so the child keeps it; later moves of the parent
	/// shift the child by the same offset.
	/// </summary>
	static GameObject Place(string name, Vector3 position, GameObject parent) {
		var gameObject = new GameObject(name);
		gameObject.transform.position = position;
		gameObject.transform.parent = parent.transform;
		return gameObject;
	}

	static void Ad() => Make<GoogleMobileAdsDemoScript>("ad").gameObject.tag = "ad";

	static void Menu() {
		Ad();
		Make<MainMenu>("menu").HighestScore = Make<Text>("HighestScore");
		Make<unityAds>("ads").noVideoPanel = new GameObject("noVideoPanel");
	}

	/// <summary>
	/// Child order matters: attach is child 0 and pickup is child 1, which the tests read through
	/// GetChild(1). The left and top markers sit one unit along -X and +Z.
	/// </summary>
	static GameObject Tile(string name) {
		var tile = new GameObject(name) { tag = "tile" };
		tile.AddComponent<Collider>();
		tile.AddComponent<Rigidbody>().isKinematic = true;
		tile.AddComponent<Tile>();
		var attach = Place("attach", Vector3.Zero, tile);
		Place("left", -Vector3.UnitX, attach);
		Place("top", Vector3.UnitZ, attach);
		var pickup = Place("pickup", Vector3.UnitY, tile);
		pickup.tag = "pickup";
		// The pickup starts inactive, so its collider takes no part in contacts until it is
		// switched on.
		pickup.SetActive(false);
		pickup.AddComponent<Collider>().size = new Vector3(0.4f);
		pickup.AddComponent<AudioSource>();
		pickup.AddComponent<pickupSoundController>();
		return tile;
	}

	static void Game() {
		Ad();
		var manager = Make<TileManager>("TileManager");
		manager.tileMaterial = new Material();
		// Prefab takes the templates and their children out of the scene, so they never update or
		// get found; only their Instantiate copies join the scene.
		manager.TilePrefabs = new[] { Tile("leftTile").Prefab(), Tile("topTile").Prefab() };
		manager.currentTile = Tile("tile");
		var ui = Make<UIManager>("UIManager");
		ui.gameEndScreen = new GameObject("gameEnd");
		var runner = new GameObject("runner") { tag = "Player" };
		// Height 0.7 puts the ray origin above the half height (0.5) of a unit tile collider at y
		// 0, so a tile underneath is hit.
		runner.transform.position = new Vector3(0, 0.7f, 0);
		runner.AddComponent<Collider>().size = new Vector3(0.5f);
		runner.AddComponent<AudioSource>();
		Place("candy", runner.transform.position, runner);
		var player = runner.AddComponent<Player>();
		player.speed = 2;
		player.ps = Make<ParticleSystem>("effect").gameObject.Prefab();
		player.ps.AddComponent<ParticlesCntroller>();
		player.GameOverAnim = ui.gameEndScreen.AddComponent<Animator>();
		// Player and UIManager share the same Text objects, so both write to the same labels.
		player.scoreText = ui.scoreText = Make<Text>("score");
		player.tapText = ui.tapText = Make<Text>("tap");
		player.gameEndHighestScore = ui.gameEndHighestScore = Make<Text>("best");
		player.CurrentScore = ui.CurrentScore = Make<Text>("current");
	}

	// Plays the game until the run ends or 60 s pass.
	static Player Play(float[] taps) {
		Application.Frame(frame);
		var player = Object.FindObjectOfType<Player>();
		int next = 0;
		// The loop stops as soon as any animator trigger is set on the end screen, or after 60 s.
		for (float time = 0; time < 60 && player.GameOverAnim.trigger == null; time += frame) {
			// At most one tap is used per frame. next starts again at 0 on each call, so both
			// plays reuse the same tap times.
			bool tap = next < taps.Length && taps[next] <= time;
			next += tap ? 1 : 0;
			Application.Frame(frame, tap);
		}
		WriteLine($"game: score {player.scoreText.text}, end screen best {player.gameEndHighestScore.text}, current {player.CurrentScore.text}");
		return player;
	}

	static MainMenu ShowMenu() {
		// The first frame builds the requested menu at its end; the second calls Awake and Start
		// on the new behaviours before the text is read.
		Application.Frame(frame);
		Application.Frame(frame);
		var menu = Object.FindObjectOfType<MainMenu>();
		WriteLine("menu: best score " + menu.HighestScore.text);
		return menu;
	}

	static void Main(string[] args) {
		// Each argument is a tap time in seconds; float.Parse throws on text it cannot read. With
		// no arguments there is a single tap at 0.
		var taps = args.Select(float.Parse).DefaultIfEmpty(0).ToArray();
		Register();
		Application.LoadLevel("menu");
		var menu = ShowMenu();
		var ads = Object.FindObjectOfType<unityAds>();
		ads.watchVideo();
		WriteLine("watch video: panel shows " + ads.noVideoPanel.activeSelf);
		ads.okButton();
		WriteLine("OK: panel shows " + ads.noVideoPanel.activeSelf);
		menu.playButton();
		Play(taps).replayButton();
		Play(taps).homeButton();
		ShowMenu();
	}
}
