/*
 * Loops the object along an iTween path, advancing Percent by Speed/100 per second and wrapping at
 * 1, and faces a point 0.01 ahead; below 20 Health it shakes.
 */
using UnityEngine;

public class FlyingFollow : MonoBehaviour 
{
	public Transform[] Path;
	public float Percent;
	public float Speed;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// For example, Speed 5 adds 0.05 per second, so one loop takes 20 s.
		Percent += Speed / 100 * Time.deltaTime;
		if (Percent > 1) 
		{
			Percent = 0;
		}
		transform.position = iTween.PointOnPath (Path, Percent);
		transform.LookAt (iTween.PointOnPath (Path, Percent+0.01f));
		if (GetComponent<AC130Health> ().Health < 20) 
		{
			// The shake radius is (20-Health)/40: Health 0 gives 0.5 units and Health 10 gives
			// 0.25.
			transform.position = transform.position + Random.insideUnitSphere * (20-GetComponent<AC130Health> ().Health)/40 ;
		}
	}
	void OnDrawGizmos()
	{
		iTween.DrawPath (Path);
	}
}
