/*
 * Copies the slider's current value into the label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITestValue : MonoBehaviour 
{

    public Slider slider;

    public Text value;
    public void SliderChange()
    {
        value.text = "" + slider.value;
    }
}
