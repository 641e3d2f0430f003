/*
 * Forwards each hit by a "Metal"-tagged object to the "Base" object as HadDamage.
 */
using UnityEngine;

public class EnemyTargets : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnCollisionEnter(Collision x)
	{
		if (x.gameObject.tag == "Metal") 
		{
			GameObject.FindGameObjectWithTag("Base").SendMessage("HadDamage");
		}
	}

}
