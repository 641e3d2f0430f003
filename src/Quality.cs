/*
 * Picks a quality tier from device memory the first time it runs and stores it in PlayerPrefs. It
 * also resets the ad timestamp on every start and quits on Escape.
 */
using UnityEngine;

public class Quality : MonoBehaviour
{
    float Value;

    void Start()
    {
        // A value of -200 makes AC130Health's 120-second ad gap pass on the first death of a
        // session.
        PlayerPrefs.SetFloat("lastS", -200);
        print(PlayerPrefs.GetFloat("lastS"));

        // Adds system and graphics memory in MB; 2048 + 1024 = 3072 selects tier 4, Unity level 3.
        Value = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;

        // The QualityMax key marks detection as done, so later launches keep the stored settings.
        if (!PlayerPrefs.HasKey("QualityMax"))
        {
            // The stored tier is always one above the Unity quality level index.
            if (Value > 4000)
            {
                PlayerPrefs.SetInt("Quality", 5);
                PlayerPrefs.SetInt("QualityMax", 5);
                QualitySettings.SetQualityLevel(4);
            
            }
            
            else if (Value > 3000)
            {
                PlayerPrefs.SetInt("Quality", 4);
                PlayerPrefs.SetInt("QualityMax", 4);
                QualitySettings.SetQualityLevel(3);
            }

            else if (Value > 2000)
            {
                PlayerPrefs.SetInt("Quality", 3);
                PlayerPrefs.SetInt("QualityMax", 3);
                QualitySettings.SetQualityLevel(2);
            }

            else if (Value > 1000 && SystemInfo.processorCount > 2)
            {
                // Tier 2 also needs more than two CPU cores, otherwise the device drops to tier 1.
                PlayerPrefs.SetInt("Quality", 2);
                PlayerPrefs.SetInt("QualityMax", 2);
                QualitySettings.SetQualityLevel(1);

            }

            else
            {
                PlayerPrefs.SetInt("Quality", 1);
                PlayerPrefs.SetInt("QualityMax", 1);
                QualitySettings.SetQualityLevel(0);
            }

            if (SystemInfo.supportsImageEffects)
            {
                // ImageEffects is stored as 1 for supported or -1 for not.
                PlayerPrefs.SetInt("ImageEffects", 1);
            }

            else
            {
                PlayerPrefs.SetInt("ImageEffects", -1);
            }

            print(QualitySettings.GetQualityLevel());

        }
    }

    void Update()
    {
        // Escape is the Back button on Android.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

    void Quit()
    {
        Application.Quit();
    }
}
