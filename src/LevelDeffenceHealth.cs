/*
 * Tracks the base's health, kept in Damage: it starts raised by saved upgrades and regenerates
 * while above zero. HadDamage, sent on Metal hits, removes one point each time. At zero the
 * DeathPanel fades in and MSG runs once, maybe showing an ad countdown, then revealing a random
 * tip and panel buttons. The bar's canvas always faces the main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelDeffenceHealth : MonoBehaviour 
{
	public float Damage;
	float DmgStart;
	public float RecoverSpeed;
	public Transform myCanvas;
	public Transform HealthBar;
	public Transform Player;
    bool DC;
    bool ADTimer;

	// Use this for initialization
	void Start () 
	{
		// Each BaseHealth level adds 20; for example, 100 with level 3 gives 160.
		Damage = Damage + (20 * PlayerPrefs.GetInt ("BaseHealth"));
		DmgStart = Damage;
		// Integer division: BaseRecover 3 adds 1 and BaseRecover 1 adds 0.
		RecoverSpeed = RecoverSpeed + ( PlayerPrefs.GetInt ("BaseRecover") / 2);
		// The bar frame widens by one unit per BaseHealth level.
		HealthBar.transform.parent.transform.localScale = new Vector3(HealthBar.transform.parent.transform.localScale.x + PlayerPrefs.GetInt("BaseHealth"),HealthBar.transform.parent.transform.localScale.y,HealthBar.transform.parent.transform.localScale.z);
		Player = GameObject.FindGameObjectWithTag ("MainCamera").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Regeneration stops at zero, and can overshoot DmgStart by at most one frame's gain.
		if (Damage < DmgStart && Damage > 0) 
		{
			Damage += RecoverSpeed * Time.deltaTime;
		}
		if (Damage <= 0)
        {
            // DC ensures the message coroutine starts only once after death.
            if (!DC)
            {
                DC = true;
                GetMessages();
            }
            GameObject.Find("DeathPanel").transform.SetSiblingIndex(17);
            GameObject.Find("DeathPanel").GetComponent<RawImage>().color = new Vector4(255, 255, 255, Mathf.MoveTowards(GameObject.Find("DeathPanel").GetComponent<RawImage>().color.a, 1, Time.deltaTime / 5));
        }
		// The bar shows the remaining fraction; for example, 80 of 160 gives a scale of 0.5.
		HealthBar.transform.localScale = new Vector3(Damage/DmgStart,HealthBar.transform.localScale.y,HealthBar.transform.localScale.z);
		myCanvas.LookAt (Player.position);
        if (ADTimer)
        {
            // The fill rises by 1 per second while ADTimer is true.
            GameObject.Find("ADTimer").GetComponent<Image>().fillAmount = Mathf.MoveTowards(GameObject.Find("ADTimer").GetComponent<Image>().fillAmount, 1, Time.deltaTime);
        }
	}
	void HadDamage()
	{
		Damage --;
	}
    void GetMessages()
    {
        StartCoroutine(MSG());
    }
    IEnumerator MSG()
    {
        yield return new WaitForSeconds(6);
        // The ad step runs only when more than 120 s have passed since the time stored in "lastS";
        // it then waits 3 s and sends "Show" to the Main Camera.
        if (Time.time - PlayerPrefs.GetFloat("lastS") > 120)
        {
            PlayerPrefs.SetFloat("lastS", Time.time);
            GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(true);
            GameObject.Find("ADTimer").GetComponent<Image>().fillAmount = 0;
            ADTimer = true;
            yield return new WaitForSeconds(3);
            GameObject.Find("Main Camera").SendMessage("Show");
            ADTimer = false;
            GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(false);
        }
        // The exclusive int range lets any child of DeathPanel's child 1 be chosen.
        GameObject.Find("DeathPanel").transform.GetChild(1).transform.GetChild(Random.Range(0, GameObject.Find("DeathPanel").transform.GetChild(1).transform.childCount)).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(3).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(4).gameObject.SetActive(true);
    }
}
