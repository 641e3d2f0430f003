/*
 * Scrolls this transform horizontally by dragging.
 */
using UnityEngine;

public class MenuSlider : MonoBehaviour {

	public float currentX;
	public float DeltaX;
	public float LastX;
	public float SliderAmount;
	public float MinPos;
	public float Fix,Six;

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)){
			// Zeroing LastX on press skips the delta on the first held frame, so the jump from the
			// old position is ignored.
			LastX = 0;
			Fix = Input.mousePosition.x;
		}
		if (Input.GetMouseButtonUp(0)){
			Six = Input.mousePosition.x;
		}
		if (Input.GetMouseButton (0)){
			currentX = Input.mousePosition.x;
			if (LastX != 0){
				DeltaX = Input.mousePosition.x - LastX;
			}
			SliderAmount += DeltaX * Time.deltaTime;
			LastX = Input.mousePosition.x;
		}
		transform.localPosition = new Vector3 (SliderAmount, transform.localPosition.y,transform.localPosition.z);
		// Past the limits, SliderAmount springs back into the range MinPos to 0 instead of
		// stopping.
		if (SliderAmount < MinPos)SliderAmount = Mathf.Lerp(SliderAmount, MinPos, Time.deltaTime * 10);
		if (SliderAmount > 0)SliderAmount = Mathf.Lerp(SliderAmount, 0, Time.deltaTime * 10);
	}
}
