using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the bar image in a static field, so only one bar can exist. Calls made before this Start
/// runs will fail.
/// </summary>
public class InfectionBar : MonoBehaviour
{
    // Bar image
    private static Image GreenBarImage;

    public static void setFill(float val)
    {
        GreenBarImage.fillAmount = val;
    }

    public static float getFill()
    {
        return GreenBarImage.fillAmount;
    }

    // Start is called before the first frame update
    void Start()
    {
        GreenBarImage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
