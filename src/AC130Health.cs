/*
 * Tracks the aircraft's health, regenerates it, drives a UI health bar and runs a crash sequence
 * once health reaches zero. Start uses the PlayerPrefs upgrade levels to raise starting health and
 * widen the bar. GetDamage lowers Health and sets healtLast as the regeneration target. Update
 * moves Health toward that target while alive. Once Health is at or below zero, DC lets the mayday
 * sound and the MSG coroutine run only once, while the descent, slow-down and death-panel fade
 * repeat every frame. MSG can run an ad countdown, setting ADTimer so that Update fills the timer
 * image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AC130Health : MonoBehaviour
{
    public float Health;
    float HealthStart;
    public float Armor;
    public float Recover;
    float healtLast;
    public float RecoverSpeed;


    public Transform myRoute;
    public AudioSource MyAudio;
    public AudioClip[] MyClips;
    public AudioClip Mayday;
    public Transform PLHealthBar;

    bool DC;
    bool ADTimer;

    void Start()
    {
        PLHealthBar = GameObject.Find("PlaneDamageMeter").transform.GetChild(0).GetComponent<Transform>();
        myRoute = GameObject.Find("Route").transform;
        // Each PlaneHealth level adds 20, so a base of 100 at level 2 gives 140, which becomes
        // HealthStart, the full-bar mark.
        Health = Health + 20 * PlayerPrefs.GetInt("PlaneHealth");
        HealthStart = Health;
        healtLast = Health;
        // The bar's parent widens by 0.4 per PlaneHealth level, so a larger maximum also looks
        // longer.
        PLHealthBar.transform.parent.localScale = new Vector3(PLHealthBar.transform.parent.localScale.x +0.4f * PlayerPrefs.GetInt("PlaneHealth"), PLHealthBar.transform.parent.localScale.y, PLHealthBar.transform.parent.localScale.z);
    }

    void Update()
    {
        if (Health > 0)
        {
            // Regeneration runs only while alive, moving toward healtLast plus Recover at
            // RecoverSpeed per second.
            Health = Mathf.MoveTowards(Health, healtLast + Recover, Time.deltaTime * RecoverSpeed);
        }

        // The bar's x scale is the fraction of starting health left; 70 of 140 gives 0.5.
        PLHealthBar.localScale = new Vector3(Health / HealthStart, PLHealthBar.localScale.y, PLHealthBar.localScale.z);


        if (Health <= 0)
        {
            if(!DC)
            {
                DC = true;
                MyAudio.pitch = 1.2f;
                MyAudio.PlayOneShot(Mayday);
                GetMessages();


            }
            // The route sinks toward y -60 at 3 units per second, and FlyingFollow speed eases
            // toward 5 at 1 per second.
            myRoute.position = new Vector3(myRoute.position.x, Mathf.MoveTowards(myRoute.position.y, -60f, Time.deltaTime * 3), myRoute.position.z);
            GetComponent<FlyingFollow>().Speed = Mathf.MoveTowards(GetComponent<FlyingFollow>().Speed, 5f, Time.deltaTime);
            
                GameObject.Find("DeathPanel").transform.SetSiblingIndex(17);
            // Alpha moves by deltaTime/5, so the panel fades from clear to opaque over about five
            // seconds.
            GameObject.Find("DeathPanel").GetComponent<RawImage>().color = new Vector4(255, 255, 255, Mathf.MoveTowards(GameObject.Find("DeathPanel").GetComponent<RawImage>().color.a, 1, (Time.deltaTime / 5)));

        }

        if (ADTimer)
        {
            GameObject.Find("ADTimer").GetComponent<Image>().fillAmount = Mathf.MoveTowards(GameObject.Find("ADTimer").GetComponent<Image>().fillAmount, 1, Time.deltaTime);
        }
    }


    public void GetDamage(float x)
    {
        MyAudio.PlayOneShot(MyClips[Random.Range(0, MyClips.Length)]);
      
            // Each Armor level takes 0.1 off every hit; a hit of 1 with Armor 3 costs 0.7.
            Health -= x - 0.1f * PlayerPrefs.GetInt("Armor");
            // The regeneration target is health after the hit plus 10 per PlaneRec level, capped
            // below at HealthStart.
            healtLast = Health + PlayerPrefs.GetInt("PlaneRec") * 10;
        if (healtLast > HealthStart)
        {
            healtLast = HealthStart;
        }
       

    }


    void GetMessages()
    {
        StartCoroutine(MSG());
    }

    IEnumerator MSG()
    {
        yield return new WaitForSeconds(8f);
        // The ad runs only if more than 120 seconds have passed since the stored "lastS" time.
        // Quality.Start sets that time to -200, so the first death qualifies.
        if (Time.time - PlayerPrefs.GetFloat("lastS") > 120)
        {
            PlayerPrefs.SetFloat("lastS", Time.time);
            GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(true);
            GameObject.Find("ADTimer").GetComponent<Image>().fillAmount = 0;
            ADTimer = true;
            // During this wait, Update fills the timer from 0 to 1 in one second.
            yield return new WaitForSeconds(3f);
            GameObject.Find("Main Camera").SendMessage("Show");
            ADTimer = false;
            GameObject.Find("DeathPanel").transform.GetChild(5).gameObject.SetActive(false);
        }


        // Shows one randomly chosen child of the panel's first child, then panel children 2 to 4.
        GameObject.Find("DeathPanel").transform.GetChild(0).transform.GetChild(Random.Range(0, GameObject.Find("DeathPanel").transform.GetChild(0).transform.childCount)).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(3).gameObject.SetActive(true);
        GameObject.Find("DeathPanel").transform.GetChild(4).gameObject.SetActive(true);



    }
}
