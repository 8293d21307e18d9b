using UnityEngine;

public class signalEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider hit)
	{
		// Once the train's last cabin passes, the parent crossing switches back to green.
		if(hit.tag=="lastcabin")
		{
			print ("hit");
			transform.parent.GetComponent<crossing>().greenlight.SetActive(true);
			transform.parent.GetComponent<crossing>().redlight.SetActive(false);

		}
	}
}
