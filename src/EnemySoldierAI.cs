/*
 * Drives an enemy soldier that hunts the nearest object carrying the tag in MySearchKey. Each
 * frame it picks a target if it has none, walks there on its NavMeshAgent until it is within
 * myLimit, then stops, sets the "Po" stance blend and fires bullets from MyGun. The GunReady flag
 * and the CountBack coroutine limit it to one bullet per 0.8 seconds. Death arrives as a YouDeath
 * message: the soldier is retagged, waits five seconds, pays a reward at most once, and is then
 * destroyed.
 */
using UnityEngine;

using System.Collections;
public class EnemySoldierAI : MonoBehaviour
{
    public Transform MyTarget;
    public Animator myAnim;
    public NavMeshAgent myNavi;
    public Transform MyGun;
    public GameObject Bullet;
    public string MySearchKey;
    /// <summary>
    /// True when Fire may spawn a bullet; Fire clears it and CountBack sets it again 0.8 seconds
    /// later.
    /// </summary>
    bool GunReady;
    /// <summary>
    /// Stopping distance at which the soldier halts and fires. It is set to 100 for turret targets
    /// outside level "S1", and otherwise restored from LimitStart.
    /// </summary>
    public float myLimit;
    float LimitStart;
    /// <summary>
    /// Stance choice from 0 to 3: 0 blends "Po" to 0, 1 to 0.5, and both 2 and 3 to 1.
    /// </summary>
    int myrandomPos;
    public float Speed;
    bool OnceKill;
    // Use this for initialization
    void Start()
    {
        myAnim = GetComponent<Animator>();
        myNavi = GetComponent<NavMeshAgent>();
        // The int overload excludes the maximum, so the range is 12 to 29.
        myLimit = Random.Range(12, 30);
        LimitStart = myLimit;
        myrandomPos = Random.Range(0, 4);
        Speed = Random.Range(3f, 3.5f);
        GunReady = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectWithTag(MySearchKey) != null)
        {
            // A destroyed target compares as false here, so a new target and range are chosen on
            // the next frame.
            if (!MyTarget)
            {
                MyTarget = FindClosestEnemy().GetComponent<Transform>();
                if (MyTarget.gameObject.name.Contains("TurretSolider")&& Application.loadedLevelName != "S1")
                {
						myLimit = 100;
                }
                else
                {
                    myLimit = LimitStart;
                }
            }
            else
            {
                MyGun.transform.LookAt(MyTarget.position);
                if (Vector3.Distance(transform.position, MyTarget.position) > myLimit)
                {
                    // The speed differs only while the agent is stopped for firing (speed 0), so
                    // Fire is reset and walking speed restored once on leaving range.
                    if (myNavi.speed != Speed)
                    {
                        myAnim.SetBool("Fire", false);
                        myNavi.speed = Speed;
                    }
                    if (MyTarget.gameObject.name.Contains("Turret"))
                    {
                        myNavi.SetDestination(MyTarget.gameObject.GetComponent<TurretSolider>().AimPos.position);
                    }
                    else
                    {
                        myNavi.SetDestination(MyTarget.position);
                    }
                }
                else
                {
                    // Runs on the frame the soldier reaches range: it stops the agent and steps
                    // "Po" at most deltaTime*20 toward its stance value, about 0.33 at 60 fps.
                    if (myAnim.GetBool("Fire") == false)
                    {
                        myNavi.speed = 0;
                        if (myrandomPos == 0)
                        {
                            myAnim.SetFloat("Po", Mathf.MoveTowards(myAnim.GetFloat("Po"), 0, Time.deltaTime * 20));
                        }
                        else if (myrandomPos == 1)
                        {
                            myAnim.SetFloat("Po", Mathf.MoveTowards(myAnim.GetFloat("Po"), 0.5f, Time.deltaTime * 20));
                        }
                        else
                        {
                            myAnim.SetFloat("Po", Mathf.MoveTowards(myAnim.GetFloat("Po"), 1f, Time.deltaTime * 20));
                        }
                        myAnim.SetBool("Fire", true);
                    }
                    // Called every frame while in range; GunReady throttles it to one bullet per
                    // 0.8 s.
                    Fire();
                }
            }
        }
    }
    void Fire()
    {
        if (GunReady)
        {
            Instantiate(Bullet, MyGun.transform.position, MyGun.transform.rotation);
            GunReady = false;
            StartCoroutine(CountBack());
        }
    }
    /// <summary>
    /// Retagging to "Finish" removes the soldier from every tag search, so other units stop
    /// choosing it as a target.
    /// </summary>
    void YouDeath()
    {
        gameObject.tag = "Finish";
        if (transform.GetChild(0).gameObject.name == "SoldierAim")
        {
            Destroy(transform.GetChild(0).gameObject);
        }
		StartCoroutine (KillCounter());
    }
	/// <summary>
	/// The reward check runs after five seconds; OnceKill lets only the first run of this coroutine
	/// pay out, and the object is destroyed either way.
	/// </summary>
	IEnumerator KillCounter()
	{
		yield return new WaitForSeconds (5);
		if (!OnceKill)
		{
			// Only soldiers hunting "EnemyTarget" pay out: +50 Money, +1 ManKilled, and a Score
			// message to EnemyBorner.
			if(MySearchKey == "EnemyTarget")
			{
				PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+50);
				PlayerPrefs.SetInt("ManKilled",PlayerPrefs.GetInt("ManKilled")+1);
				GameObject.Find("EnemyBorner").SendMessage("Score");
			}
			OnceKill = true;
		}
		Destroy (gameObject);
	}
    IEnumerator CountBack()
    {
        yield return new WaitForSeconds(0.8f);
        GunReady = true;
    }
    /// <summary>
    /// Scans every tagged object by squared distance, which keeps the same order as real distance
    /// without a square root. Ties keep the first object found, and the result is null when none
    /// exist, which Update rules out beforehand.
    /// </summary>
    GameObject FindClosestEnemy()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(MySearchKey);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
}
