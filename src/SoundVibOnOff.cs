/*
 * Drives an on/off toggle for the PlayerPrefs int named by Key, creating it as 1 the first time.
 * The two images swap textures to mark the current state, and each click plays a click sound and
 * flips the stored value between 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundVibOnOff : MonoBehaviour
{
    public string Key;
    public RawImage[] RImages;
    public Texture[] Txtrs;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey(Key))
        {
            PlayerPrefs.SetInt(Key, 1);
        };

        if (PlayerPrefs.GetInt(Key) == 1)
        {
            RImages[0].texture = Txtrs[0];
            RImages[1].texture = Txtrs[1];
        }
        else
        {
            RImages[0].texture = Txtrs[1];
            RImages[1].texture = Txtrs[0];
        };
    }


    void ClickedMe()
    {
        GameObject.Find("MenuSounds").SendMessage("Click");
        if (PlayerPrefs.GetInt(Key) == 1)
        {
            PlayerPrefs.SetInt(Key, 0);
            RImages[0].texture = Txtrs[1];
            RImages[1].texture = Txtrs[0];
        }
        else {
            PlayerPrefs.SetInt(Key, 1);
            RImages[0].texture = Txtrs[0];
            RImages[1].texture = Txtrs[1];
        };
    }
}
