/*
 * Checks every half second whether the particle system, including its children, has finished, then
 * deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
    void OnEnable()
    {
        // Starting from OnEnable means a deactivated object that is enabled again begins checking
        // anew.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true)) {
                if(OnlyDeactivate) {
                    gameObject.SetActive(false);
                }
                    
                else
                    GameObject.Destroy(gameObject);
                // Ends the loop so that a deactivated object stops checking.
                break;
            }
        }
    }
}
