using UnityEngine;

public class jumpmodplat : MonoBehaviour
{
    public int newjumpforce;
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
            // Replaces jumpHeight while touching; exit always sets it back to 10, whatever value
            // it had before.
            bms.jumpHeight = newjumpforce;
        }
    }
    void OnCollisionExit2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            bms.jumpHeight = 10;
        }
    }
}
