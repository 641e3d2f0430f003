using UnityEngine;

public class TurnPerv : MonoBehaviour
{
    public float Speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins about local Z at Speed degrees per second, independent of frame rate.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + Speed * Time.deltaTime);
    }
}
