using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class playbutton : MonoBehaviour
{
   public Button yourButton;
   // Start is called before the first frame update
    private void Start()
    { 
        // Hooks the click here rather than in the Inspector.
        yourButton.GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    private void TaskOnClick(){
        // The scene name must match a scene in the build settings.
        SceneManager.LoadScene("Tutorialpt1");
    }
}
