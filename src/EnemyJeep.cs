/*
 * Drives the jeep's NavMeshAgent toward Target every frame at a fixed speed of 5.
 */
using UnityEngine;

public class EnemyJeep : MonoBehaviour
{
    NavMeshAgent MyNav;
    public Transform Target;

    void Start()
    {
        MyNav = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        MyNav.destination = Target.position;
        MyNav.speed = 5;
    }
}
