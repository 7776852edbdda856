using UnityEngine;

public class fallingplat : MonoBehaviour
{
    public GameObject player;
    public GameObject tilemap;
    private Rigidbody2D rb;
    private BoxCollider2D box;
    private Rigidbody2D playerrb;
    private BoxCollider2D playerbox;
    public bool started;
    // Start is called before the first frame update
    void Start()
    {
        // These read the platform's own components, not the player's, so the boxcast below is from
        // the platform's bounds.
        playerrb = gameObject.GetComponent<Rigidbody2D>();
        playerbox = gameObject.GetComponent<BoxCollider2D>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        box = gameObject.GetComponent<BoxCollider2D>();
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.gameObject == player)
        {
            update();
        }
        else
        if(other.collider.gameObject == tilemap){
            // Turns into a trigger on hitting the tilemap so it falls through the ground.
            box.isTrigger = true;
        }
    }
    public void update()
    {
        started = true;
        // Velocity drops by about 1 more each call, so the fall speeds up steadily.
        rb.velocity = new Vector2(0,-1 + rb.velocity.y + Time.deltaTime/2);
        updateplayerpos();
        // Reschedules itself every 0.02 seconds with no stop, so the fall never ends once started.
        Invoke("update",0.02f);
    }
    void updateplayerpos()
    {
        if(Physics2D.BoxCast(playerbox.bounds.center, playerbox.bounds.size, 0.25f, Vector2.down, 0.01f) == false && Input.GetAxis("Jump") != 1)
        {
            // Pulls the player down at the platform's speed unless jump is held, keeping them on
            // the falling platform.
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(player.GetComponent<Rigidbody2D>().velocity.x, -1 + rb.velocity.y + Time.deltaTime/2);
        }
    }
}
