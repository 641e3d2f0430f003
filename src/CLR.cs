/*
 * Toggles the grayscale effect on the camera named Main Camera, and dims the first child's text to
 * half opacity while grayscale is on.
 */
using UnityEngine;

public class CLR : MonoBehaviour
{

    void CLRCam()
    {
        GameObject.Find("Main Camera").GetComponent<CC_Grayscale>().enabled = !GameObject.Find("Main Camera").GetComponent<CC_Grayscale>().enabled;

        if (GameObject.Find("Main Camera").GetComponent<CC_Grayscale>().enabled)
        {
            transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color = new Color(255, 255, 255, 0.5f);
        }
        else
        {
            transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color = new Color(255, 255, 255, 1);
        }
    }
}
