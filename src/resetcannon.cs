using UnityEngine;

public class resetcannon : MonoBehaviour
{
    private Transform trans;
    private BoxCollider2D box;
    // Start is called before the first frame update
    private void Start()
    {
        box = GetComponent<BoxCollider2D>();
        trans = GetComponent<Transform>();
    }

    // FixedUpdate is called once per physics step
    private void FixedUpdate()
    {
        // Falls at 5 units per second regardless of step length, since it is scaled by
        // fixedDeltaTime.
        trans.Translate(Vector3.down * Time.fixedDeltaTime * 5);
    }
}
