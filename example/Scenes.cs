// Unity's part: builds each scene's objects in code when it loads, with the scripts' fields wired as the scenes hold them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenFulcrum.Track;

public static class Scenes
{
	public static void Register()
	{
		// Build order fixes the indexes: the menu is 0 and the three levels are 1 to 3, which
		// LoadScene by name looks up here.
		SceneManager.scenesInBuild = new[] { "menu", "level 1", "level 2", "level 3" };
		SceneManager.sceneLoaded = scene =>
		{
			// Every index but 0 gets the same level layout, so levels 1, 2 and 3 differ only in
			// their index.
			if (scene.buildIndex == 0)
				Menu();
			else
				Level();
		};
	}

	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		var obj = new GameObject(name) { tag = tag };
		obj.SetActive(active);
		if (parent != null)
			obj.transform.parent = parent.transform;
		// Set after parenting, because assigning parent keeps the world position; so x, y and z
		// end up local to the parent, e.g. start view (8, 3, 0) under the station at z 30 lands at
		// world (8, 3, 30).
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	public static Collider Trigger(GameObject obj, float radius)
	{
		var collider = obj.AddComponent<Collider>();
		collider.radius = radius;
		return collider;
	}

	static void Menu()
	{
		// Tagged MainCamera so that Camera.main finds it.
		var camera = Make("camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		var canvas = Make("canvas");
		var menu = canvas.AddComponent<mainMenu>();
		menu.mainmenu = Make("main menu", canvas);
		// Only the main menu panel starts active.
		menu.trainselection = Make("train selection", canvas, active: false);
		menu.levelpanel = Make("level panel", canvas, active: false);
		menu.loadingpanel = Make("loading panel", canvas, active: false);
		menu.loadingSlider = Make("loading slider", menu.loadingpanel).AddComponent<Slider>();
		menu.soundbtn = Make("sound button", menu.mainmenu);
		menu.soundbtn.AddComponent<Image>();
		menu.soundOnimage = new Sprite { name = "sound on" };
		menu.soundOffimage = new Sprite { name = "sound off" };
		menu.menuMusic = Make("menu music", active: false);
		menu.menuMusic.AddComponent<AudioSource>();
		menu.coinstext = Make("coins", canvas).AddComponent<Text>();
		menu.costtext = Make("cost", Make("cost panel", menu.trainselection)).AddComponent<Text>();
		menu.lockpanels = new GameObject[3];
		for (int i = 0; i < menu.lockpanels.Length; i++)
			menu.lockpanels[i] = Make("lock " + i, menu.levelpanel);

		var selection = menu.trainselection.AddComponent<trainselection>();
		selection.cam = camera;
		selection.lockimage = Make("lock image", menu.trainselection);
		selection.levelbtn = Make("level button", menu.trainselection);
		selection.buybtn = Make("buy button", menu.trainselection);
		// One preview point per train, 10 apart on x: preview i sits at (10 i, 2, -6).
		selection.campos = new GameObject[4];
		for (int i = 0; i < selection.campos.Length; i++)
			selection.campos[i] = Make("preview " + i, x: i * 10, y: 2, z: -6);
	}

	static void Level()
	{
		// The level camera rests at (0, 5, -10); the tests expect it back there after each station
		// view.
		Make("camera", y: 5, z: -10, tag: "MainCamera").AddComponent<Camera>();
		var ui = Make("canvas").AddComponent<gameplayUI>();
		ui.gamepanel = Make("game panel", ui.gameObject);
		ui.pausepanel = Make("pause panel", ui.gameObject, active: false);
		ui.companel = Make("complete panel", ui.gameObject, active: false);
		ui.failedpanel = Make("game over panel", ui.gameObject, active: false);
		ui.speed = Make("speed", ui.gamepanel).AddComponent<Text>();
		var throttle = Make("throttle", ui.gamepanel).AddComponent<Slider>();
		var lever = Make("lever", ui.gamepanel).AddComponent<Slider>();
		var brake = Make("brake", ui.gamepanel);

		var sounds = Make("sounds").AddComponent<soundmanager1>();
		sounds.hornsound = Sound("horn", sounds);
		sounds.trainsound1 = Sound("engine 1", sounds);
		sounds.trainsound2 = Sound("engine 2", sounds);
		sounds.brakesound = Sound("brake sound", sounds);
		sounds.explosionsound = Sound("explosion sound", sounds);

		// The main track is made first among objects tagged track, so the tests find the switch
		// track at index 1.
		var track = Make("track", tag: "track").AddComponent<Track>();
		var switchTrack = Make("switch track", x: 20, tag: "track");
		switchTrack.AddComponent<Track>();
		switchTrack.AddComponent<TrackSwitcher>();
		var switchPoint = Make("switch point", switchTrack);
		// The switch point's trigger of radius 1 sits at the switch track's position, x 20.
		Trigger(switchPoint, 1).gameObject.AddComponent<SwithTrackCollider>();

		var manager = Make("level manager").AddComponent<LevelManager>();
		manager.levels = new GameObject[0];
		// Four trains, all inactive, one per train choice; all four share the same speed text,
		// throttle, lever and brake objects.
		manager.trains = new GameObject[4];
		for (int i = 0; i < manager.trains.Length; i++)
		{
			var train = manager.trains[i] = Make("train " + i, active: false);
			var controller = train.AddComponent<trainController>();
			controller.speed = ui.speed;
			controller.maxspeed = 5;
			controller.force = 2;
			controller.brakeforce = 3;
			controller.brake = brake;
			controller.slider = throttle;
			controller.slider2 = lever;
			// The cart carries the rigidbody, a trigger of radius 1 and the track cart set on the
			// main track.
			var cart = Make("cart", train, tag: "train");
			cart.AddComponent<Rigidbody>();
			Trigger(cart, 1);
			cart.AddComponent<TrackCart>().CurrentTrack = track;
			// Doors sit 1.5 to the side and 1 ahead or behind, and the last cabin sits 8 behind
			// the cart, each with its own tag.
			Trigger(Make("door 1", cart, 1.5f, 0, 1, "door 1"), .5f);
			Trigger(Make("door 2", cart, 1.5f, 0, -1, "door 2"), .5f);
			Trigger(Make("last cabin", cart, 0, 0, -8, "lastcabin"), .5f);
		}

		var start = Make("start station", z: 30);
		// A platform trigger of radius 6 meets the cart's radius 1 when their centres are within
		// 7, so from z 23 to 37.
		var startCheck = Trigger(Make("start platform", start), 6).gameObject.AddComponent<StartCheck>();
		startCheck.campos = Make("start view", start, 8, 3);
		startCheck.pub = Make("start passengers");
		startCheck.gamepanel = ui.gamepanel;
		// Two waiting passengers beside the track at x 4, z 29 and 31, with no drop point.
		Passenger(startCheck.pub, 1, 29, null);
		Passenger(startCheck.pub, 2, 31, null);

		var end = Make("end station", z: 70);
		var endCheck = Trigger(Make("end platform", end), 6).gameObject.AddComponent<EndCheck>();
		endCheck.campos = Make("end view", end, 8, 3);
		endCheck.pub = Make("end passengers");
		endCheck.start = start;
		endCheck.companel = ui.companel;
		endCheck.isend = true;
		// End passengers start inactive; each drop point lies across the platform from its
		// passenger, z 69 to 71 and z 71 to 69.
		Passenger(endCheck.pub, 1, 69, Make("drop 1", x: 4, z: 71)).SetActive(false);
		Passenger(endCheck.pub, 2, 71, Make("drop 2", x: 4, z: 69)).SetActive(false);
	}

	static GameObject Sound(string name, soundmanager1 sounds)
	{
		// Each sound starts as an inactive child of the sound manager, so whether it plays reads
		// as its activeSelf.
		var sound = Make(name, sounds.gameObject, active: false);
		sound.AddComponent<AudioSource>();
		return sound;
	}

	static GameObject Passenger(GameObject pub, int door, float z, GameObject drop)
	{
		var passenger = Make("passenger " + door, pub, 4, 0, z);
		Trigger(passenger, .5f);
		passenger.AddComponent<Animator>();
		var move = passenger.AddComponent<PublicMove>();
		// The door number sets exactly one of the two door flags; PublicMove stays disabled until
		// something enables it.
		move.door1 = door == 1;
		move.door2 = door == 2;
		move.drop = drop;
		move.enabled = false;
		return passenger;
	}
}
