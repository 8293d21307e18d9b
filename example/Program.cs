// The start: does Unity's part (scenes, frames, button presses) and plays the menu and level 1 as a player would.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenFulcrum.Track;

public static class Program
{
	/// <summary>
	/// Length of one simulated frame in seconds; each Engine.Step advances Time.time by this times
	/// Time.timeScale.
	/// </summary>
	const float Frame = .05f;

	public static void Run(float seconds)
	{
		// Steps seconds / Frame times but at least once, so Run(1) is about twenty steps and
		// Run(Frame), or any shorter time, is exactly one.
		for (int i = 0; i < Math.Max(1, seconds / Frame); i++)
			Engine.Step(Frame);
	}

	static string Shown(params GameObject[] objects)
	{
		string shown = string.Join(", ", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
		// An empty join means none of the objects is active in the hierarchy, which prints as the
		// word nothing.
		return shown == "" ? "nothing" : shown;
	}

	static void Main()
	{
		// The sceneLoaded handler must be set before the first load, since LoadScene builds a
		// scene's objects only through it.
		Scenes.Register();
		SceneManager.LoadScene("menu");
		// One step sends Start and Update to the new menu scripts before their fields are read.
		Run(Frame);
		var menu = Object.FindObjectOfType<mainMenu>();
		var cam = Camera.main.transform;
		Console.WriteLine("menu: shown {0}; coins {1}; sound {2}, button {3}, music {4}; levels unlocked {5}", Shown(menu.mainmenu, menu.trainselection, menu.levelpanel),
			menu.coinstext.text, PlayerPrefs.GetString("sound"), menu.soundbtn.GetComponent<Image>().sprite, Shown(menu.menuMusic), PlayerPrefs.GetInt("level"));

		menu.Play();
		Run(1);
		var selection = Object.FindObjectOfType<trainselection>();
		Console.WriteLine("Play: shown {0}", Shown(menu.mainmenu, menu.trainselection));
		Action<string> showTrain = step => Console.WriteLine("{0}: train {1}, cost {2}, shown {3}; camera at {4}", step, trainselection.i, menu.costtext.text,
			Shown(selection.lockimage, selection.buybtn, selection.levelbtn, menu.costtext.transform.parent.gameObject), cam.position);
		selection.nexttrain();
		Run(1);
		showTrain("next train");
		selection.buyTrain();
		Run(Frame);
		Console.WriteLine("buy: coins {0}, train 1 owned {1}, shown {2}", menu.coinstext.text, PlayerPrefs.GetInt("train1"), Shown(selection.lockimage, selection.buybtn, selection.levelbtn));
		selection.prevtrain();
		Run(1);
		showTrain("previous train");
		menu.selectLevel();
		Console.WriteLine("select level: shown {0}", Shown(menu.mainmenu, menu.trainselection, menu.levelpanel));
		menu.loadlevel(0);
		Console.WriteLine("load level 1: shown {0}, progress {1}", Shown(menu.loadingpanel), menu.loadingSlider.value);
		// A load queued through LoadSceneAsync runs at the end of a step, so the scene below is
		// read after one.
		Run(Frame);
		Console.WriteLine("loaded scene {0} (build index {1}), currlevel {2}", SceneManager.GetActiveScene().name, SceneManager.GetActiveScene().buildIndex, LevelManager.currlevel);

		// Objects built during a load at the end of the last step missed its behaviour pass, so
		// this step is the one that sends them Start.
		Run(Frame);
		var controller = Object.FindObjectOfType<trainController>();
		var ui = Object.FindObjectOfType<gameplayUI>();
		var sounds = Object.FindObjectOfType<soundmanager1>();
		// The cart is the train's only child as Scenes builds it, so child 0 is the part that
		// moves along the track.
		var cart = controller.transform.GetChild(0);
		// The pub objects hold the passengers as children, so their child counts show who is still
		// there.
		var boarding = Object.FindObjectOfType<StartCheck>().pub.transform;
		var alighting = Object.FindObjectOfType<EndCheck>().pub.transform;
		Console.WriteLine("level: {0} running, speed {1}, engine sound {2}", controller.gameObject.name, ui.speed.text, Shown(sounds.trainsound1));
		controller.slider.value = 1;
		for (int second = 1; second <= 3; second++)
		{
			Run(1);
			Console.WriteLine("throttle 1, {0} s: speed text {1}, cart at z {2:F1}, engine sound {3} at volume {4:F2}", second, ui.speed.text, cart.position.z,
				Shown(sounds.trainsound1), sounds.trainsound1.GetComponent<AudioSource>().volume);
		}
		// The start platform's trigger (radius 6 at z 30) meets the cart's (radius 1) while the
		// cart is between z 23 and 37; braking starts once the cart passes z 25.
		DriveTo(controller, 25);
		Console.WriteLine("stopped at z {0:F1} in the start station: speed {1}; shown {2}; camera at {3}; passengers {4}", cart.position.z, ui.speed.text,
			Shown(ui.gamepanel), Camera.main.transform.position, boarding.childCount);
		// Four seconds give the passengers time to board before the counts are read.
		Run(4);
		Console.WriteLine("boarded: passengers {0}; shown {1}; camera at {2}; start station {3}", boarding.childCount, Shown(ui.gamepanel),
			Camera.main.transform.position, Object.FindObjectOfType<StartCheck>() == null ? "off" : "on");

		controller.slider.value = 1;
		// The end platform at z 70 meets the cart's trigger from z 63 on, and braking starts past
		// z 65.
		DriveTo(controller, 65);
		Console.WriteLine("stopped at z {0:F1} in the end station: camera at {1}; passengers out: {2}", cart.position.z, Camera.main.transform.position,
			States(alighting));
		Run(4);
		Console.WriteLine("3 s later: shown {0}; coins {1}; levels unlocked {2}; passengers {3}; camera at {4}; ads shown {5}", Shown(ui.companel, ui.gamepanel),
			PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("level"), States(alighting),
			Camera.main.transform.position, AdsManager.Instance.interstitials);
	}

	static string States(Transform passengers)
	{
		// Lists each passenger's last played Animator state, in child order.
		return string.Join(", ", Enumerable.Range(0, passengers.childCount).Select(i => passengers.GetChild(i).GetComponent<Animator>().state));
	}

	// Drives on until the cart passes z, then brakes until it stands.
	public static void DriveTo(trainController controller, float z)
	{
		var cart = controller.transform.GetChild(0);
		while (cart.position.z < z)
			Engine.Step(Frame);
		controller.brakesYes();
		// Waits for the speed to be exactly zero; the track cart clamps its last brake step so the
		// speed lands on zero.
		while (cart.GetComponent<Rigidbody>().velocity.magnitude > 0)
			Engine.Step(Frame);
		// brakesYes has set the throttle slider to 0, so releasing the brakes does not set the
		// cart going again.
		controller.brakesNo();
		// A last step lets the scripts react to the released brakes before the caller reads the
		// state.
		Run(Frame);
	}
}
