/*
 * Sends thingtomove's moveingplatform off in its set direction, starting its back-and-forth cycle,
 * when the player enters this trigger.
 */
using UnityEngine;

public class startmovement : MonoBehaviour
{
    public GameObject player;
    public GameObject thingtomove;
    private moveingplatform mp;
    // Start is called before the first frame update
    private void Start()
    {
        mp = thingtomove.GetComponent<moveingplatform>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == player)
        {
            mp.resetturnaround();
        }
    }
}
