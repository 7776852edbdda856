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
        playerrb = player.GetComponent<Rigidbody2D>();
        playerbox = player.GetComponent<BoxCollider2D>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        box = gameObject.GetComponent<BoxCollider2D>();
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.gameObject == player && !started)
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
        // Reschedules itself every 0.02 seconds until the platform lands on the tilemap; then it falls on
        // at its last speed.
        if (!box.isTrigger)
        {
            Invoke("update",0.02f);
        }
    }
    void updateplayerpos()
    {
        if(Physics2D.BoxCast(playerbox.bounds.center, playerbox.bounds.size, 0.25f, Vector2.down, 0.01f, 1 << tilemap.layer) == false && Input.GetAxis("Jump") != 1)
        {
            // Pulls the player down at the platform's speed when nothing of the ground's layer is under
            // them, unless jump is held, keeping them on the falling platform.
            playerrb.velocity = new Vector2(playerrb.velocity.x, -1 + rb.velocity.y + Time.deltaTime/2);
        }
    }
}
