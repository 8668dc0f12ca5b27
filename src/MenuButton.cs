/*
 * Offers two public actions: load the scene named "main", or quit the application.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public void PlayGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
