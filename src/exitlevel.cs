/*
 * Loads the scene named by nextlvl when the assigned player object enters this object's trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class exitlevel : MonoBehaviour
{
    public GameObject player;
    public string nextlvl;

    private void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player)
        {
            SceneManager.LoadScene(nextlvl);
        }
    }
}
