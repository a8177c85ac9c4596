using TMPro;
using UnityEngine;

/// <summary>
/// Drains the bar and shows the remaining time. The player is killed when that time rounds to 0.
/// </summary>
public class UIControl : MonoBehaviour
{
    public TextMeshProUGUI TimerText;

    private float timeLeft = 0;
    private float infectionRate;
    private float cur_fill;

    GameObject player; // Player GameOBject
    Player pScript; // Player Script

    [Range(0.0f, 10.0f)]
    public float infectionPerSecond;

    // Start is called before the first frame update
    void Start()
    {
        InfectionBar.setFill(1.0f);

        // Player object and its corresponding script
        // FindObjectOfType didn't work for some reason
        player = GameObject.Find("Player");
        pScript = player.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {

        // Drops infectionPerSecond percent every second
        infectionRate = infectionPerSecond / 100;

        cur_fill = InfectionBar.getFill();
        InfectionBar.setFill(cur_fill - infectionRate * Time.deltaTime);

        // If infectionPerSecond is 0, this divides by zero.
        timeLeft = InfectionBar.getFill() / infectionRate;

        timeLeft = Mathf.Round(timeLeft);

        TimerText.text = "Time Until Ratification: " + timeLeft;

        // Kill is called every frame once this is true, because Update keeps running until the
        // scene changes.
        if (timeLeft <= 0)
        {
            pScript.Kill();
        }
    }

    // Increases the bar fill when called
    // adds +0.5f
    public void fillBar()
    {
        // fillAmount is clamped to 1.
        InfectionBar.setFill(InfectionBar.getFill() + 0.5f);
    }


}
