/*
 * Level-crossing trigger. A train entering turns the red light on and starts the cars moving:
 * those tagged traveltrain go along this object's forward and the others go the opposite way,
 * until destry clears activate after delayDestroy seconds.
 */
using UnityEngine;

public class crossing : MonoBehaviour {
	public GameObject[] cars;
	public GameObject greenlight;
	public GameObject redlight;
	public float speed;
	public int delayDestroy=10;
	bool activate;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (activate) {
			for(int i=0;i<cars.Length;i++)
			{
				if(cars[i].tag=="traveltrain")
					cars[i].transform.Translate(transform.forward*speed * Time.deltaTime, Space.World);
				else
					cars[i].transform.Translate(-transform.forward*speed * Time.deltaTime, Space.World);


			}
			Invoke("destry",delayDestroy);


		}
	}
	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "train") {
			// greenlight is only touched when redlight is set.
			if(redlight!=null){
				redlight.SetActive(true);
				greenlight.SetActive(false);
			}
			activate=true;
		}
	}
	void reanable()
	{
	}
	void destry()
	{
		activate = false;
	}
}
