/*
 * Swaps menus by sending GetIn to the object named OpenString and GetOut to CloseString, then
 * plays a click.
 */
using UnityEngine;

public class MenuClickOpener : MonoBehaviour {
	public string OpenString;
	public string CloseString;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	void ClickedMe(){
		GameObject.Find(OpenString).SendMessage ("GetIn");
		GameObject.Find(CloseString).SendMessage ("GetOut");
		GameObject.Find("MenuSounds").SendMessage ("Click");
	}
}
