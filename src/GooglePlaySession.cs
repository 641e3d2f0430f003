using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GooglePlaySession : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		// Activate must come before Authenticate so that Social calls go to Play Games. The result
		// is only logged.
		GooglePlayGames.PlayGamesPlatform.Activate ();

		// authenticate user
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log("You've successfully logged in");
			} else {
				Debug.Log("Login failed for some reason");
			}
		}
		);
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
