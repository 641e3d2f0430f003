using UnityEngine;

public class RecruitHolder : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("Recruit") > 0) {
            // Activates the first Recruit children in order, so the object needs at least that
            // many children.
            for (int i = 0; i < PlayerPrefs.GetInt("Recruit"); i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            };
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
}
