/*
 * Shows the widget only while its waypoint's screen position counts as on screen, and moves it to
 * that position every frame.
 */
using UnityEngine;

public class OnScreenWidget : WaypointWidget
{
	#region Protected Methods
	protected override void Update()
	{
		base.Update();

		Vector3 screenPos = GetScreenPos();
		Enable( OnScreen( screenPos ) );
		Position( screenPos );
	}


	protected override void Position( Vector3 screenPos )
	{
		if( m_Waypoint == null )
		{
			transform.localPosition = screenPos;
			return;
		}

		m_CachedTransform.localPosition = screenPos;
	}
	#endregion
}
