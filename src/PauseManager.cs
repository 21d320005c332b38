/*
 * Handles the pause menu settings. Start fills the resolution dropdown from the screen's supported
 * modes and selects the current one. The public handlers apply the chosen volume, fullscreen state
 * or resolution, or quit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    public Slider masterVolume;
    public Toggle fullscreen;
    public Dropdown resolutionDropdown;
    public int resolutionIndex;
    public Resolution[] resolutions;

    private void Start()
    {
        fullscreen.isOn = Screen.fullScreen;

        resolutions = Screen.resolutions;

        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            options.Add(ResToString(resolutions[i]));
        }
        resolutionDropdown.AddOptions(options);


        // Selects the mode matching the current width and height. If several modes share that
        // size, the last one wins, and with no match the dropdown keeps its default.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
            {
                resolutionDropdown.value = i;
            }
        }
    }
    public void SetResolution()
    {
        // The dropdown value indexes resolutions directly because Start added the options in the
        // same order.
        Screen.SetResolution(resolutions[resolutionDropdown.value].width, resolutions[resolutionDropdown.value].height, fullscreen.isOn);
    }

    string ResToString(Resolution res)
    {
        return res.width + " x " + res.height;
    }


    void Update()
    {

    }

    public void MasterVolume()
    {
        AudioListener.volume = masterVolume.value;
    }

    public void FullScreen(Toggle tog)
    {

        Debug.Log(tog.isOn);
        Screen.fullScreen = tog.isOn;
    }


    public void Quit()
    {
        Application.Quit();
    }

}
