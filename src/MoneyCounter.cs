using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		// This formats Money with the current culture's currency format, without decimals.
		GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString("C0");
	}
}
