/*
 * Drives the player from input each physics step: running, one air dash that empties the cannon,
 * wall slides and wall jumps, and ground jumps. Landing restores the dash, but the cannon is
 * reloaded only by touching a spawned reset cannon, handled in OnTriggerEnter2D. Invoke callbacks
 * end dashes, wall-jump lockouts and the reset cooldown, and preaxis keeps last step's input so a
 * new press can be told from a held key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class bettermovement : MonoBehaviour
{
    private Rigidbody2D rb;
    private BoxCollider2D coll;
    [SerializeField] private LayerMask jumpableGround;
    [SerializeField] private LayerMask walljumpableGround;
    public float jumpHeight;
    public float speed;
    private bool isdashing;
    private bool dashagain;
    private bool iswalljumping;
    public float leftrightmod;
    private SpriteRenderer SR;
    public GameObject resetcannon;
    private bool isresettingcannon;
    public Sprite outofcannon;
    public Sprite incannonpic;
    /// <summary>
    /// Last physics step's Horizontal, Dash, Reset cannon and Jump axes, in that order; index 3
    /// lets a wall jump require a fresh press.
    /// </summary>
    private float[] preaxis = new float[4];
    /// <summary>
    /// Always 1 or -1, used as the sign of dash and wall-jump x speeds.
    /// </summary>
    private int facingright = 1;
    private bool incannon = true;
    // Start is called before the first frame update
    private void Start() //called once when game runs
    {
        coll = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        SR = GetComponent<SpriteRenderer>();
    }

    // FixedUpdate is called once per physics step
    private void FixedUpdate()
    {
        // Skipped while dashing or wall jumping, so input does not overwrite the velocity those
        // moves set.
        if (!isdashing && !iswalljumping)
        {
            float horizontal = Input.GetAxis("Horizontal");
            if (horizontal > 0f)
            {
                facingright = 1;
            }
            else
            if (horizontal < 0f)
            {
                facingright = -1;
            }
            if (IsGrounded() == false)//if the player is in the ari
            {
                // Air control is 65%: horizontal 1, speed 10 and leftrightmod 2 give 8.5 in the
                // air and 12 on the ground.
                rb.velocity = new Vector2(horizontal * speed * 0.65f + leftrightmod, rb.velocity.y);
            }
            else//normal
            {
                rb.velocity = new Vector2(horizontal * speed + leftrightmod, rb.velocity.y);
            }
        }

        // Needs the player airborne, dashagain restored by landing, and the cannon loaded; GetAxis
        // must be exactly 1.
        if (Input.GetAxis("Dash") == 1 && !isdashing && dashagain == true && IsGrounded() == false && incannon == true)//dash
        {
            isdashing = true;
            SR.sprite = outofcannon;
            incannon = false;
            rb.gravityScale = 0;
            if (Input.GetAxis("Jump") == 1)//if the player wants to dash diagonally up
            {
                rb.velocity = new Vector2(40 * facingright, 35);
            }
            else
            if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f)//if the player wants to dash up
            {
                rb.velocity = new Vector2(0, 35);
            }
            else
            {
                rb.velocity = new Vector2(40 * facingright, 0);
            }
            // After 0.3 s stopdashing halts the player, restores gravity and uses up the dash
            // until grounded.
            Invoke("stopdashing", 0.3f);
            preaxis[1] = Input.GetAxis("Horizontal");
        }

        if (isresettingcannon == false && Input.GetAxis("Reset cannon") == 1 && incannon == false)//spawn resetcannon
        {
            isresettingcannon = true;
            // Spawns 11 units above the player; the 5 s cooldown stops repeat spawns while the key
            // is held.
            Instantiate(resetcannon, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 11, gameObject.transform.position.z), Quaternion.identity);
            Invoke("resetcannontime", 5);
        }

        if (IsGrounded() == true)//checks if on ground
        {
            dashagain = true;
            isdashing = false;
            if (Input.GetAxis("Jump") == 1)//handles jumps
            {
                rb.velocity = new Vector2(0, jumpHeight);

                RaycastHit2D hit = Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.025f, jumpableGround);
                // Jumping off an unstarted fallingplat starts its fall.
                if (hit.collider.gameObject.name == "fallingplat" && hit.collider.gameObject.GetComponent<fallingplat>().started == false)
                {
                    hit.collider.gameObject.GetComponent<fallingplat>().update();
                }
            }
        }

        if (incannon == false && IsTouchingSide() == true)
        {
            // Wall slide: falling speed is capped at 5 while upward speed is left alone.
            rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -5, float.MaxValue));
            // Needs Jump newly pressed this step and the player more than 0.5 units above ground.
            if (Input.GetAxis("Jump") == 1 && NearGround() == false && preaxis[3] != 1)
            {
                iswalljumping = true;
                // Pushes away from the facing side: jumpHeight 10 while facing right gives (-10,
                // 6.67).
                rb.velocity = new Vector2(jumpHeight * -1 * facingright, jumpHeight / 1.5f);
                Invoke("walljumptimer", 0.2f);
            }
        }

        // Must stay last so the next step compares against this step's input.
        preaxis[0] = Input.GetAxis("Horizontal");
        preaxis[1] = Input.GetAxis("Dash");
        preaxis[2] = Input.GetAxis("Reset cannon");
        preaxis[3] = Input.GetAxis("Jump");
    }

    private bool IsGrounded()
    {
        // True when the collider box, cast 0.025 units down, hits jumpableGround.
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.025f, jumpableGround);
    }

    private bool NearGround()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.5f, jumpableGround);
    }

    private bool IsTouchingSide()
    {
        // Either side within 0.01 units of walljumpableGround counts.
        if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right, 0.01f, walljumpableGround))
        {
            return true;
        }
        else
        if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.left, 0.01f, walljumpableGround))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Instantiated copies get "(Clone)" appended to their name, so this matches spawned
        // objects whose source is named resetcannon.
        if (other.gameObject.name == "resetcannon(Clone)")
        {
            incannon = true;
            SR.sprite = incannonpic;
            Destroy(other.gameObject);
        }
    }

    private void stopdashing()
    {
        rb.velocity = new Vector2(0, 0);
        isdashing = false;
        dashagain = false;
        rb.gravityScale = 1;
    }
    private void resetcannontime()
    {
        isresettingcannon = false;
    }
    private void walljumptimer()
    {
        iswalljumping = false;
    }
}
