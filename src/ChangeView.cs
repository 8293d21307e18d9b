using UnityEngine;
using UnityEngine.UI;

public class ChangeView : MonoBehaviour
{
    public GameObject[] pos;
    public GameObject cambtn;
    public GameObject cam;
    int i;

    // Start is called before the first frame update
    void Start()
    {
        cambtn.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void changeView()
    {
        // Cycles i through 0, 1, 2 and back to 0, so pos needs at least three entries and any
        // extra are never used.
        if(i<2)
        {
            i = i + 1;
        }
        else
        {
            i = 0;
        }
        // Local pose is copied, so the viewpoints only line up if they share the camera's parent
        // space.
        cam.transform.localPosition = pos[i].transform.localPosition;

        cam.transform.localRotation = pos[i].transform.localRotation;
    }
}
