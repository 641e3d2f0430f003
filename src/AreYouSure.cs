/*
 * Stores a target object and prompt text, shows the text, and forwards IAmSure to the stored
 * target when confirmed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreYouSure : MonoBehaviour {

    public GameObject SureObject;
    public Text MyText;
    public string SureText;
    

	// Use this for initialization
	void Start () {
	
	}
    void IAmSure()
    {
        // Needs SureObject set, by SenderObject or the Inspector.
        SureObject.SendMessage("IAmSure");
    }
    void SenderObject(GameObject x)
    {
        SureObject = x;
    }
    void SenderText(string x)
    {
        SureText = x;
        MyText.text = SureText;
    }
	
}
