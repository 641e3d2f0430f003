/*
 * Controls a soldier that stays at its starting spot, turns each frame toward the nearest
 * EnemyMan, aims its gun there, and fires while the target is within myLimit. GunReady limits fire
 * to one bullet per half second, restored by CountBack. On YouDeath it removes a SoldierAim first
 * child, then five seconds later awards 50 Money once, sends Score to EnemyBorner, and destroys
 * itself along with the detached aim objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretSolider : MonoBehaviour
{
    public Transform MyTarget;
    public Transform MyGun;
    public Transform AimHelper;
    public Transform AimPos;
    public GameObject Bullet;
    public Animator MyAnim;
    Vector3 StartPos;
    bool GunReady;
    public float myLimit;

    bool OnceKill;


    // Use this for initialization
    void Start()
    {
        MyAnim = GetComponent<Animator>();
        StartPos = transform.localPosition;

        GunReady = true;
        // Detaching AimHelper and AimPos stops them from turning with the soldier. Both are
        // destroyed separately in KillCounter.
        AimHelper.transform.parent = null;
        AimPos.transform.parent = null;
    }



    // Update is called once per frame
    void Update()
    {
        // Writing the Start position back every frame keeps the soldier in place whatever else
        // moves it.
        transform.localPosition = StartPos;

        if (GameObject.FindGameObjectWithTag("EnemyMan") != null)
        {
            // The tag check avoids calling GetComponent on the null that FindClosestEnemy returns
            // when no EnemyMan exists; when none exist MyTarget keeps its previous value.
            MyTarget = FindClosestEnemy().GetComponent<Transform>();
        };

        if (MyTarget)
        {
            MyGun.transform.LookAt(MyTarget.position);
            AimHelper.transform.LookAt(MyTarget.position);
            // Only the helper's yaw is copied, so the body turns toward the target while keeping
            // its own pitch and roll.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, AimHelper.localEulerAngles.y, transform.localEulerAngles.z);
            if (Vector3.Distance(transform.position, MyTarget.position) <= myLimit)
            {
                Fire();
            };
        };
    }


    void Fire()
    {
        if (GunReady)
        {
            Instantiate(Bullet, MyGun.transform.position, MyGun.transform.rotation);
            GunReady = false;
            StartCoroutine(CountBack());
        };
    }

    void YouDeath()
    {
        if (transform.GetChild(0).gameObject.name == "SoldierAim")
        {
            Destroy(transform.GetChild(0).gameObject);
        };

        StartCoroutine(KillCounter());
    }

    IEnumerator KillCounter()
    {
        yield return new WaitForSeconds(5);
        // OnceKill keeps a second pending KillCounter, from a repeated YouDeath, from paying the
        // reward again.
        if (!OnceKill)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 50);
            GameObject.Find("EnemyBorner").SendMessage("Score");
            OnceKill = true;
        };
        Destroy(AimHelper.gameObject);
        Destroy(AimPos.gameObject);
        Destroy(this.gameObject);
    }

    IEnumerator CountBack()
    {
        yield return new WaitForSeconds(0.5f);
        GunReady = true;
    }

    GameObject FindClosestEnemy()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("EnemyMan");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            // Squared distance orders candidates the same as true distance without a square root.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
}
