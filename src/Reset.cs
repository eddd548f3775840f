using UnityEngine;
using UnityEngine.SceneManagement;

public class Reset : MonoBehaviour
{

    // Reset scène avec la touche espace
    void Update()
    {
        // Reloads the current scene by name to restart; timeScale is set back because it persists
        // across loads.
        if (Input.GetKeyDown("space"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            Time.timeScale = 1;
        }
    }
}
