/*
 * Acts as one quality-level button among sibling buttons. Start shows Txtrs[0] when MyValue
 * matches the stored Quality and Txtrs[1] otherwise, and greys out levels above the stored
 * QualityMax. A click on a level above QualityMax plays a negative sound and shows a refusal
 * message. Otherwise every sibling is reset through Clean, this button takes Txtrs[0], the engine
 * quality and the Quality pref are set, and a confirmation shows for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuallityClick : MonoBehaviour
{

    public RawImage MyImage;
    public Texture[] Txtrs;
    public int MyValue;


    // Use this for initialization
    void Start()
    {
        if (MyValue == PlayerPrefs.GetInt("Quality"))
        {
            MyImage.texture = Txtrs[0];
        }
        else
        {
            MyImage.texture = Txtrs[1];
        };

        if (MyValue > PlayerPrefs.GetInt("QualityMax")) {
            GetComponent<Text>().color = Color.gray;
            MyImage.color = Color.gray;
        }

    }


    void Clean()
    {
        MyImage.texture = Txtrs[1];
    }

    void ClickedMe()
    {
        if (PlayerPrefs.GetInt("QualityMax") >= MyValue)
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                // Clean reaches every child of the parent, this button included, so resetting
                // first and then setting Txtrs[0] below leaves only this button marked.
                transform.parent.GetChild(i).SendMessage("Clean");
            };
            // SetQualityLevel takes a zero-based index, so a MyValue of 3 selects index 2 while
            // the pref stores 3.
            QualitySettings.SetQualityLevel(MyValue - 1);
            PlayerPrefs.SetInt("Quality", MyValue);
            MyImage.texture = Txtrs[0];
            StartCoroutine(ClickCount());
        }
        else
        {
            StartCoroutine(FailClick());
        }
    }

    IEnumerator ClickCount()
    {
        GameObject.Find("MenuSounds").SendMessage("Click");
        GameObject.Find("AppText").GetComponent<Text>().text = "You changed quality level";
        yield return new WaitForSeconds(4);
        GameObject.Find("AppText").GetComponent<Text>().text = "";
    }

    IEnumerator FailClick()
    {
        GameObject.Find("MenuSounds").SendMessage("Negative");
        GameObject.Find("AppText").GetComponent<Text>().text = "Device doesnt support this";
        yield return new WaitForSeconds(4);
        GameObject.Find("AppText").GetComponent<Text>().text = "";
    }
}
