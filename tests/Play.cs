using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenFulcrum.Track;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty save with time running, on the scenes that the example builds.
public class Play
{
	protected const float Frame = .05f;

	public Play()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
	}

	protected static void Run(float seconds)
	{
		Program.Run(seconds);
	}

	protected static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	protected static mainMenu Menu()
	{
		SceneManager.LoadScene("menu");
		Run(Frame);
		return Find<mainMenu>();
	}

	// Level 1 with the train picked in the menu, after its first frame.
	protected static trainController Level(int train, string sound = "on")
	{
		PlayerPrefs.SetString("sound", sound);
		trainselection.i = train;
		SceneManager.LoadScene(1);
		Run(Frame);
		return Find<trainController>();
	}

	protected static Transform Cart(trainController controller)
	{
		return controller.transform.GetChild(0);
	}

	protected static Track[] Tracks()
	{
		return System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("track"), t => t.GetComponent<Track>());
	}
}
