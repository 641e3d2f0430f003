/*
 * Activates every child when the stored Quality is above 4 and deactivates them all otherwise,
 * only at Start, so a later quality change applies only when this object starts again.
 */
using UnityEngine;

public class SandStormQuality : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("Quality") > 4)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
}
