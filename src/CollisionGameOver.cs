/*
 * Ends the run when a collider tagged train enters this trigger. It hides the gameplay panel,
 * moves the main camera to watch the train, switches to the explosion sound and spawns an
 * explosion, then after four seconds shows the game over panel and pauses time.
 */
using UnityEngine;

public class CollisionGameOver : MonoBehaviour
{
    public GameObject gameover;
    public GameObject explosion;

    bool once;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void OnTriggerEnter(Collider hit)
    {
        if(hit.tag=="train")
        {
            // once stops the crash sequence from running again if more train colliders enter.
            if(!once)
            {
                FindObjectOfType<gameplayUI>().gamepanel.SetActive(false);
                Transform train = GameObject.FindGameObjectWithTag("train").transform;
                Camera.main.transform.position = new Vector3(train.position.x-5, train.position.y+7, train.position.z-5);
                Camera.main.transform.LookAt(train.position);
                FindObjectOfType<soundmanager1>().deactivateAllsound();
                FindObjectOfType<soundmanager1>().activateExplosionsound();

                // Detaching keeps the camera at this crash view if its old parent keeps moving.
                Camera.main.transform.parent = null;
                Invoke("panelActive", 4f);

                Instantiate(explosion, hit.transform.position, hit.transform.rotation);
                once = true;
            }
        }
    }

    void panelActive()
    {
        AdsManager.Instance.ShowInterstitial();
        Time.timeScale = 0;
        gameover.SetActive(true);
    }
}
