using UnityEngine;

/// <summary>
/// Holds a vehicle prefab reference and has no behaviour.
/// </summary>
public class CarBorner : MonoBehaviour
{
    public GameObject Car;

    // Use this for initialization
    void Start()
    {
       
    }
 
    // Update is called once per frame
    void Update()
    {
      
    }
}
