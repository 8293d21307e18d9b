/*
 * Walks a passenger at one unit per second toward a target. Without a drop object it heads for the
 * door found by tag for door1 or door2, and it is destroyed when it enters that door's trigger.
 * With a drop object it walks to that point instead and switches to the idle animation on arrival.
 */
using UnityEngine;

public class PublicMove : MonoBehaviour
{
    public GameObject Door;
    public GameObject drop;

    public bool door1;
    public bool door2;

    private void OnEnable()
    {
        if(door1)
        {
            Door = GameObject.FindGameObjectWithTag("door 1");
        }
        // If both flags are set, door 2 wins because it is assigned last.
        if(door2)
        {
            Door = GameObject.FindGameObjectWithTag("door 2");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {
        if(drop==null)
        {
            transform.LookAt(Door.transform.position);
            transform.position = Vector3.MoveTowards(transform.position, Door.transform.position, 1f * Time.deltaTime);
        }
        else
        {
            transform.LookAt(drop.transform.position);
            transform.position = Vector3.MoveTowards(transform.position, drop.transform.position, 1f * Time.deltaTime);

            if (transform.position==drop.transform.position)
            {
                GetComponent<Animator>().Play("idle");
            }
        }
       
       
    }

    private void OnTriggerEnter(Collider hit)
    {
        if(hit.tag=="door 1" || hit.tag=="door 2")
        {
            if(drop==null)
            {
                Destroy(gameObject);
            }
        }
        
    }
}
