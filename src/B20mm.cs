/*
 * Projectile like B20AI, but it lives 8 seconds, does no Player damage and treats any Flesh tag as
 * a body hit. On collision it stops, spawns a tag-chosen effect from Effects (0 default, 1 Metal,
 * 2 Flesh) and ragdolls any root that has an Animator.
 */
using UnityEngine;
using System.Collections;

public class B20mm : MonoBehaviour
{
    public GameObject[] Effects;
    void Start()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * 500000 * Time.deltaTime);
        StartCoroutine(Sil());
    }

    IEnumerator Sil()
    {
        // Bullets that hit nothing are removed after 8 seconds.
        yield return new WaitForSeconds(8);
        Destroy(gameObject);
    }
    void OnCollisionEnter(Collision collision)
    {
        // Freezing and turning off the collider keep the bullet from hitting again before it is
        // destroyed.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<SphereCollider>().enabled = false;
        ContactPoint contact = collision.contacts[0];
        Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 hitPosition = contact.point;
        if (collision.gameObject.tag == "Metal")
        {
            Instantiate(Effects[1], hitPosition, hitRotation);
        }
        else if (collision.gameObject.tag == "Flesh")
        {
            Instantiate(Effects[2], hitPosition, hitRotation);
            // YouDeath is sent before the components are switched off, so the receiver runs while
            // the AI is still enabled.
            if (collision.transform.root.GetComponent<Animator>() != null)
            {
                collision.transform.root.gameObject.SendMessage("YouDeath");
                print("HitHim");
            }

            if (collision.transform.root.GetComponent<Animator>() != null)
            {
                if (collision.transform.root.GetComponent<EnemySoldierAI>())
                {
                    collision.transform.root.GetComponent<EnemySoldierAI>().enabled = false;
                }

                if (collision.transform.root.GetComponent<TurretSolider>())
                {
                    collision.transform.root.GetComponent<TurretSolider>().enabled = false;
                }

                if (collision.transform.root.GetComponent<Animator>())
                {
                    collision.transform.root.GetComponent<Animator>().enabled = false;
                }

                if (collision.transform.root.GetComponent<NavMeshAgent>())
                {
                    collision.transform.root.GetComponent<NavMeshAgent>().enabled = false;
                }


                // EnableRagdoll is sent last, after animation and navigation stop controlling the
                // body.
                collision.transform.root.gameObject.SendMessage("EnableRagdoll");

            }
        }
        else
        {
            Instantiate(Effects[0], hitPosition, hitRotation);

        }

        // Destroyed after every collision, whatever the tag.
        Destroy(gameObject);
    }
}
