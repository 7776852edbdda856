using UnityEngine;

public class camera : MonoBehaviour
{
    public GameObject player;
    private string cammode = "onplayer";

    // Update is called once per frame
    private void Update()
    {
        if (cammode == "onplayer")//camera modes, for testing probobly wont exitst in final game
        {
            // Offset of -10 on z keeps the camera in front of the 2D scene.
            gameObject.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - 10);
        }
    }
}
