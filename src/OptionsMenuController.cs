using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionsMenuController : MonoBehaviour
{
    //simple volume control script that was not necessary for the functionality of the game

    public AudioMixer mixer;
    public Slider volumeSlider;

    // Start is called before the first frame update
    void Start()
    {
        //restore the saved volume onto the slider
        volumeSlider.value = PlayerPrefs.GetFloat("masterVolume");
    }

    public void SetVolume()
    {
        //this sets the volume and also saves it
        mixer.SetFloat("masterVol", Mathf.Log10(volumeSlider.value) * 20);
        PlayerPrefs.SetFloat("masterVolume", volumeSlider.value);
    }

}
