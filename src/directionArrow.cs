using UnityEngine;

public class directionArrow : MonoBehaviour {
	public float scrollSpeed = 0.5F;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows with Time.time, so the texture scrolls scrollSpeed units per second.
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(scrollSpeed*Time.time, 0));
	}
}
