/*
 * Uses saved settings at start to choose which child of EffectList to show. Effects stay available
 * only when ImageEffects is above 0 and Quality above 2; for example, Quality 2 shows child 1 and
 * turns off all four camera effects.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class ImageEfCheck : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt ("ImageEffects") > 0 && PlayerPrefs.GetInt("Quality") > 2)
		{
			GameObject.Find ("EffectList").transform.GetChild (0).gameObject.SetActive (true);
			GameObject.Find ("EffectList").transform.GetChild (1).gameObject.SetActive (false);
		}
		else
		{
			GameObject.Find ("EffectList").transform.GetChild (1).gameObject.SetActive (true);
			GameObject.Find ("EffectList").transform.GetChild (0).gameObject.SetActive (false);
			GameObject.Find ("Main Camera").GetComponent<CC_AnalogTV> ().enabled = false;
			GameObject.Find ("Main Camera").GetComponent<CC_Negative> ().enabled = false;
			GameObject.Find ("Main Camera").GetComponent<MotionBlur> ().enabled = false;
			GameObject.Find ("Main Camera").GetComponent<CC_Grayscale>().enabled = false;
		}
	}
}
