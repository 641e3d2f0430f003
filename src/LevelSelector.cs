/*
 * Gates a level button behind the saved ManKilled count reaching MyUnlock. Start removes the lock
 * children or shows progress. ClickedMe saves Level and loads "Loading", or plays a negative sound
 * and shows the remaining kills for three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour 
{
	public int LevelNo;
	public int MyUnlock;
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt ("ManKilled") >= MyUnlock) 
		{
			// The guard skips destroying when the lock children are not both present.
			if(transform.childCount > 1)
			{
				Destroy (transform.GetChild (0).gameObject);
				Destroy (transform.GetChild (1).gameObject);
			}
		}
		else
		{
			// For example, 7 kills against an unlock of 20 shows "7/20".
			transform.GetChild (1).gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt ("ManKilled").ToString() + "/" + MyUnlock.ToString();
		}
	}
	void ClickedMe()
	{
		if (PlayerPrefs.GetInt ("ManKilled") >= MyUnlock) 
		{
			GameObject.Find ("MenuSounds").SendMessage ("PlayGame");
			PlayerPrefs.SetInt ("Level", LevelNo);
			Application.LoadLevel ("Loading");
		}
		else
		{
			GameObject.Find("MenuSounds").SendMessage("Negative");	
			Write();
		}
	}
	void Write()
	{
		StartCoroutine (WandD ());
	}
	IEnumerator WandD()
	{
		// For example, 20 needed with 7 killed reads "13 more enemies".
		GameObject.Find("SubText").GetComponent<Text>().text = "You need to kill "+ (MyUnlock- PlayerPrefs.GetInt ("ManKilled")) + " more enemies to unlock.";
		yield return new WaitForSeconds(3);
		GameObject.Find("SubText").GetComponent<Text>().text =string.Empty;
	}
}
