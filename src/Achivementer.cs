/*
 * Reports full progress for up to two achievement IDs through Unity's Social API when
 * FinishedLevel runs. The method is private, so it can be reached through SendMessage.
 */
using UnityEngine;
using GooglePlayGames;

public class Achivementer : MonoBehaviour
{
    /// <summary>
    /// Achievement IDs are set in the inspector.
    /// </summary>
    public string Ach1Code;
    public string Ach2Code;
    void Start()
    {
    }

    void FinishedLevel()
    {
        // A null or empty code skips a report.
        if (!string.IsNullOrEmpty(Ach1Code))
        {

            // Nothing is reported when the local user is not signed in, and there is no later
            // retry.
            if (Social.localUser.authenticated)

            {
                // A value of 100 marks the achievement complete. The callback only writes a log
                // line.
                Social.ReportProgress(Ach1Code, 100, success =>
                {
                    if (success)
                        Debug.Log("You've successfully logged in");
                    else
                        Debug.Log("Login failed for some reason");
                });
            }
        }

        if (!string.IsNullOrEmpty(Ach2Code))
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
