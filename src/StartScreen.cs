/*
 * Handlers for the menu buttons. StartPressed only sets the animator's Start flag, and the other
 * methods load scenes by name or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{
    public Animator anim;



    public void StartPressed()
    {
        anim.SetBool("Start", true);
    }

    public void GameStart()
    {
        // LoadScene by name needs the scene to be listed in the build settings.
        SceneManager.LoadScene("level");
    }

    public void Back()
    {
        SceneManager.LoadScene("StartScreen");
    }

    public void Information()
    {
        SceneManager.LoadScene("Information");
    }

    public void HighScore()
    {
        SceneManager.LoadScene("Highscore");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
