// Stand-in for the waypoint widget package: the system, waypoints, rotatable textures and the widget base
using UnityEngine;

public class WaypointSystem : MonoBehaviour
{
	public enum OffscreenStyle { Compass, Clamp }
	public static WaypointSystem Instance;
	public Camera Camera;
	public OffscreenStyle Style = OffscreenStyle.Clamp;
	public float CompassSize = 1;
	public float SafeMargin = 0.05f;
	void Awake() { Instance = this; }
}

public class Waypoint : MonoBehaviour
{
	public Color IconTint = Color.white;
}

public class RotatableGUITexture : MonoBehaviour
{
	Color color = Color.white;
	float rotation;
	public Color Color { get => color; set { color = value; var g = GetComponent<GUITexture>(); if (g != null) g.color = value; } }
	public float Rotation { get => rotation; set { rotation = value; Vector3 e = transform.localEulerAngles; transform.localEulerAngles = new Vector3(e.x, e.y, value); } }
}

public abstract class WaypointWidget : MonoBehaviour
{
	public Waypoint m_Waypoint;
	protected Transform m_CachedTransform;
	protected float m_AlphaFactor;
	bool shown = true;

	protected virtual void Awake() { m_CachedTransform = transform; }

	protected virtual void Update()
	{
		m_AlphaFactor = Mathf.MoveTowards(m_AlphaFactor, shown ? 1 : 0, Time.deltaTime * 4);
		var g = GetComponent<GUITexture>();
		if (g == null || m_Waypoint == null) return;
		Color c = m_Waypoint.IconTint;
		c.a *= m_AlphaFactor;
		g.color = c;
	}

	// Viewport point of the waypoint; without a waypoint or camera, a point off the screen.
	protected Vector3 GetScreenPos()
	{
		var s = WaypointSystem.Instance;
		if (m_Waypoint == null || s == null || s.Camera == null) return new Vector3(-1, -1, 0);
		return s.Camera.WorldToViewportPoint(m_Waypoint.transform.position);
	}

	protected bool OnScreen(Vector3 p) => p.z > 0 && p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;

	protected abstract void Position(Vector3 screenPos);

	protected virtual void Enable(bool enable)
	{
		shown = enable;
		var g = GetComponent<GUITexture>();
		if (g != null) g.enabled = enable;
	}
}
