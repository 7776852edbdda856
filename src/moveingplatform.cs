/*
 * Moves the platform at a constant speed along a set direction and back, flipping every
 * whenturnaround/speed seconds as resetturnaround and turnaround schedule each other with Invoke.
 * A passive platform starts in Start; otherwise the first player contact starts it, and
 * startmovement can also call resetturnaround.
 */
using UnityEngine;

public class moveingplatform : MonoBehaviour
{
    public GameObject player;
    private Rigidbody2D rb;   
    private bool started;
    /// <summary>
    /// "up", "down" or "right"; any other value acts as left.
    /// </summary>
    public string direction;
    /// <summary>
    /// Distance covered per leg, not a time.
    /// </summary>
    public float whenturnaround;
    public float speed;
    public bool passivemove;
    // Start is called before the first frame update
    private void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        if(passivemove)
        {
            resetturnaround();
            Invoke("turnaround",whenturnaround/speed);
        }
        
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            // started makes only the first touch begin the cycle.
            if(started == false && passivemove == false)
            {
                started = true;
                resetturnaround();
                Invoke("turnaround",whenturnaround/speed);
            }
        }
    }
    public void resetturnaround()
    {
        if(direction == "up")
        {
            rb.velocity = Vector2.up * speed;
        }
        else
        if(direction == "down")
        {
            rb.velocity = Vector2.down * speed;
        }
        else
        if(direction == "right")
        {
            rb.velocity = Vector2.right * speed;
        }
        else
        {
            rb.velocity = Vector2.left * speed;
        }
        // Each leg covers whenturnaround units: 6 at speed 2 takes 3 s.
        Invoke("turnaround",whenturnaround/speed);
    }
    private void turnaround()
    {
        if(direction == "up")
        {
            rb.velocity = Vector2.down * speed;
        }
        else
        if(direction == "down")
        {
            rb.velocity = Vector2.up * speed;
        }
        else
        if(direction == "right")
        {
            rb.velocity = Vector2.left * speed;
        }
        else
        {
            rb.velocity = Vector2.right * speed;
        }
        Invoke("resetturnaround",whenturnaround/speed);
    }
}
