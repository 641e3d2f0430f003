// Stand-in for the iTween package's path helpers: a Catmull-Rom curve through the path's positions
using UnityEngine;

public class iTween
{
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		int n = path.Length;
		if (n == 1) return path[0].position;
		float t = Mathf.Clamp(percent, 0, 1) * (n - 1);
		int i = Mathf.Min((int)t, n - 2);
		float u = t - i;
		// Ends reuse the end point; iTween extrapolates a control point past each end.
		Vector3 a = path[Mathf.Max(i - 1, 0)].position, b = path[i].position, c = path[i + 1].position, d = path[Mathf.Min(i + 2, n - 1)].position;
		return (b * 2 + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (b * 3 - a - c * 3 + d) * (u * u * u)) * 0.5f;
	}

	public static void DrawPath(Transform[] path)
	{
		int steps = (path.Length - 1) * 10;
		Vector3 prev = PointOnPath(path, 0);
		for (int s = 1; s <= steps; s++)
		{
			Vector3 next = PointOnPath(path, (float)s / steps);
			Gizmos.DrawLine(prev, next);
			prev = next;
		}
	}
}
