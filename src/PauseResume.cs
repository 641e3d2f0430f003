/*
 * Escape or a click toggles pause through Time.timeScale, which shows or hides the first two
 * PauseMenu children. If more than 120 s have passed since lastS, pausing first shows a DeathPanel
 * child with a filling ADTimer for 3 s, then sends Show to Main Camera.
 */
using UnityEngine;
using System.Collections;

public class PauseResume : MonoBehaviour {

	bool ADTimer;
	void Update () {
		if (ADTimer){
			// At 1 per second, the fill goes from 0 to full in the first second of the 3 s wait.
			GameObject.Find("ADTimer").GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.MoveTowards (GameObject.Find("ADTimer").GetComponent<UnityEngine.UI.Image>().fillAmount, 1 , Time.deltaTime * 1);
		}
		if (Input.GetKeyDown(KeyCode.Escape)){
			ClickedMe();
		}
	}

	void ClickedMe () {
		GameObject.Find ("MenuSounds").SendMessage ("Click");
		if (Time.timeScale == 1){
			StartCoroutine (ShowMe());
		}else {
			Time.timeScale =1;
			GameObject.Find("PauseMenu").transform.GetChild(0).gameObject.SetActive(false);
			GameObject.Find("PauseMenu").transform.GetChild(1).gameObject.SetActive(false);
		}
	}

	IEnumerator ShowMe(){
		if (Time.time - PlayerPrefs.GetFloat("lastS") > 120){
			PlayerPrefs.SetFloat("lastS",Time.time);
			GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(true);
			GameObject.Find("ADTimer").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
			ADTimer = true;
			// The wait runs before timeScale is set to 0, so scaled time still advances.
			yield return new WaitForSeconds (3);
			GameObject.Find ("Main Camera").SendMessage ("Show");
			ADTimer = false;
			GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(false);
			Time.timeScale = 0;
			GameObject.Find("PauseMenu").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("PauseMenu").transform.GetChild(1).gameObject.SetActive(true);
		}else {
			Time.timeScale = 0;
			GameObject.Find("PauseMenu").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("PauseMenu").transform.GetChild(1).gameObject.SetActive(true);
		}
	}
}
