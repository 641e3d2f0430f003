/*
 * Runs an enemy turret vehicle that aims and fires every 0.2 s at either the nearest "EnemyTarget"
 * or the "GameController" object, chosen once at start. Mydamage serves as hit points: Metal hits
 * lower it, children 0 and 1 show the damage stage, and at zero YouDeath pays a reward, releases
 * the hinges, stops the car controllers and destroys the turret after 15 s. Hitting the "Flesh" of
 * an agent-driven character kills that character and turns it into a ragdoll.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;

public class EnemyTurret : MonoBehaviour 
{
    public Transform Target;
    public Transform myTurret;
    /// <summary>
    /// 0 or 1 (exclusive int range); it fixes the targeting mode for the turret's whole life.
    /// </summary>
    int x;
    public GameObject Bullet;
    bool bulletReady;
    public HingeJoint[] MyJoints;
	/// <summary>
	/// Set on death so the reward is paid once and firing stops, while aiming continues.
	/// </summary>
	bool DoIDead;
	public float Mydamage;
    // Use this for initialization
    void Start () 
    {
        bulletReady = true;
        x = Random.Range(0, 2);
    }
    GameObject FindClosestEnemy()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("EnemyTarget");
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
    // Update is called once per frame
    void Update()
    {
        if (x ==0)
        {
            // Re-searched every frame, so the turret follows whichever target is nearest right
            // now.
            Target = FindClosestEnemy().GetComponent<Transform>();
        }
        else
        {
            Target = GameObject.FindGameObjectWithTag("GameController").transform;
        }
        myTurret.transform.LookAt(Target.position);
        if (DoIDead == false)
        {
            Fire();
        }
		if (Mydamage <= 0 && DoIDead == false) 
		{
			YouDeath();
		}
		// Damage display: below 20 only child 1 is shown, from 20 up to 40 only child 0, and from
		// 40 up neither; for example, 25 shows child 0.
		if (Mydamage < 20) 
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
		}
		else if (Mydamage < 40)
		{
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(false);
		}
    }
    void Fire()
    {
        if (bulletReady)
        {
            Instantiate(Bullet, myTurret.transform.position, myTurret.transform.rotation);
            bulletReady = false;
            StartCoroutine(CountMe());
        }
    }
    public void YouDeath()
    {
		Destroy (transform.GetChild (2).transform.GetChild (0).gameObject);
		if (DoIDead == false) 
		{
			DoIDead = true;
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + 150);
			PlayerPrefs.SetInt ("KilledTurret", PlayerPrefs.GetInt ("KilledTurret") + 1);
			// Removing each HingeJoint frees the bodies those joints held.
			for (int i = 0; i < MyJoints.Length; i++) {
				Destroy (MyJoints [i]);
			}
			GetComponent<CarController> ().enabled = false;
			GetComponent<CarAIControl> ().enabled = false;
			StartCoroutine (KillMe ());
		}
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Flesh")
        {
            // An agent on the root marks a character. YouDeath goes first so its coroutine starts;
            // disabling the script afterwards does not stop running coroutines.
            if (collision.transform.root.GetComponent<NavMeshAgent>() != null)
            {
                collision.transform.root.gameObject.SendMessage("YouDeath");
                if (collision.transform.root.GetComponent<EnemySoldierAI>().enabled == true)
                {
                    collision.transform.root.GetComponent<EnemySoldierAI>().enabled = false;
                }
                if (collision.transform.root.GetComponent<Animator>().enabled == true)
                {
                    collision.transform.root.GetComponent<Animator>().enabled = false;
                }
                if (collision.transform.root.GetComponent<NavMeshAgent>().enabled == true)
                {
                    collision.transform.root.GetComponent<NavMeshAgent>().enabled = false;
                }
                // The ragdoll is enabled only after the Animator and agent are off, so they no
                // longer drive the body.
                collision.transform.root.gameObject.SendMessage("EnableRagdoll");
            }
        }
		if (collision.gameObject.tag == "Metal") 
		{
			// Each Metal collision removes one point.
			Mydamage --;
		}
    }
    IEnumerator KillMe()
    {
        yield return new WaitForSeconds(15);
        Destroy(gameObject);
    }
    IEnumerator CountMe()
    {
        yield return new WaitForSeconds(0.2f);
        bulletReady = true;
    }
}
