using UnityEngine;
using GooglePlayGames;

public class Achivementer : MonoBehaviour
{
    public string Ach1Code;
    public string Ach2Code;
    void Start()
    {
    }

    void FinishedLevel()
    {
        // Only a null code skips a report.
        if (Ach1Code != null)
        {

            if (Social.localUser.authenticated)

            {
                // Progress 100 completes the achievement; nothing is sent unless the local user is
                // authenticated.
                Social.ReportProgress(Ach1Code, 100, success =>
                {
                    // success reflects this progress report.
                    if (success)
                        Debug.Log("You've successfully logged in");
                    else
                        Debug.Log("Login failed for some reason");
                });
            }
        }

        if (Ach2Code != null)
        {

            if (Social.localUser.authenticated)

            {
                Social.ReportProgress(Ach2Code, 100f, success =>
                {
                    if (success)
                        Debug.Log("You've successfully logged in");
                    else
                        Debug.Log("Login failed for some reason");
                });
            }
        }
    }

}
