/*
 * Converts a setting between its saved value and a slider position from 0 to 1. Start and Reset
 * turn a value into a position, and ApplyChanges turns the position back into a value and saves it
 * as a float or an int according to useFloats.
 */
using UnityEngine;

/// <summary>
/// A developer setting on a slider, saved under settingName when applied.
/// </summary>
public class SliderWidget : MonoBehaviour
{
    public string settingName;
    public bool useFloats;
    public float minValue;
    public float maxValue = 1f;
    public float defaultValue;
    public UISlider slider;

    [HideInInspector]
    public float currFloatValue;
    [HideInInspector]
    public int currIntValue;

    void Start()
    {
        float saved = useFloats ? KeychainPrefs.GetFloat(settingName, defaultValue) : KeychainPrefs.GetInt(settingName, (int)defaultValue);
        // With minValue 0 and maxValue 10, a saved 5 puts the slider at 0.5; maxValue must differ
        // from minValue.
        slider.sliderValue = (saved - minValue) / (maxValue - minValue);
    }

    public void Reset()
    {
        slider.sliderValue = (defaultValue - minValue) / (maxValue - minValue);
    }

    public void ApplyChanges()
    {
        currFloatValue = minValue + slider.sliderValue * (maxValue - minValue);
        // Computed in float mode too: slider 0.25 over 0 to 10 gives 2.5, which RoundToInt rounds
        // to the even 2.
        currIntValue = Mathf.RoundToInt(currFloatValue);
        if (useFloats)
        {
            KeychainPrefs.SetFloat(settingName, currFloatValue);
        }
        else
        {
            KeychainPrefs.SetInt(settingName, currIntValue);
        }
    }
}
