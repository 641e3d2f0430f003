/*
 * Makes every listed rigidbody physics-driven by clearing isKinematic when EnableRagdoll is
 * called.
 */
using UnityEngine;


public class RagdollOpener : MonoBehaviour
{
    public Rigidbody[] MyBody;



    // Use this for initialization
    void Start()
    {

    }

    public void EnableRagdoll()
    {
        for (int i = 0; i < MyBody.Length; i++)
        {
            MyBody[i].isKinematic = false;
        };
    }
}
