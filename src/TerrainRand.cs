/*
 * Holds inspector settings only: a prefab, a count defaulting to 1000 and per-axis random rotation
 * values. It has no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainRand : MonoBehaviour
{
	public GameObject prefab;
	public int count = 1000;
	public float randomRotationX;
	public float randomRotationY;
	public float randomRotationZ;
	

}
