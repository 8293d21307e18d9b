/*
 * Handles a train stopping inside this trigger. Once the train is almost still and the start
 * object is inactive, it moves the main camera to a fixed view and sends every passenger child of
 * pub walking from its door. Three seconds later it restores the camera and disables the parent
 * object. When isend is set, it also advances the saved level and coins and shows the completion
 * panel.
 */
using UnityEngine;

public class EndCheck : MonoBehaviour
{
    public GameObject campos;
    public GameObject start;
    public GameObject companel;
    public GameObject pub;

    bool once;
    Vector3 lastpos;
    Quaternion lastrot;

    public bool isend;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    private void OnEnable()
    {
        // Reset on each enable so the stop sequence can run again after the object is reactivated.
        once = false;
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void OnTriggerStay(Collider hit)
    {
        if(hit.tag=="train")
        {
            // Below 0.1 units per second counts as stopped; OnTriggerStay keeps checking each
            // physics step until then.
            if (hit.GetComponent<Rigidbody>().velocity.magnitude < 0.1f)
            {
                if(!once)
                {
                    if(!start.activeSelf)
                    {
                        // Saved so levelComplete can put the camera back afterwards.
                        lastpos = Camera.main.transform.position;
                        lastrot = Camera.main.transform.rotation;

                        Camera.main.transform.position = campos.transform.position;
                        Camera.main.transform.rotation = campos.transform.rotation;

                        for (int i = 0; i < pub.transform.childCount; i++)
                        {
                            pub.transform.GetChild(i).gameObject.SetActive(true);
                            pub.transform.GetChild(i).GetComponent<PublicMove>().enabled = true;

                            // Door is assigned in PublicMove.OnEnable, which the activation above
                            // runs when the child or its component was off.
                            pub.transform.GetChild(i).position = pub.transform.GetChild(i).GetComponent<PublicMove>().Door.transform.position;
                            pub.transform.GetChild(i).rotation = pub.transform.GetChild(i).GetComponent<PublicMove>().Door.transform.rotation;

                            pub.transform.GetChild(i).GetComponent<Animator>().Play("walk");
                        }

                        Invoke("levelComplete", 3f);
                        once = true;
                    }
                    
                }
            }
        }
    }

    void levelComplete()
    {
        if(isend)
        {
            // Saves the next level number; for example, currlevel 3 stores 4.
            PlayerPrefs.SetInt("level", LevelManager.currlevel + 1);

            int coins = PlayerPrefs.GetInt("coins");
            coins = coins + 100;
            PlayerPrefs.SetInt("coins", coins);

            AdsManager.Instance.ShowInterstitial();
            companel.SetActive(true);
        }

        Camera.main.transform.position = lastpos;
        Camera.main.transform.rotation = lastrot;

        // Disabling the parent ends this stop; reactivating it runs OnEnable and clears once.
        transform.parent.gameObject.SetActive(false);
    }
}
