using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches between the main and options panels by toggling which one is active.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject OptionsMenu;

    public void startGame()
    {
        //loads the game scene corresponding to the start button
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Only one panel is active at a time.
    /// </summary>
    public void loadOptions()
    {
        // turn off the current object and turn on the options input
        MainMenu.SetActive(false);
        OptionsMenu.SetActive(true);
    }

    public void backToMain()
    {
        //goes back to the main menu and deactive the options menu
        OptionsMenu.SetActive(false);
        MainMenu.SetActive(true);
    }

    public void exitGame()
    {
        Application.Quit();
    }
}
