/*
 * Spawns a copy of Man at a random entry of Pos whenever too few objects tagged EnemyTarget exist,
 * waiting ten seconds before each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecruitBorner : MonoBehaviour
{
    public GameObject Man;
    public Transform[] Pos;
    public bool Borning;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The limit is one plus twice the Recruit pref, so Recruit 2 allows up to 5 targets;
        // Borning stays true during the wait so only one spawn is pending at a time.
        if (GameObject.FindGameObjectsWithTag("EnemyTarget").Length < 1 + PlayerPrefs.GetInt("Recruit") * 2 && !Borning)
        {
            Born();
        };
    }

    void Born()
    {
        Borning = true;
        StartCoroutine(MyRoutine());
    }

    IEnumerator MyRoutine()
    {
        yield return new WaitForSeconds(10);
        int myPoz = Random.Range(0, Pos.Length);
        Instantiate(Man, Pos[myPoz].position, Pos[myPoz].rotation);
        Borning = false;
    }
}
