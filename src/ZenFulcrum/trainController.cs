/*
 * Drives the train from UI controls each frame. The throttle slider sets the target speed and
 * force on the acceleration of every object tagged "track", and the brake buttons set their brake
 * force. A second slider throws the current TrackSwitcher, which is assigned from outside by
 * switch-point triggers. The first child's Rigidbody supplies both the speed readout and the sound
 * volumes.
 */
using UnityEngine;
using ZenFulcrum.Track;
using UnityEngine.UI;

namespace ZenFulcrum {
namespace Track {
public class trainController : MonoBehaviour {
soundmanager1 sound;
public Text speed;
	public float maxspeed;
	public float force;
	public float brakeforce=.5f;
	bool right = true;
	bool left = true;
	public GameObject[] tracks;
	public GameObject brake;
	public Slider slider;
	public Slider slider2;
	public TrackSwitcher switcher;
	public bool onceBrelease;
	public bool reverse;
	bool isbpressed;
	// Use this for initialization
	void Start () {
		brake.SetActive (true);
		slider2.value = .5f;
		sound = FindObjectOfType<soundmanager1> ();
		tracks = GameObject.FindGameObjectsWithTag ("track");

	}
	
	// Update is called once per frame
	void Update () {
		// The readout is the speed magnitude times ten, truncated, so 2.37 shows 23.
		speed.text = ((int)(transform.GetChild(0).GetComponent<Rigidbody>().velocity.magnitude*10)).ToString();

		if (!isbpressed) {
			sound.deactivateBrakesound();		
		}

		sound.brakesound.GetComponent<AudioSource> ().volume = transform.GetChild (0).GetComponent<Rigidbody> ().velocity.magnitude;
		sound.trainsound1.GetComponent<AudioSource> ().volume =1f-(1/transform.GetChild (0).GetComponent<Rigidbody> ().velocity.magnitude);
		sound.trainsound2.GetComponent<AudioSource> ().volume =1f-(1/transform.GetChild (0).GetComponent<Rigidbody> ().velocity.magnitude);

		// When the train is nearly stopped with the throttle at zero, a holding brake of 0.5 is
		// set on every track. onceBrelease then lets the next throttle raise release that brake
		// just once.
		if (transform.GetChild (0).GetComponent<Rigidbody> ().velocity.magnitude < 1 && slider.value==0) {
			sound.deactivateTrainsound();
			for(int i=0;i<tracks.Length;i++)
				tracks[i].GetComponent<Track>().brakes.maxForce=.5f;
			onceBrelease=true;

		}
		if (onceBrelease && slider.value >0) {
			sound.activateTrainsound();
			for(int i=0;i<tracks.Length;i++)
				tracks[i].GetComponent<Track>().brakes.maxForce=0f;
			onceBrelease=false;
			
		}
		// Target speed scales with the slider: a value of 0.5 with maxspeed 20 gives 10.
		for(int i=0;i<tracks.Length;i++)
			tracks[i].GetComponent<Track>().acceleration.targetSpeed=slider.value*maxspeed;
		for(int i=0;i<tracks.Length;i++)
				tracks[i].GetComponent<Track>().acceleration.maxForce=slider.value*force;

		// A value below 0.4 selects switch side 0 and one above 0.6 selects side 1, but only while
		// the cart is on the switcher's own track. The left and right flags stop the same side
		// from firing every frame until the slider returns to exactly 0.5, as middle() sets it.
		if (slider2.value < .4f && switcher != null && transform.GetChild (0).GetComponent<TrackCart> ().CurrentTrack == switcher.GetComponent<Track>() && right) {
			switcher.Switch (0);
			left = true;
			right=false;
		} else if (slider2.value > .6f && switcher != null && transform.GetChild (0).GetComponent<TrackCart> ().CurrentTrack == switcher.GetComponent<Track>() && left) {
					switcher.Switch (1);
					left = false;
					right=true;
		} else if(slider2.value==.5f)
			{
				right = left = true;
					
			}

	}
	public void brakesYes()
	{
		for(int i=0;i<tracks.Length;i++)
		{
			tracks[i].GetComponent<Track>().brakes.maxForce=brakeforce;
			slider.value=0;
		}
		if(transform.GetChild(0).GetComponent<Rigidbody>().velocity.magnitude>.1)
			sound.activateBrakesound ();
		isbpressed = true;

	}
	public void brakesNo()
		{
			for(int i=0;i<tracks.Length;i++)
		{
			tracks[i].GetComponent<Track>().brakes.maxForce=0;
		}
			if(transform.GetChild(0).GetComponent<Rigidbody>().velocity.magnitude>.1)
				sound.deactivateBrakesound ();
			isbpressed = false;
		
	}
	public void middle()
	{
		slider2.value = .5f;	
	}
}

} //namespace
} //namespace
