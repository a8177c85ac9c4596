using UnityEngine;

public class LevelManager : MonoBehaviour
{
    //this script is to handle some events not related to any event in particular.

    public static bool disableSpawns = false;
    /// <summary>
    /// Static, so the value carries across scene loads. OnEnable sets it back to 0 at the start of
    /// each run.
    /// </summary>
    public static float timeSurvived = 0;


    private void OnApplicationQuit()
    {
        disableSpawns = true;
    }

    private void Update()
    {
        //forgot qutting with esc was a thing, might as well keep it in :)
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Unscaled game time counted from when this object was enabled in the game scene.
        timeSurvived += Time.deltaTime;
    }

    private void OnEnable()
    {
        timeSurvived = 0;
    }

    private void OnDisable()
    {
        // Runs when the game scene unloads, before the death screen's Start reads the saved value.
        PlayerPrefs.SetFloat("timeSurvived", timeSurvived);
    }
}
