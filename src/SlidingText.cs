/*
 * Moves the object left along local x at Kaydir units per second, and once x drops below Limit it
 * jumps back to x = Don, giving a looping scroll.
 */
using UnityEngine;

public class SlidingText : MonoBehaviour
{
    public float Kaydir;
    public float Don;
    public float Limit;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x - Kaydir * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
        if (transform.localPosition.x < Limit)
        {
            transform.localPosition = new Vector3(Don, transform.localPosition.y, transform.localPosition.z);
        };
    }
}
