using UnityEngine;

public class conveyor : MonoBehaviour
{
    public int leftorright;
    public GameObject player;
    private bettermovement bms;
    // Start is called before the first frame update
    private void Start()
    {
        bms = player.GetComponent<bettermovement>();
    }

    // Update is called once per frame
    private void Update()
    {
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            // Adds a constant horizontal push to player movement while they are in contact; it is
            // cleared on exit.
            bms.leftrightmod = leftorright;
        }
    }
    void OnCollisionExit2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            // Resets to 0 rather than a previous value, so overlapping conveyors cancel each other
            // on exit.
            bms.leftrightmod = 0;
        }
    }
}
