using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitAndGo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Destroys its GameObject 5 seconds after Start.
        StartCoroutine(Sil());
    }

    IEnumerator Sil()
    {
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }


}
