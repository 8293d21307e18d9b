/*
 * Sound switchboard in which each sound is a GameObject whose activation plays or stops it. The
 * activate methods check the sound preference, while the deactivate methods do not. Train sounds
 * pick their object from trainselection.i, which is a static.
 */
using UnityEngine;

public class soundmanager1 : MonoBehaviour {
	public GameObject hornsound;
	public GameObject trainsound1;
	public GameObject trainsound2;
	public GameObject brakesound;
	public GameObject explosionsound;
	// Use this for initialization
	void Start () {

		// With sound off, everything is silenced at start.
		if (PlayerPrefs.GetString ("sound") == "off") {
			deactivateAllsound();
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// While time is paused, the horn, first train and brake sounds are forced off every frame.
		if (Time.timeScale == 0) {
			hornsound.SetActive(false);
			trainsound1.SetActive(false);
			brakesound.SetActive(false);
		}
	
	}
	public void hornActive()
	{
		if (PlayerPrefs.GetString ("sound") == "on")
			hornsound.SetActive (true);

	}
	public void HornDeActivate()
	{
		hornsound.SetActive (false);
	}
	public void activateTrainsound()
	{
		if (PlayerPrefs.GetString ("sound") == "on") {
			// Trains 0 and 1 use trainsound1, and trains 2 and 3 use trainsound2.
			if(trainselection.i <=1)
				trainsound1.SetActive (true);
			else
				trainsound2.SetActive (true);
		}

	}
	public void deactivateTrainsound()
	{
		if(trainselection.i <=1)
			trainsound1.SetActive (false);
		else
			trainsound2.SetActive (false);

	}
	public void activateBrakesound()
	{
		if (PlayerPrefs.GetString ("sound") == "on")
			brakesound.SetActive (true);
	}
	public void deactivateBrakesound()
	{
		brakesound.SetActive (false);

	}
	public void activateExplosionsound()
	{
		if (PlayerPrefs.GetString ("sound") == "on")
			explosionsound.SetActive (true);
	}
	public void deactivateExplosionsound()
	{
		explosionsound.SetActive (false);
	}
	public void activateAllsound()
	{
		if (PlayerPrefs.GetString ("sound") == "on") {
			hornsound.SetActive(true);
			trainsound1.SetActive(true);
			brakesound.SetActive(true);
			explosionsound.SetActive(true);
		}

	}
	public void deactivateAllsound()
	{
		hornsound.SetActive(false);
		trainsound1.SetActive(false);
		brakesound.SetActive(false);
		explosionsound.SetActive(false);

	}
}
