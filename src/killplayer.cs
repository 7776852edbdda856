using UnityEngine;
using UnityEngine.SceneManagement;

public class killplayer : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == player)
        {
            // Reloads the current scene by name, restarting the level.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

}
