using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chivWelcomeA : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Achive waits one second and then ends.
        StartCoroutine(Achive());
    }

    IEnumerator Achive()
    {

        yield return new WaitForSeconds(1);


    }

    // Update is called once per frame
    void Update()
    {

    }
}
