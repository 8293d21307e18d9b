using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static int currlevel;
    public GameObject [] levels;
    public GameObject[] trains;
    
    // Start is called before the first frame update
    void Start()
    {
        // trainselection.i must be a valid index into trains, or no train starts.
        trains[trainselection.i].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ActivateLevel(int index)
    {
        levels[index].SetActive(true);
    }
}
