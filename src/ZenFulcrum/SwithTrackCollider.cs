using UnityEngine;

namespace ZenFulcrum {
namespace Track {
/// <summary>
/// Attached to switch point gameobject.
/// </summary>
public class SwithTrackCollider : MonoBehaviour {
	public bool detach;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "train") {
			// A switch point hands the controller its TrackSwitcher; a detach point clears the
			// reference.
			if(!detach)
				FindObjectOfType<trainController> ().switcher = transform.parent.GetComponent<TrackSwitcher>();
			else
				FindObjectOfType<trainController>().switcher = null;
		}
	}
}

} //namespace
} //namespace
