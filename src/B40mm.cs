/*
 * Projectile that launches itself along its forward axis, self-destructs after DeathTime, and on
 * its first impact with anything not tagged Bullet spawns a random effect and deals area damage.
 * Start scales Range by a stored upgrade level, and Bombing then uses that scaled Range to pick
 * every Rigidbody in reach, kill ragdoll-capable characters and turrets, and push bodies away.
 */
using UnityEngine;
using System.Collections;

public class B40mm : MonoBehaviour
{
    public GameObject[] Effects;

    public float Speed;
    public float Range;
    public float Damage;
    public float DeathTime;

    private Rigidbody[] Rigids;
    private Rigidbody[] Effected;

    private bool once;

    void Start()
    {

        // This check sees the unboosted Range, so only short-range rounds get a tiny random aim
        // spread.
        if(Range < 5)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + Random.Range(-0.1f, 0.1f), transform.localEulerAngles.y + Random.Range(-0.1f, 0.1f), transform.localEulerAngles.z);
        }

        GetComponent<Rigidbody>().AddForce(transform.forward * Speed * 100 * Time.deltaTime);
        GetComponent<Rigidbody>().AddTorque(transform.forward * Speed * 100 * Time.deltaTime);

        // Upgrade bonus per stored level is 20 percent when Range is under 10, otherwise 15; for
        // Range 8 at level 2, 8 + 8*20*2/100 = 11.2.
        if (Range < 10)
        {
            Range += Range * 20 * PlayerPrefs.GetInt("Range45") / 100;
        }
        else
        {
            Range += Range * 15 * PlayerPrefs.GetInt("Range105") / 100;
        }

        // Lifetime cap: the round is destroyed after DeathTime even if it never hits.
        StartCoroutine(Sil());
    }

    IEnumerator Sil()
    { 
        yield return new WaitForSeconds(DeathTime);
        Destroy(gameObject);
    }

    void Update()
    {
     
    }

    void OnCollisionEnter(Collision collision)
    {
        // once keeps a second contact from triggering the blast again; hits on other Bullet-tagged
        // objects are ignored.
        if (!once && collision.gameObject.tag != "Bullet")
        {
            once = true;
            ContactPoint contact = collision.contacts[0];
            // The effect is oriented so its up axis follows the surface normal.
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 pos = contact.point;
            Instantiate(Effects[Random.Range(0, Effects.Length)], pos, rot);
            
            // Freezing the body and disabling its collider stop further collisions before Bombing
            // runs.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<SphereCollider>().enabled = false;
            Bombing();
        }
    }

    void Bombing()
    {
        Rigids =  FindObjectsOfType<Rigidbody>();
        for (int i = 0; i < Rigids.Length; i++)
        {
            if (Rigids[i] != null)
            {
                if (Vector3.Distance(transform.position, Rigids[i].transform.position) < Range)
                {
                    // A root Animator marks a character: it is told to die and go ragdoll, then
                    // its AI, animator and navigation are switched off.
                    if(Rigids[i].transform.root.GetComponent<Animator>() != null)
                    {
                        Rigids[i].transform.root.gameObject.SendMessage("YouDeath");
                        Rigids[i].transform.root.gameObject.SendMessage("EnableRagdoll");

                        if (Rigids[i].transform.root.GetComponent<EnemySoldierAI>())
                        {
                            Rigids[i].transform.root.GetComponent<EnemySoldierAI>().enabled = false;
                        }

                        if (Rigids[i].transform.root.GetComponent<TurretSolider>())
                        {
                            Rigids[i].transform.root.GetComponent<TurretSolider>().enabled = false;
                        }

                        if (Rigids[i].transform.root.GetComponent<Animator>())
                        {
                            Rigids[i].transform.root.GetComponent<Animator>().enabled = false;
                        }

                        if (Rigids[i].transform.root.GetComponent<NavMeshAgent>())
                        {
                            Rigids[i].transform.root.GetComponent<NavMeshAgent>().enabled = false;
                        }
                    }
                    
                    if (Rigids[i].transform.root.GetComponent<EnemyTurret>() != null)
                    {
                        Rigids[i].transform.root.gameObject.SendMessage("YouDeath");
                    }
                    
                    // The explosion push applies only when the boosted Range exceeds 5.
                    if (Range > 5)
                    {
                        Rigids[i].AddExplosionForce(Damage * Time.deltaTime, transform.position, Range);
                    }
                }
            }
        }
        Destroy(gameObject);
    }
}
