/*
 * Eases the panel each frame toward InPos or OutPos. GetIn and GetOut choose which, and the Lerp
 * approaches without landing exactly.
 */
using UnityEngine;

public class MenuOpenClose : MonoBehaviour {

	public Transform InPos, OutPos;
	public bool Out;

	void Start () {
	
	}
	
	void Update () {
		if (!Out)transform.localPosition = Vector3.Lerp(transform.localPosition ,InPos.localPosition, Time.deltaTime * 3);
		else transform.localPosition = Vector3.Lerp(transform.localPosition ,OutPos.localPosition, Time.deltaTime * 3);
	}
	void GetIn(){
		Out = false;
	}
	void GetOut(){
		Out = true;
		}
}
