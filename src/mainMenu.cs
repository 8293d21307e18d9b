/*
 * Main menu controller. It seeds and reads PlayerPrefs for progress, coins and sound, and switches
 * between the main, train selection and level panels. It loads a level asynchronously while a
 * slider shows its progress. costtext is refreshed from the active trainselection, which also
 * toggles the text's parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class mainMenu : MonoBehaviour {

	public GameObject levelpanel;
	public GameObject mainmenu;
	public GameObject trainselection;
	public GameObject loadingpanel;
	public GameObject soundbtn;
	public GameObject menuMusic;
	public Sprite soundOnimage;
	public Sprite soundOffimage;
	public GameObject[] lockpanels;
	public Slider loadingSlider;
	AsyncOperation asy;
	public Text coinstext;
	public Text costtext;
	// Use this for initialization
	void Start () {
		// A first run, detected by a missing level key, starts at level 0 with no coins, train 0
		// owned and sound on.
		if (!PlayerPrefs.HasKey ("level")) {
			PlayerPrefs.SetInt ("level", 0);
			PlayerPrefs.SetInt ("coins", 0);
			PlayerPrefs.SetInt ("train"+0, 1);
			PlayerPrefs.SetString ("sound", "on");
		} 


		// The saved level counts unlocked panels: level 3 hides lockpanels 0 to 2, so the array
		// needs at least that many entries.
		for (int i = 0; i < PlayerPrefs.GetInt("level"); i++) {
			lockpanels [i].SetActive (false);
		}

		if(PlayerPrefs.GetString("sound")=="on")
		{
			soundbtn.GetComponent<Image>().sprite=soundOnimage;
			menuMusic.SetActive (true);
		}
		else
		{
			soundbtn.GetComponent<Image>().sprite=soundOffimage;
			menuMusic.SetActive (false);
		}
	}
	void Update ()
	{
		coinstext.text = PlayerPrefs.GetInt ("coins").ToString ();
		if (loadingpanel.activeSelf) {
			// asy is assigned only in loadlevel, which is also what shows this panel.
			loadingSlider.value = asy.progress;	
		}

		if (trainselection.activeSelf) {
			costtext.text = FindObjectOfType<trainselection>().currTrainCost.ToString();
			
		}
	}
	public void sound()
	{
		if (PlayerPrefs.GetString ("sound") == "on") {
			menuMusic.SetActive (false);
			soundbtn.GetComponent<Image> ().sprite = soundOffimage;
			PlayerPrefs.SetString ("sound", "off");
		} else {
			menuMusic.SetActive (true);
			soundbtn.GetComponent<Image> ().sprite = soundOnimage;
			PlayerPrefs.SetString ("sound", "on");
		}
	}
	public void selectLevel()
	{
		trainselection.SetActive (false);
		levelpanel.SetActive (true);

	}
	public void loadlevel(int index)
	{
		LevelManager.currlevel = index;
		loadingpanel.SetActive (true);
		// Level scenes follow the menu in build order, so level 0 loads scene 1.
		asy = SceneManager.LoadSceneAsync (index + 1);
	}
	public void Play()
	{
		mainmenu.SetActive (false);
		trainselection.SetActive (true);


	}
	public void More()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void RateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.euro.train.simulator2017");
	}
	/// <summary>
	/// Only one sub-panel is closed per call.
	/// </summary>
	public void back()
	{
		if (levelpanel.activeSelf) {
			levelpanel.SetActive (false);
			mainmenu.SetActive (true);
		}
		else if (trainselection.activeSelf) {
			trainselection.SetActive (false);
			mainmenu.SetActive (true);
		}
	}
	public void exit()
	{
		Application.Quit();	

	}

}
