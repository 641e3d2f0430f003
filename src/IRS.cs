/*
 * IRSCam toggles the Main Camera's CC_Negative effect and sets its label's alpha to 1 when the
 * effect is on and to 0.5 when it is off.
 */
using UnityEngine;
using UnityEngine.UI;
public class IRS : MonoBehaviour 
{
	void IRSCam()
	{
		GameObject.Find ("Main Camera").GetComponent<CC_Negative> ().enabled =  !GameObject.Find ("Main Camera").GetComponent<CC_Negative> ().enabled;
		if (GameObject.Find ("Main Camera").GetComponent<CC_Negative> ().enabled == true) 
		{
			transform.GetChild (0).GetComponent<Text> ().color = new Color(255,255,255,1);
		}
		else
		{
			transform.GetChild (0).GetComponent<Text> ().color = new Color(255,255,255,0.5f);
		}
	}
}
