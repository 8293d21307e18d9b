using UnityEngine;

public class mapcam : MonoBehaviour {
	GameObject train;
	bool activate;
	// Use this for initialization
	void Start () {

		// The train is looked up after one second; until then Update leaves the camera still.
		Invoke ("setreference", 1);
	
	
	}
	
	// Update is called once per frame
	void Update () {
		if (activate) {
			// Follows the train on x and z only and keeps its own height.
			transform.position = new Vector3 (train.transform.position.x, transform.position.y, train.transform.position.z);

		}
	}
	void setreference()
	{
		activate = true;
		train = GameObject.FindGameObjectWithTag ("train");

	}
}
