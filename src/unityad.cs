using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class unityad : MonoBehaviour {
	public string unityid;
	// Use this for initialization
	void Start () {
		// false turns test mode off.
		Advertisement.Initialize (unityid,false);
		// Waits frame by frame until an ad is ready, then shows one once.
		StartCoroutine (showad ());
		// The banner comes two seconds after start.
		Invoke ("showbanner",2);
	}
	void showbanner()
	{
		AdsManager.Instance.ShowSmartBannerAtTop ();

	
	}
	IEnumerator showad()
	{
		while (!Advertisement.IsReady())
			yield return null;
		Advertisement.Show();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
