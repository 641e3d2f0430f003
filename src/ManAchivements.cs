/*
 * Reports the saved kill count to one of two leaderboards and unlocks achievements when thresholds
 * are met. Key selects the contest board (Yarisma) once StartedContest exists in PlayerPrefs, and
 * otherwise the normal board. Contest mode resets ManKilled to 0 the first time it starts.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class ManAchivements : MonoBehaviour {
	public string Yarisma;
	public string Normal;
	public string Key;
	public Color lerpedColor;

	void Start () {
		Key = Normal;
		if (PlayerPrefs.HasKey("StartedContest")){
			Key = Yarisma;
			Destroy ( GameObject.Find("ContestMark").gameObject);
		}
		StartCoroutine(CheckLet());
	}

	void ContestCheck(){
		// The flag is set only on the first entry, so repeat calls neither reset the kills nor
		// report again.
		if (!PlayerPrefs.HasKey("StartedContest")){
			PlayerPrefs.SetInt ("StartedContest",1);
			PlayerPrefs.SetInt("ManKilled",0);
			Key = Yarisma;
			StartCoroutine(CheckLet());
		}
		Destroy ( GameObject.Find("ContestMark").gameObject);
	}

	void No(){
		Destroy ( GameObject.Find("ContestMark").gameObject);
	}

	void Update () {
		if (PlayerPrefs.HasKey("StartedContest")){
			// PingPong over 1 makes the label fade from white to grey and back every 2 seconds.
			lerpedColor = Color.Lerp(Color.white,Color.grey,Mathf.PingPong(Time.time,1));
			GameObject.Find("LeaderBoardT").GetComponent<Text>().color = lerpedColor;
			GameObject.Find("LeaderBoardT").GetComponent<Text>().text = "Challange!";
		}
	}

	IEnumerator CheckLet(){
		// Scores are reported first, then each achievement is checked in turn with 0.5 s pauses.
		// The thresholds are 100, 220 and 1000 kills and 10 and 100 turrets, and each is reported
		// only if the local user is authenticated.
		yield return new WaitForSeconds(1);
		Social.ReportScore(PlayerPrefs.GetInt("ManKilled"),Key, (bool success) => {
		});
		yield return new WaitForSeconds(1);
		if (PlayerPrefs.GetInt("ManKilled") >= 100 && Social.localUser.authenticated){
			Social.ReportProgress("ACHIEVEMENT_ID_1", 100.0f, (bool success) => {
				if (success) {
					Debug.Log("You've successfully logged in");
				}else{
					Debug.Log("Login failed for some reason");
				}
			});
			}
		yield return new WaitForSeconds(0.5f);
		if (PlayerPrefs.GetInt("ManKilled") >= 220 && Social.localUser.authenticated){
			Social.ReportProgress("ACHIEVEMENT_ID_2", 100.0f, (bool success) => {
				if (success) {
					Debug.Log("You've successfully logged in");
				}else{
					Debug.Log("Login failed for some reason");
				}
			});
		}
		yield return new WaitForSeconds(0.5f);
		if (PlayerPrefs.GetInt("ManKilled") >= 1000 && Social.localUser.authenticated){
			Social.ReportProgress("ACHIEVEMENT_ID_3", 100.0f, (bool success) => {
				if (success) {
					Debug.Log("You've successfully logged in");
				}else{
					Debug.Log("Login failed for some reason");
				}
			});
		}
		yield return new WaitForSeconds(0.5f);
		if (PlayerPrefs.GetInt("KilledTurret") >= 10 && Social.localUser.authenticated){
			Social.ReportProgress("ACHIEVEMENT_ID_4", 100.0f, (bool success) => {
				if (success) {
					Debug.Log("You've successfully logged in");
				}else{
					Debug.Log("Login failed for some reason");
				}
			});
		}
		yield return new WaitForSeconds(0.5f);
		if (PlayerPrefs.GetInt("KilledTurret") >= 100 && Social.localUser.authenticated){
			Social.ReportProgress("ACHIEVEMENT_ID_5", 100.0f, (bool success) => {
				if (success) {
					Debug.Log("You've successfully logged in");
				}else{
					Debug.Log("Login failed for some reason");
				}
			});
		}
	}
	void ShowList(){
		Social.ShowAchievementsUI();
	}
	void ShowLeader(){
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(Key);
	}
}
