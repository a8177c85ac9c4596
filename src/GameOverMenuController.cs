using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the time that LevelManager saved when the game scene ended.
/// </summary>
public class GameOverMenuController : MonoBehaviour
{
    public TextMeshProUGUI ScoreText;

    void Start()
    {
        //clear the map of upgrades
        foreach (GameObject clock in GameObject.FindGameObjectsWithTag("Clock"))
        {
            Destroy(clock);
        }

        foreach (GameObject power in GameObject.FindGameObjectsWithTag("Power"))
        {
            Destroy(power);
        }

        //"finalize" my score
        ScoreText.text = "You have survived: " + Mathf.Round(PlayerPrefs.GetFloat("timeSurvived")) + " seconds";
    }

    public void resetGame()
    {
        //replay the game from the start
        SceneManager.LoadScene("Game");
    }
    public void returnToTitle()
    {
        //return to the title screen
        SceneManager.LoadScene("TitleScreen");
    }

    public void exitGame()
    {
        //quit the game from here, basically equivalent to quit out in the other menu
        Application.Quit();
    }
}
