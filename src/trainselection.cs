/*
 * Train showroom. The static index i picks a campos entry that the camera eases toward, a cost,
 * and whether the train is owned. Ownership decides whether to show the level button or the lock,
 * buy button and price.
 */
using UnityEngine;

public class trainselection : MonoBehaviour {
	public GameObject[] campos;
	public GameObject cam;
	public GameObject lockimage;
	public GameObject levelbtn;
	public GameObject buybtn;
	private GameObject destination;
	public static int i=0;
	public int currTrainCost;
	// Use this for initialization
	void Start () {
		i = 0;
		destination = campos [0];
	}
	
	// Update is called once per frame
	void Update () {
		// A train is owned when the PlayerPrefs int "train"+i is 1; train 0 is seeded as owned by
		// mainMenu.
		if (PlayerPrefs.GetInt ("train" + i) == 1) {
			lockimage.SetActive (false);
			levelbtn.SetActive (true);
			buybtn.SetActive (false);
			FindObjectOfType<mainMenu>().costtext.transform.parent.gameObject.SetActive(false);
		} else {
			levelbtn.SetActive (false);
			lockimage.SetActive (true);
			buybtn.SetActive (true);
			FindObjectOfType<mainMenu>().costtext.transform.parent.gameObject.SetActive(true);
		}
		cam.transform.position = Vector3.Lerp (cam.transform.position, destination.transform.position, 1 * Time.deltaTime);
		cam.transform.rotation = destination.transform.rotation;
	
	}
	public void nexttrain()
	{
		// i stays within 0 to 3, so campos needs four entries.
		if (i < 3)
			i++;
		destination = campos [i];
		determineCost ();
	}
	public void prevtrain()
	{
		if (i > 0)
			i--;
		destination = campos [i];
		determineCost ();
	}
	public void determineCost()
	{
		if (i == 1)
			currTrainCost=300;
		else if (i == 2)
			currTrainCost=500;
		else if (i == 3)
			currTrainCost=700;
		else
			currTrainCost=0;

	}
	public void buyTrain()
	{
		// Buying deducts the cost and marks train i as owned; with too few coins nothing changes.
		if (currTrainCost <= PlayerPrefs.GetInt ("coins")) {
			int remcoins=PlayerPrefs.GetInt("coins");
			remcoins -= currTrainCost;
			PlayerPrefs.SetInt("coins", remcoins);
			PlayerPrefs.SetInt ("train" + i, 1);

		}
	}
}
