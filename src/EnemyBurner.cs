/*
 * Runs enemy waves: Update starts one spawn batch of ManMax men when too few EnemyMan objects
 * exist, and ends the wave once Score calls reach ManMax. Ending a wave raises ManMax by one,
 * pauses spawning for three seconds, and at every tenth size also queues cars.
 */
using UnityEngine;
using System.Collections;

public class EnemyBurner : MonoBehaviour
{
    public GameObject Man;
    public GameObject Car;
    public bool Borning;

    private int PointNo;
    public Transform[] Points;
    public Renderer[] Checkers;

    public int ManMax;
    float ManMaxf;

    public bool Manhas;
    public int ManDead;

    public float CarsCount;
    public bool GiveMeCars;


    void Start()
    {

    }

    void Update()
    {
        // Allies' deaths also send Score, and several deaths can land in one frame, so the count
        // may pass ManMax; the wave still ends then.
        if(ManDead >= ManMax)
        {
            Manhas = true;
            manVoid();
        }


        // Borning stays true until the wave ends, so each wave spawns only one batch.
        if (GameObject.FindGameObjectsWithTag("EnemyMan").Length < ManMax && !Borning && !Manhas)
        {
            Born();
        }
    }

    void Score()
    {
        ManDead += 1;
    }

    void manVoid()
    {
        Manhas = true;
        ManMax += 1;
        ManDead = 0;
        Borning = false;
        ManMaxf = ManMax;


        // True when ManMax is a multiple of 10; ManMax 20 gives CarsCount 2.
        if(Mathf.Ceil(ManMaxf / 10) - ManMaxf / 10 == 0 && ManMax > 0)
        {
            GiveMeCars = true;
            CarsCount = ManMax / 10;
        }

        StartCoroutine(hasAgain());
    }

    IEnumerator hasAgain()
    {
        yield return new WaitForSeconds(3);
        Manhas = false;
    }

    void Born()
    {
        Borning = true;
        StartCoroutine(ManLet());
        if (GiveMeCars)
        {
            StartCoroutine(CarLet());
        }
    }

    IEnumerator ManLet()
    {
         for(int i = 0; i <ManMax;i++)
         {
            do
            { 
                // Draws again until the point's checker renderer is not seen by any camera,
                // keeping spawns off screen.
                PointNo = Random.Range(0, Points.Length);
            }
            while(Checkers[PointNo].isVisible);
 
            Instantiate(Man, Points[PointNo].transform.position, Points[PointNo].transform.rotation);
            yield return new WaitForSeconds(Random.Range(1f, 2f));
         }
    }

    IEnumerator CarLet()
    {
        for (int i = 0; i < CarsCount; i++)
        {
            // Cars always appear at the seventh spawn point.
            Instantiate(Car, Points[6].position, Points[6].rotation);
            yield return new WaitForSeconds(Random.Range(4f, 12f)); ;
        }
        GiveMeCars = false;
    }
}
