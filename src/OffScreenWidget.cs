using UnityEngine;

/// <summary>
/// Marker for an off-screen waypoint. It is visible only when the screen position is outside the
/// view, with an arrow pointing toward the waypoint.
/// </summary>
public class OffScreenWidget : WaypointWidget
{
	#region Serialized Members
	[SerializeField]
	private RotatableGUITexture m_Arrow;
	#endregion

	#region Protected Methods
	protected override void Update()
	{
		base.Update();

		Vector3 screenPos = GetScreenPos();
		// Position runs before the null check, so a widget without a waypoint is still moved to
		// the raw screen position.
		Position( screenPos );

		if( m_Waypoint == null )
		{
			return;
		}
		
		// If we're onscreen, turn off the widget
		Enable( !( OnScreen( screenPos ) ) );

		// If the arrow reference is valid, update it's color and position
		if( m_Arrow != null )
		{
			// Set the arrow's color, keeping it's alpha in check
			Color wayColor = m_Waypoint.IconTint;
			// The arrow's alpha is scaled by m_AlphaFactor, so it fades along with the widget.
			wayColor.a *= m_AlphaFactor;
			m_Arrow.Color = wayColor;

			// Get the offset of the widget from the center of the screen
			Vector2 offsetFromScreen = new Vector2( m_CachedTransform.localPosition.x - 0.5f, m_CachedTransform.localPosition.y - 0.5f );

			// Rotate the arrow to point in the correct direction
			m_Arrow.Rotation = Vector2.Angle( Vector2.up, offsetFromScreen.normalized );
			// Vector2.Angle is unsigned (0 to 180). Negating it for left-side offsets gives a full
			// -180 to 180 turn, e.g. offset (-0.3, 0) gives -90.
			if( offsetFromScreen.x < 0 )
			{
				m_Arrow.Rotation *= -1;
			}
		}
	}


	protected override void Position( Vector3 screenPos )
	{
		// If the waypoint doesn't exist, push ourselves off to the side
		if( ( m_Waypoint == null ) || ( WaypointSystem.Instance.Camera == null ) )
		{
			transform.localPosition = screenPos;
			return;
		}

		// Set the position based on the requested style
		switch( WaypointSystem.Instance.Style )
		{
			// A radial compass based on a 2d circle centered at the screen center
			case WaypointSystem.OffscreenStyle.Compass:
				// Compute the worldspace vector to the waypoint from the camera
				Vector3 fwdToWaypoint = m_Waypoint.transform.position - WaypointSystem.Instance.Camera.transform.position;

				// Use the cameras right and up vectors as the basis for local space to compare worldspace waypoint to
				Vector3 waypointLocalDirection = WaypointSystem.Instance.Camera.transform.InverseTransformDirection( fwdToWaypoint );

				// Look at local xy direction, normalize that, and map to a [ 0, 1 ] range
				waypointLocalDirection.z = 0;
				// Halving the unit xy direction keeps each part within -0.5 to 0.5, centred on 0.5
				// below.
				waypointLocalDirection = waypointLocalDirection.normalized / 2;

				// Compute the widget position in screen space, compensating for aspect ratio and compass size
				screenPos.x = 0.5f + waypointLocalDirection.x * WaypointSystem.Instance.CompassSize / WaypointSystem.Instance.Camera.aspect;
				screenPos.y = 0.5f + waypointLocalDirection.y * WaypointSystem.Instance.CompassSize;
				m_CachedTransform.localPosition = screenPos;
				break;

			// Clamp to a given percentage of the screenspace
			case WaypointSystem.OffscreenStyle.Clamp:
				float safeMargin = WaypointSystem.Instance.SafeMargin;
				screenPos.x = Mathf.Clamp( screenPos.x, safeMargin, ( 1.0f - safeMargin ) );
				screenPos.y = Mathf.Clamp( screenPos.y, safeMargin, ( 1.0f - safeMargin ) );

				// If the waypoint is behind the camera, flip the flip the widget position around the screen center
				// If the waypoint is in front of the camera, leave the screenPos the way it is
				bool waypointBehindCamera = Vector3.Dot( WaypointSystem.Instance.Camera.transform.forward, WaypointSystem.Instance.Camera.transform.position - m_Waypoint.transform.position ) <= 0;
				screenPos.x = ( waypointBehindCamera ) ? screenPos.x : 1 - screenPos.x;
				screenPos.y = ( waypointBehindCamera ) ? screenPos.y : 1 - screenPos.y;

				m_CachedTransform.localPosition = screenPos;
				break;

			default:
				// Any style other than Compass or Clamp throws, so a new enum value needs its own
				// case here.
				throw new UnityException( "WaypointSystem.OffscreenStyle enumeration element not implemented in OffScreenWidget::Widget" );
		}
	}


	protected override void Enable( bool enable )
	{
		base.Enable( enable );

		// The arrow is shown and hidden together with the widget.
		if( m_Arrow != null )
		{
			m_Arrow.gameObject.SetActive( enable );
		}
	}
	#endregion
}
