/*
 * Exercises the level and menu scripts scene by scene: each test starts from a level or the menu
 * obtained through the Play base class. It acts as a player or the engine would, by setting
 * sliders, positions or flags or by calling button methods. It then runs Engine steps and checks
 * the objects, PlayerPrefs, Time.timeScale and the ad counters. Ad counts are read before the
 * action and compared as differences, because AdsManager.Instance is static and keeps counting
 * from test to test. Positions reached over many frames are compared with Near, which allows .3 of
 * slack.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenFulcrum.Track;
using static Scenes;

public class LevelTests : Play
{
	[Fact]
	public void LevelStartTurnsOnThePickedTrainAndKeepsTheScreenAwake()
	{
		// Each value is set so the level start has something to do: a timeout it must change,
		// sound turned off, and train 2 picked.
		Screen.sleepTimeout = 0;
		PlayerPrefs.SetString("sound", "off");
		trainselection.i = 2;
		SceneManager.LoadScene(1);
		var sounds = Find<soundmanager1>();
		// Switched on before the first step, so the assertion shows the level start turning them
		// off again.
		sounds.hornsound.SetActive(true);
		sounds.explosionsound.SetActive(true);
		Run(Frame);
		Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(Find<LevelManager>().trains, t => t.activeSelf));
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.False(sounds.hornsound.activeSelf || sounds.explosionsound.activeSelf);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void ThrottleReleasesTheHoldingBrakeAndDrives(int train, bool secondEngine)
	{
		var controller = Level(train);
		var sounds = Find<soundmanager1>();
		var engine = secondEngine ? sounds.trainsound2 : sounds.trainsound1;
		sounds.activateTrainsound();
		Run(Frame);
		// At zero throttle the tracks hold a brake force of .5 and the engine sound is off.
		Assert.All(Tracks(), t => Assert.Equal(.5f, t.brakes.maxForce));
		Assert.False(engine.activeSelf);
		controller.slider.value = .8f;
		Run(1);
		// At throttle .8, with maxspeed 5 and force 2 from Scenes, the tracks get target speed .8
		// × 5 = 4, force .8 × 2 = 1.6 and no brake.
		Assert.All(Tracks(), t => Assert.Equal(new[] { 0, 4, 1.6f }, new[] { t.brakes.maxForce, t.acceleration.targetSpeed, t.acceleration.maxForce }));
		float speed = Cart(controller).GetComponent<Rigidbody>().velocity.magnitude;
		// The cart gains at most 1.6 × .05 = .08 per step, so it reaches about 1.6 after a second
		// of some twenty steps.
		Assert.InRange(speed, 1.5f, 1.7f);
		Run(Frame);
		// The speed text is ten times the speed cut to a whole number, e.g. 1.6 gives 16.
		Assert.Equal(((int)(speed * 10)).ToString(), controller.speed.text);
		Assert.True(engine.activeSelf);
		// Engine volume rises with speed as 1 − 1 / speed, e.g. .375 at 1.6, compared to three
		// places.
		Assert.Equal(1 - 1 / speed, engine.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(1, sounds.brakesound.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void BrakesStopTheTrainAndSquealOnlyAboveASpeedOfOneTenth()
	{
		var controller = Level(0);
		var sounds = Find<soundmanager1>();
		controller.brakesYes();
		// Braking at a standstill does not start the squeal.
		Assert.False(sounds.brakesound.activeSelf);
		controller.brakesNo();
		controller.slider.value = 1;
		// Two seconds at full throttle bring the speed to about 4, at 2 × .05 = .1 per step.
		Run(2);
		controller.brakesYes();
		Assert.Equal(0, controller.slider.value);
		// Braking zeroes the throttle and sets the tracks to the brakeforce of 3 from Scenes.
		Assert.All(Tracks(), t => Assert.Equal(3, t.brakes.maxForce));
		Assert.True(sounds.brakesound.activeSelf);
		Run(.5f);
		Assert.True(sounds.brakesound.activeSelf);
		// Half a second of braking leaves the train well above one tenth, so the squeal goes on.
		Assert.InRange(Cart(controller).GetComponent<Rigidbody>().velocity.magnitude, 1.9f, 2.6f);
		controller.brakesNo();
		Assert.All(Tracks(), t => Assert.Equal(0, t.brakes.maxForce));
		Assert.False(sounds.brakesound.activeSelf);
		sounds.activateBrakesound();
		Run(Frame);
		// With the brakes released, a request for the brake sound leaves it off.
		Assert.False(sounds.brakesound.activeSelf);
	}

	[Fact]
	public void LeverSwitchesOnlyOnTheSwitchersTrackAndOnceEachWay()
	{
		var controller = Level(0);
		var cart = Cart(controller);
		// FindGameObjectsWithTag keeps creation order, and Scenes makes the main track first, so
		// index 1 is the switch track.
		var switchTrack = GameObject.FindGameObjectsWithTag("track")[1];
		var switcher = switchTrack.GetComponent<TrackSwitcher>();
		cart.position = switchTrack.transform.position;
		controller.slider2.value = .8f;
		// Output is captured because Send writes a script's exception out instead of throwing it,
		// so only the log shows a failing message.
		var stdout = Console.Out;
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		Run(Frame);
		Console.SetOut(stdout);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Same(switcher, controller.switcher);
		// The switcher is picked up at the switch point, but its branch changes only once the cart
		// runs on the switcher's own track.
		Assert.Equal(0, switcher.branch);
		cart.GetComponent<TrackCart>().CurrentTrack = switchTrack.GetComponent<Track>();
		Run(Frame);
		Assert.Equal(1, switcher.branch);
		controller.slider2.value = .2f;
		Run(Frame);
		Assert.Equal(0, switcher.branch);
		// After a switch from outside, the lever still at .2 does not switch back; only middle()
		// followed by a new move to .2 does.
		switcher.Switch(1);
		Run(Frame);
		Assert.Equal(1, switcher.branch);
		controller.middle();
		Run(Frame);
		controller.slider2.value = .2f;
		Run(Frame);
		Assert.Equal(0, switcher.branch);

		// A switch collider marked detach clears the controller's switcher when the cart reaches
		// it at x 40.
		Trigger(Make("detach point", x: 40), 1).gameObject.AddComponent<SwithTrackCollider>().detach = true;
		cart.position = new Vector3(40, 0, 0);
		Run(Frame);
		Assert.Null(controller.switcher);
	}

	[Fact]
	public void PassengersBoardAtTheStartStationWhileTheTrainStands()
	{
		var controller = Level(0);
		var station = Find<StartCheck>();
		var ui = Find<gameplayUI>();
		var passenger = station.pub.transform.GetChild(0);
		controller.slider.value = 1;
		// Stopping on the start platform hides the game panel, moves the camera to the station
		// view and sends passenger 1 walking to door 1.
		Program.DriveTo(controller, 25);
		Assert.False(ui.gamepanel.activeSelf);
		Assert.Equal(station.campos.transform.position, Camera.main.transform.position);
		Assert.Equal("walk", passenger.GetComponent<Animator>().state);
		Assert.Equal("door 1", passenger.GetComponent<PublicMove>().Door.tag);
		// After four seconds both passengers have left the pub, the game panel and camera are back
		// and the station is switched off.
		Run(4);
		Assert.Equal(0, station.pub.transform.childCount);
		Assert.True(ui.gamepanel.activeSelf);
		Assert.Equal(new Vector3(0, 5, -10), Camera.main.transform.position);
		Assert.False(station.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void ArrivalAfterTheStartStationCompletesTheLevel()
	{
		var controller = Level(0);
		LevelManager.currlevel = 1;
		var station = Find<EndCheck>();
		int ads = AdsManager.Instance.interstitials;
		Cart(controller).position = station.transform.position;
		// While the start station is still on, standing in the end station leaves the camera where
		// it is.
		Run(1);
		Assert.Equal(new Vector3(0, 5, -10), Camera.main.transform.position);
		// Switching the start station off, as boarding does, lets the end station act on the next
		// step.
		station.start.SetActive(false);
		Run(Frame);
		var passenger = station.pub.transform.GetChild(1);
		Assert.Equal(station.campos.transform.position, Camera.main.transform.position);
		Assert.Equal(GameObject.FindGameObjectWithTag("door 2").transform.position, passenger.position, new Near());
		Assert.Equal("walk", passenger.GetComponent<Animator>().state);
		Run(3.5f);
		// With currlevel 1, completion saves level 2 and 100 coins and shows one interstitial,
		// counted against the value read before.
		Assert.Equal(new[] { 2, 100, ads + 1 }, new[] { PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("coins"), AdsManager.Instance.interstitials });
		Assert.True(station.companel.activeSelf);
		Assert.Equal(new Vector3(0, 5, -10), Camera.main.transform.position);
		Assert.False(station.transform.parent.gameObject.activeSelf);
		Assert.Equal("idle", passenger.GetComponent<Animator>().state);
		Assert.Equal(passenger.GetComponent<PublicMove>().drop.transform.position, passenger.position);
	}

	[Fact]
	public void CrashShowsTheExplosionOnceAndThenTheGameOverPanel()
	{
		var controller = Level(0);
		var ui = Find<gameplayUI>();
		var sounds = Find<soundmanager1>();
		// The wall's trigger of radius 1 at z 12 meets the cart's from z 10; the loop stops when
		// the game panel hides or the cart passes z 20.
		var wall = Trigger(Make("wall", z: 12), 1).gameObject.AddComponent<CollisionGameOver>();
		wall.gameover = ui.failedpanel;
		// The explosion template sits far off at x 100, so the tagged object at index 1 is the one
		// made at the crash.
		wall.explosion = Make("explosion", x: 100, tag: "explosion");
		int ads = AdsManager.Instance.interstitials;
		var cart = Cart(controller);
		controller.slider.value = 1;
		while (ui.gamepanel.activeSelf && cart.position.z < 20)
			Run(Frame);
		var camera = Camera.main.transform;
		Assert.False(ui.gamepanel.activeSelf);
		// The crash camera sits at (-5, 7, -5) from the cart and looks at it.
		Assert.Equal(cart.position + new Vector3(-5, 7, -5), camera.position, new Near());
		Assert.Equal((cart.position - camera.position).normalized, camera.forward, new Near());
		Assert.False(sounds.trainsound1.activeSelf);
		Assert.True(sounds.explosionsound.activeSelf);
		Assert.Equal(cart.position, GameObject.FindGameObjectsWithTag("explosion")[1].transform.position, new Near());
		// The game over panel comes between 3.5 and 4.1 seconds after the crash, with time stopped
		// and one interstitial shown.
		Run(3.5f);
		Assert.False(ui.failedpanel.activeSelf);
		Run(.6f);
		Assert.True(ui.failedpanel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(ads + 1, AdsManager.Instance.interstitials);

		// Steps still run Updates and triggers at time scale 0, so leaving and hitting the wall
		// again is checked and must not make a third explosion.
		cart.position = Vector3.zero;
		Run(Frame);
		cart.position = wall.transform.position;
		Run(Frame);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("explosion").Length);
	}

	[Fact]
	public void CrossingTurnsRedDrivesItsCarsAndTurnsGreenBehindTheLastCabin()
	{
		var controller = Level(0);
		var crossing = Trigger(Make("crossing", z: 12), 1).gameObject.AddComponent<crossing>();
		crossing.greenlight = Make("green", crossing.gameObject);
		crossing.redlight = Make("red", crossing.gameObject, active: false);
		// One car tagged traveltrain on one side and a plain car on the other, the second turned
		// 90 degrees about y.
		crossing.cars = new[] { Make("train car", x: 10, tag: "traveltrain"), Make("car", x: -10) };
		crossing.cars[1].transform.rotation = Quaternion.Euler(0, 90, 0);
		crossing.speed = 2;
		crossing.delayDestroy = 2;
		// The signal sits 6 ahead of the crossing, at world z 18, with a trigger of radius .5.
		Trigger(Make("signal", crossing.gameObject, z: 6), .5f).gameObject.AddComponent<signalEnable>();
		var cart = Cart(controller);
		controller.slider.value = 1;
		while (!crossing.redlight.activeSelf)
			Run(Frame);
		Assert.False(crossing.greenlight.activeSelf);
		Run(1);
		// A second after red, each car has moved about its speed of 2 along z, in opposite
		// directions.
		Assert.True(crossing.cars[0].transform.position.z > 1.9f && crossing.cars[1].transform.position.z < -1.9f);
		Run(1.1f);
		var stopped = crossing.cars[0].transform.position;
		Run(.5f);
		// About two seconds after red, the delayDestroy time, the first car no longer moves.
		Assert.Equal(stopped, crossing.cars[0].transform.position);
		Assert.False(crossing.greenlight.activeSelf);
		// The last cabin rides 8 behind the cart, so by cart z 27 it has reached the signal at 18.
		while (cart.position.z < 27)
			Run(Frame);
		Assert.True(crossing.greenlight.activeSelf);
		Assert.False(crossing.redlight.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndTheSoundsAndResumeUndoesIt()
	{
		var controller = Level(0);
		var ui = Find<gameplayUI>();
		var sounds = Find<soundmanager1>();
		int ads = AdsManager.Instance.interstitials;
		controller.slider.value = 1;
		Run(1);
		// Pausing shows an interstitial, hides the game panel and engine sound and stops time.
		ui.pause();
		Assert.Equal(ads + 1, AdsManager.Instance.interstitials);
		Assert.False(sounds.trainsound1.activeSelf || ui.gamepanel.activeSelf);
		Assert.True(ui.pausepanel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Sound requests made while paused have no effect.
		sounds.hornActive();
		sounds.activateBrakesound();
		sounds.activateTrainsound();
		Run(Frame);
		Assert.False(sounds.hornsound.activeSelf || sounds.brakesound.activeSelf || sounds.trainsound1.activeSelf);
		ui.resume();
		Assert.True(sounds.trainsound1.activeSelf && ui.gamepanel.activeSelf);
		Assert.False(ui.pausepanel.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MainMenuNextAndRestartLoadTheirScenes()
	{
		Level(0);
		LevelManager.currlevel = 0;
		var ui = Find<gameplayUI>();
		// Time is stopped first to show that restart, and later mainmenu, set the time scale back
		// to 1.
		Time.timeScale = 0;
		ui.restart();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		// The scene loads at once, so the gameplayUI found now belongs to the rebuilt scene.
		Assert.NotSame(ui, Find<gameplayUI>());
		Find<gameplayUI>().next();
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Time.timeScale = 0;
		Find<gameplayUI>().mainmenu();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HornSoundsUntilItIsLetGo()
	{
		Level(0);
		var sounds = Find<soundmanager1>();
		sounds.hornActive();
		Assert.True(sounds.hornsound.activeSelf);
		sounds.HornDeActivate();
		Assert.False(sounds.hornsound.activeSelf);
	}

	[Fact]
	public void CamerasFollowTheTrainZoomCycleViewsAndScrollTheArrow()
	{
		var cart = Cart(Level(0));
		var follow = Make("follow camera").AddComponent<camFollow>();
		follow.cameraTarget = cart;
		var pitched = Make("pitched camera").AddComponent<camFollow>();
		pitched.transform.rotation = Quaternion.Euler(30, 0, 0);
		pitched.cameraTarget = cart;
		// A scroll of -1 for five seconds pulls both follow cameras back, and +1 brings the first
		// one in.
		Input.SetAxis("Mouse ScrollWheel", -1);
		Run(5);
		Assert.Equal(new Vector3(0, .2f, -23.1f), follow.transform.position, new Near());
		Assert.Equal(Vector3.forward, follow.transform.forward, new Near());
		Assert.Equal(new Vector3(0, 11.45f, -20.08f), pitched.transform.position, new Near());
		Input.SetAxis("Mouse ScrollWheel", 1);
		Run(5);
		Input.SetAxis("Mouse ScrollWheel", 0);
		Assert.Equal(new Vector3(0, .2f, -9.6f), follow.transform.position, new Near());

		var views = Make("views").AddComponent<ChangeView>();
		views.cambtn = Make("camera button", active: false);
		views.cam = Make("view camera");
		views.pos = new[] { Make("view 0", x: 1), Make("view 1", x: 2), Make("view 2", x: 3) };
		var map = Make("map camera", y: 50).AddComponent<mapcam>();
		var arrow = Make("arrow");
		arrow.AddComponent<Renderer>();
		arrow.AddComponent<directionArrow>().scrollSpeed = 2;
		cart.position = new Vector3(3, 0, 7);
		// Half a second in, the view button is on and the map camera has not yet moved; by 1.2
		// seconds it is over the cart at height 50.
		Run(.5f);
		Assert.True(views.cambtn.activeSelf);
		Assert.Equal(new Vector3(0, 50, 0), map.transform.position);
		// The arrow texture's x offset is scrollSpeed times Time.time.
		Assert.Equal(2 * Time.time, arrow.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
		Run(.7f);
		Assert.Equal(new Vector3(3, 50, 7), map.transform.position);
		// changeView steps through the view points and wraps from the last back to 0.
		foreach (int i in new[] { 1, 2, 0 })
		{
			views.changeView();
			Assert.Equal(views.pos[i].transform.localPosition, views.cam.transform.localPosition);
		}
	}

	[Fact]
	public void AdsStartWithTheIdAndTheBannerComesTwoSecondsLater()
	{
		Level(0);
		int shown = UnityEngine.Advertisements.Advertisement.shown, banners = AdsManager.Instance.banners;
		// unityid is set before the first step, so Start can start the ad service with it and show
		// one ad.
		Make("ads").AddComponent<unityad>().unityid = "1234567";
		Run(Frame);
		Assert.Equal("1234567", UnityEngine.Advertisements.Advertisement.gameId);
		Assert.Equal(shown + 1, UnityEngine.Advertisements.Advertisement.shown);
		// The banner follows two seconds later: none by 1.55 seconds, one by 2.15.
		Run(1.5f);
		Assert.Equal(banners, AdsManager.Instance.banners);
		Run(.6f);
		Assert.Equal(banners + 1, AdsManager.Instance.banners);
	}

	[Fact]
	public void NextAfterALevelPickedInTheMenuPlaysTheFollowingLevel()
	{
		// Menu level 1 loads build index 2, one past the level number; next moves on to 3, whose
		// completion unlocks level 3.
		Menu().loadlevel(1);
		Run(Frame);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Find<gameplayUI>().next();
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Run(Frame);
		var station = Find<EndCheck>();
		station.start.SetActive(false);
		Cart(Find<trainController>()).position = station.transform.position;
		Run(3.5f);
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
	}
}

class Near : System.Collections.Generic.IEqualityComparer<Vector3>
{
	public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < .3f; }
	/// <summary>
	/// A constant hash puts every vector in one bucket, so comparisons fall through to the distance
	/// test in Equals.
	/// </summary>
	public int GetHashCode(Vector3 v) { return 0; }
}
