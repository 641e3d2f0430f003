/*
 * Runs the S1 level through scripted input (touches, drags, keys, slider moves, clicks and sent
 * messages) and checks the HUD, camera and menus: achievements on finishing, aiming and zoom, the
 * three cannons' heat, magazine and reload states, camera effects by quality, sand storms, the
 * flight path, pause and interstitial ads, and waypoint markers. Runner.Show gives a line of text
 * describing an object's state, and most asserts match fields in it. Play.Scene loads the scene
 * afresh with named integer settings, while Play.More continues the same run; both return the log
 * text that asserts search.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelUiTests
{
	static string S(string name) => Runner.Show(name);
	static GameObject Cam => GameObject.Find("Main Camera");
	static MainVision Mv => Cam.GetComponent<MainVision>();
	static Transform T(string name) => Runner.Find(name).transform;
	static float Cos(Vector3 a, Vector3 b) => Vector3.Dot(a.normalized, b.normalized);
	/// <summary>
	/// A touch at screen point (1175, 125) fires the selected cannon, as the Fire20 log in
	/// ThreeCannons shows.
	/// </summary>
	const string Fire = "touch 1175 125\n";
	/// <summary>
	/// Checks that the named HUD is active and the other two are inactive.
	/// </summary>
	static void Hud(string on) { foreach (var n in new[] { "20", "40", "105" }) Assert.StartsWith($"Hud{n}: {(n == on ? "active" : "inactive")}", S("Hud" + n)); }

	[Fact]
	public void LevelFinishAchievements()
	{
		var lines = Play.Scene("S1", "wait 0.1\nsend Achivementer FinishedLevel").Split('\n');
		Assert.Contains("Social: achievement CgkILevelDone progress 100", lines);
		Assert.Contains("Social: achievement CgkIGunshipHero progress 100", lines);
	}

	[Fact]
	public void AimingAndZoom()
	{
		Play.Scene("S1", "wait 0.1\ndrag 100 50\nwait 0.02");
		// sensitivity 20 - (5 - 0.5*5) - (13 - 0.04*13) = 5.02; a drag turns by d * 5.02 * 0.02
		Assert.Equal(100.04f, T("CameraYaw").localEulerAngles.y, 0.05f);
		Assert.Equal(24.98f, Cam.transform.localEulerAngles.x, 0.05f);
		var p = Cam.transform.position;
		// The position readouts show the camera's x and z with two decimals.
		Assert.Contains($"text=\"{p.x:.00}\"", S("PosTx"));
		Assert.Contains($"text=\"{p.z:.00}\"", S("PosTz"));
		Assert.True(Physics.Raycast(p, Cam.transform.forward, out var hit, 1000));
		// Each cannon points at the point under the crosshair, within a cosine of 0.99999.
		foreach (var g in new[] { "mm20", "mm40", "mm105" }) Assert.True(Cos(T(g).forward, hit.point - T(g).position) > 0.99999f, g);
		// Zoom 0 gives field of view 3 and reads 20.0x; sensitivity 1 reads 1.50.
		Play.More("slider ZoomSlider 0\nslider SensivitySlider 1\nwait 0.02");
		Assert.Contains("fov=3", S("Main Camera"));
		Assert.Contains("text=\"Zoom 20.0x\"", S("ZoomText"));
		Assert.Contains("text=\"1.50\"", S("SensText"));
		Play.More("drag 400 0\nwait 0.02");
		// At full sensitivity a 400 px drag turns past 190, and within 2 s the yaw has settled
		// back to 180.
		Assert.True(T("CameraYaw").localEulerAngles.y > 190);
		Play.More("wait 2");
		Assert.Equal(180, T("CameraYaw").localEulerAngles.y, 0.5f);
	}

	[Fact]
	public void ThreeCannons()
	{
		// heat per shot 3 - Cooler20; 105 mm ready 0.25 + 15 - Reload105 = 10.25 s after its shot
		var log = Play.Scene("S1", "wait 0.1\n" + Fire, ("Cannon45", 1), ("Cannon105", 1), ("Cooler20", 1), ("Reload105", 5));
		Assert.Contains("mm20 plays Fire20", log);
		// Cooler20 1 cuts heat per shot to 3 - 1 = 2.
		Assert.Equal(2, Mv.Heat20);
		// Key c moves to the owned 40 mm, whose icon is fully opaque.
		Play.More("key c 0\nwait 0.1");
		Hud("40");
		Assert.Contains("color=(255,255,255,1)", S("W40"));
		// Firing the 105 mm starts its reload at once and shakes the camera rig off (0, -12, 0).
		log = Play.More("key c 0\nwait 0.1\n" + Fire + "wait 0.1");
		Hud("105");
		Assert.Contains("mm105 plays Fire105\nmm105 plays Reload105", log);
		Assert.True(Vector3.Distance(T("CameraRig").localPosition, new Vector3(0, -12, 0)) > 1e-4f);
		Assert.Contains("text=\"Reloading\" color=(1,0,0,1)", S("Status105"));
		// A touch during reload fires nothing; 10.1 s after the shot it is still reloading and by
		// 10.3 s it is ready with the rig back in place.
		log = Play.More(Fire + "wait 10");
		Assert.DoesNotContain("Fire105", log);
		Assert.Contains("Reloading", S("Status105"));
		Play.More("wait 0.2");
		Assert.Contains("text=\"Ready\" color=(1,1,1,1)", S("Status105"));
		Assert.Equal(new Vector3(0, -12, 0), T("CameraRig").localPosition);
		// From the 105 mm the next switch wraps around to the 20 mm.
		Play.More("key c 0\nwait 0.02");
		Hud("20");
	}

	[Fact]
	public void ZoomDrivesSensitivity()
	{
		Play.Scene("S1", "wait 0.1\nslider ZoomSlider 0.8");
		// Zoom 0.8 sets the sensitivity slider to 0.4.
		Assert.Contains("value=0.4", S("SensivitySlider"));
	}

	[Fact]
	public void CameraEffectButtons()
	{
		Play.Scene("S1", "wait 0.1", ("ImageEffects", 1), ("Quality", 3));
		var c = Cam;
		bool[] On() => new[] { c.GetComponent<CC_AnalogTV>().enabled, c.GetComponent<MotionBlur>().enabled, c.GetComponent<CC_Negative>().enabled, c.GetComponent<CC_Grayscale>().enabled };
		// Reads the alpha from a label's color field.
		string A(string n) => S(n + "Label").Split("color=(255,255,255,")[1].Split(')')[0];
		Assert.Equal(new[] { true, true, false, false }, On());
		// One click on each button flips all four effects, and the labels' alpha shows their state
		// as 1 or 0.5; a second round restores both.
		Play.More("click HD\nclick IRS\nclick CLR");
		Assert.Equal(new[] { false, false, true, true }, On());
		Assert.Equal(new[] { "1", "1", "0.5" }, new[] { A("HD"), A("IRS"), A("CLR") });
		Play.More("click HD\nclick IRS\nclick CLR");
		Assert.Equal(new[] { true, true, false, false }, On());
		Assert.Equal(new[] { "0.5", "0.5", "1" }, new[] { A("HD"), A("IRS"), A("CLR") });
	}

	[Fact]
	public void ImageEffectsByQuality()
	{
		// Effects and their buttons show only for ImageEffects 1 at Quality 3 among these cases;
		// Quality 2, or ImageEffects 0 at Quality 5, hide them.
		foreach (var (fx, q, on) in new[] { (1, 3, true), (1, 2, false), (0, 5, false) })
		{
			Play.Scene("S1", "wait 0.1", ("ImageEffects", fx), ("Quality", q));
			Assert.StartsWith("EffectButtons: " + (on ? "active" : "inactive"), S("EffectButtons"));
			Assert.StartsWith("NoEffects: " + (on ? "inactive" : "active"), S("NoEffects"));
			Assert.Equal(on, Cam.GetComponent<CC_AnalogTV>().enabled);
			Assert.Equal(on, Cam.GetComponent<MotionBlur>().enabled);
		}
	}

	[Fact]
	public void SandStormByQuality()
	{
		foreach (var q in new[] { 5, 4 })
		{
			Play.Scene("S1", "wait 0.1", ("Quality", q));
			// Storms show at Quality 5 and not at Quality 4.
			foreach (var n in new[] { "Storm1", "Storm2" }) Assert.StartsWith(n + (q == 5 ? ": active" : ": inactive"), S(n));
		}
	}

	[Fact]
	public void FlightPath()
	{
		Play.Scene("S1", "wait 2.5");
		// Speed 2: 2 % of the circle a second, clockwise from above, facing 1 % ahead
		var p = T("AC130").position;
		Assert.Equal(240, new Vector2(p.x, p.z).magnitude, 0.5f);
		// 2.5 s at 2 % a second is 5 % of the circle, or 18°, clockwise from the start at angle 0,
		// the path's first point (240, 150, 0), hence -18°.
		Assert.Equal(-18f, Mathf.Atan2(p.z, p.x) * Mathf.Rad2Deg, 0.2f);
		// 1 % is 3.6°, so the plane faces the point at -21.6°; the chord to it runs along the
		// tangent at -19.8°, which is 0.3456 rad.
		Assert.True(Cos(T("AC130").forward, new Vector3(-Mathf.Sin(0.3456f), 0, -Mathf.Cos(0.3456f))) > 0.9998f);
		var ff = T("AC130").GetComponent<FlyingFollow>();
		// At health 10 the plane shakes off its path point by more than 0 and at most 0.25.
		T("AC130").GetComponent<AC130Health>().Health = 10;
		Play.More("wait 0.02");
		float d = Vector3.Distance(T("AC130").position, iTween.PointOnPath(ff.Path, ff.Percent));
		Assert.True(d > 0 && d <= 0.25f, "shake " + d);
		var log = Play.More("send PathDraw OnDrawGizmos\nsend AC130 OnDrawGizmos").Split('\n');
		// DrawPath draws 10 lines per path segment, so 720 lines mean 72 segments across the two
		// draws.
		Assert.Equal(720, log.Count(l => l.StartsWith("Gizmos line ")));
		Assert.StartsWith("Gizmos line (240.00, 150.00, 0.00) to", log[0]);
	}

	[Fact]
	public void PauseAndResume()
	{
		var log = Play.Scene("S1", "wait 0.1\nclick PauseButton");
		Assert.Contains("MenuSounds plays Click", log);
		// Pausing sets timeScale to 0, so Time.time stays put through a second of waiting; Escape
		// restores 1 and hides the pause panel.
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("PausePanel: active", S("PausePanel"));
		Assert.StartsWith("PausedText: active", S("PausedText"));
		float t = Time.time;
		Play.More("wait 1");
		Assert.Equal(t, Time.time);
		Play.More("key escape 0\nwait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("PausePanel: inactive", S("PausePanel"));
		Assert.StartsWith("PausedText: inactive", S("PausedText"));
	}

	[Fact]
	public void InterstitialAd()
	{
		var log = Play.Scene("S1", "wait 0.1\nsend Main Camera Show\nwait 0.1\nsend Main Camera Show\nwait 0.1");
		// Each Show message to the camera logs one interstitial.
		Assert.Equal(2, log.Split('\n').Count(l => l == "Ad: interstitial ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX shown"));
	}

	[Fact]
	public void WaypointMarkers()
	{
		Play.Scene("S1", "wait 0.5");
		GUITexture G(string n) => Runner.Find(n).GetComponent<GUITexture>();
		var v = Cam.GetComponent<Camera>().WorldToViewportPoint(T("Base").position);
		// With the base on screen only the on-screen widget shows, placed exactly at the base's
		// viewport point.
		Assert.True(G("OnScreenWidget").enabled && !G("OffScreenWidget").enabled && !Runner.Find("Arrow").activeSelf);
		Assert.Equal(v, T("OnScreenWidget").position);
		Play.More("drag 1000 0\nwait 0.5"); // the base is now off the lower left of the screen
		Assert.True(!G("OnScreenWidget").enabled && G("OffScreenWidget").enabled && Runner.Find("Arrow").activeSelf);
		var w = T("OffScreenWidget").position;
		// Clamp style pins the off-screen widget at SafeMargin 0.05 from the lower left corner,
		// with the arrow turned to 225° to point that way.
		Assert.Equal((0.05f, 0.05f), (w.x, w.y));
		Assert.Equal(225, T("Arrow").localEulerAngles.z, 0.5f);
		WaypointSystem.Instance.Style = WaypointSystem.OffscreenStyle.Compass;
		Play.More("wait 0.1");
		w = T("OffScreenWidget").position;
		// Scaling x by 16/9 measures it in y's units on a 16:9 view; in Compass style the widget
		// lies 0.5 from the centre, in the lower left quarter.
		Assert.Equal(0.5f, new Vector2((w.x - 0.5f) * 16 / 9, w.y - 0.5f).magnitude, 0.001f);
		Assert.True(w.x < 0.5f && w.y < 0.5f);
	}

	[Fact]
	public void Cannon20_OverheatLocksFor5MinusTimer20()
	{
		var log = Play.Scene("S1", "wait 0.1", ("Timer20", 2));
		// Holds fire in 0.1 s steps, up to 150, until the status reads Overheat.
		for (int i = 0; i < 150 && !S("Status20").Contains("Overheat"); i++) log += Play.More("key f 0.1");
		Assert.Contains("text=\"Overheat\" color=(1,0,0,1)", S("Status20"));
		Assert.Contains("mm20 plays Overheat", log);
		log = Play.More("key f 1\nwait 1.85"); // locked for 3 s, no cooling meanwhile
		Assert.DoesNotContain("Fire20", log);
		// With no cooling during the lock, heat stays at 80 or above; 3.05 s into the lock the
		// cannon is armed again with heat at 0.
		Assert.True(Mv.Heat20 >= 80);
		Assert.Contains("Overheat", S("Status20"));
		Play.More("wait 0.2");
		Assert.Contains("text=\"Armed\" color=(1,1,1,1)", S("Status20"));
		Assert.Contains("fill=0", S("Heat"));
	}

	[Fact]
	public void Cannon40_FourRoundsThenReloads10MinusReload45()
	{
		Play.Scene("S1", "wait 0.1\nkey c 0", ("Cannon45", 1), ("Reload45", 4));
		// Cannon45 gives a magazine of four, and each shot takes one.
		Assert.Contains("text=\"x4\"", S("Status40"));
		for (int i = 3; i >= 1; i--)
		{
			Play.More(Fire + "wait 0.2");
			Assert.Contains($"text=\"x{i}\" color=(1,1,1,1)", S("Status40"));
			Play.More("wait 1");
		}
		var log = Play.More(Fire + "wait 0.2");
		Assert.Contains("mm40 plays Fire40\nmm40 plays Reload40", log);
		Assert.Contains("text=\"Reloading\" color=(1,0,0,1)", S("Status40"));
		log = Play.More(Fire + "wait 5.6"); // reload ends 0.1 + 6 s after the fourth shot
		Assert.DoesNotContain("Fire40", log);
		Assert.Contains("Reloading", S("Status40"));
		// Still reloading 5.8 s after the fourth shot, loaded with four at 6.2 s.
		Play.More("wait 0.4");
		Assert.Contains("text=\"x4\" color=(1,1,1,1)", S("Status40"));
	}

	[Fact]
	public void ChangeWeapon_SkipsUnownedCannons()
	{
		Play.Scene("S1", "wait 0.1\nkey c 0\nwait 0.02", ("Cannon105", 1));
		// With only the 105 mm owned, the switch goes 20 to 105 and back to 20; with only the 40
		// mm, 20 to 40 and back; with neither it stays on 20 and both icons are transparent.
		Hud("105");
		Assert.Contains("fov=20", S("Main Camera"));
		Play.More("wait 0.02\nkey c 0");
		Hud("20");
		Play.Scene("S1", "wait 0.1\nkey c 0", ("Cannon45", 1));
		Hud("40");
		Play.More("wait 0.02\nkey c 0");
		Hud("20");
		Play.Scene("S1", "wait 0.1\nkey c 0");
		Hud("20");
		Assert.Contains("color=(255,255,255,0)", S("W40"));
		Assert.Contains("color=(255,255,255,0)", S("W105"));
	}

	[Fact]
	public void Pause_AdAtMostOncePer120s()
	{
		// With an ad due, pausing opens the ad panel and the game keeps running; 3.1 s after the
		// click the ad plays, the panel closes and the game pauses.
		Play.Scene("S1", "wait 0.1\nclick PauseButton\nwait 1.5", ("lastS", -200));
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("ADPanel: active", S("ADPanel"));
		Assert.Contains("fill=1", S("ADTimer"));
		var log = Play.More("wait 1.6");
		Assert.Contains("Ad: interstitial", log);
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("ADPanel: inactive", S("ADPanel"));
		Assert.StartsWith("PausedText: active", S("PausedText"));
		// Resuming and pausing again a second later plays no ad and pauses at once.
		log = Play.More("click PauseButton\nwait 1\nclick PauseButton");
		Assert.DoesNotContain("Ad:", log);
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("ADPanel: inactive", S("ADPanel"));
		Assert.StartsWith("PausedText: active", S("PausedText"));
	}
}
