/*
 * HDCam flips the Main Camera's analog TV and motion blur effects separately. It then sets its
 * label's alpha to 0.5 while the analog TV effect is on and to 1 while it is off.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
public class HD : MonoBehaviour 
{
	void HDCam()
	{
		GameObject.Find ("Main Camera").GetComponent<CC_AnalogTV> ().enabled =  !GameObject.Find ("Main Camera").GetComponent<CC_AnalogTV> ().enabled;
		GameObject.Find ("Main Camera").GetComponent<MotionBlur> ().enabled =  !GameObject.Find ("Main Camera").GetComponent<MotionBlur> ().enabled;
		if (GameObject.Find ("Main Camera").GetComponent<CC_AnalogTV> ().enabled == true) 
		{
			transform.GetChild (0).GetComponent<Text> ().color = new Color(255,255,255,0.5f);
		}
		else
		{
			transform.GetChild (0).GetComponent<Text> ().color = new Color(255,255,255,1);
		}
	}
}
