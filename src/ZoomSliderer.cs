/*
 * When ChangedVectors is received, sets the SensivitySlider value to half of this slider's value,
 * e.g. 4 becomes 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomSliderer : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    void ChangedVectors()
    {
        GameObject.Find("SensivitySlider").GetComponent<Slider>().value = GetComponent<Slider>().value / 2;
    }
}
