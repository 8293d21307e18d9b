using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameplayUI : MonoBehaviour {
	public GameObject gamepanel;
	public GameObject pausepanel;
	public GameObject companel;
	public GameObject failedpanel;

	public Text speed;
	soundmanager1 sound;
	// Use this for initialization
	void Start () {
		// Keeps the phone screen awake during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		sound = FindObjectOfType<soundmanager1>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void pause()
	{
		AdsManager.Instance.ShowInterstitial ();
		if (sound.trainsound1.activeSelf  || sound.trainsound2.activeSelf)
			sound.deactivateTrainsound ();
		gamepanel.SetActive (false);
		pausepanel.SetActive (true);
		// At timeScale 0, soundmanager1 also switches off engine, horn and brake sounds every
		// frame.
		Time.timeScale = 0;

	}
	public void resume()
	{
		sound.activateTrainsound ();
		pausepanel.SetActive (false);
		gamepanel.SetActive (true);
		Time.timeScale = 1;


	}
	public void mainmenu()
	{
		// timeScale survives scene loads, so it is restored before a paused game leaves the scene.
		Time.timeScale = 1;
		SceneManager.LoadScene ("menu"); 

	}
	public void next()
	{
		// Level scenes start at build index 1, as in loadlevel, so the next level loads currlevel+1.
		LevelManager.currlevel++;
		print (LevelManager.currlevel);
		SceneManager.LoadScene (LevelManager.currlevel + 1); 
	}
	public void restart()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name); 

	}
}
