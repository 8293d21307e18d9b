/*
 * Runs a station stop. When a tagged train rests inside this trigger, the game panel is hidden,
 * the main camera moves to campos and every child of pub starts walking. Once pub has no children
 * left, Update restores the panel and the saved camera pose and deactivates this object's parent.
 */
using UnityEngine;
using ZenFulcrum.Track;
public class StartCheck : MonoBehaviour {
	public GameObject campos;
	public GameObject pub;
	public GameObject gamepanel;
	bool once=false;
	bool start=false;
	Vector3 lastpos;
	Quaternion lastrot;
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		// Re-arms the stop so the next enable can trigger it again.
		once = false;
	}

	// Update is called once per frame
	void Update () {
		if (pub.transform.childCount == 0) {
			reset ();
		}
	}
	void OnTriggerStay(Collider hit)
	{

		if (hit.tag == "train") {
			if (hit.GetComponent<Rigidbody> ().velocity.magnitude < .1f && !once) {
				gamepanel.SetActive(false);
				lastpos = Camera.main.transform.position;
				lastrot = Camera.main.transform.rotation;
				Camera.main.transform.position = campos.transform.position;
				Camera.main.transform.rotation = campos.transform.rotation;
				movePublic ();
				once = true;
			}
		}
	}
	void movePublic()
	{
		for (int i = 0; i < pub.transform.childCount; i++) {
			pub.transform.GetChild (i).GetComponent<PublicMove> ().enabled = true;
			pub.transform.GetChild(i).GetComponent<Animator>().Play("walk");

		}
	
	}
	void reset()
	{
	
		gamepanel.SetActive (true);
		Camera.main.transform.position = lastpos;
		Camera.main.transform.rotation = lastrot;
		transform.parent.gameObject.SetActive (false);
	
	}
}
