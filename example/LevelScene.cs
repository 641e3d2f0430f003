// Builds a level scene (S1, S2, ...): the gunship circling the base, its guns and HUD, the base, allies, enemy waves, effects.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Car;

public static class LevelScene
{
	/// <summary>
	/// Objects without a parent are recorded by Runner.Obj as roots; x, y and z are local to the
	/// parent, or world coordinates for a root.
	/// </summary>
	static GameObject O(string n, Transform p = null, float x = 0, float y = 0, float z = 0) => Runner.Obj(n, p, x, y, z);
	static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();
	static Transform Tr(string n, Transform p = null, float x = 0, float y = 0, float z = 0) => O(n, p, x, y, z).transform;

	/// <summary>
	/// The object is deactivated before its Text is added, so with on false the label exists but
	/// stays hidden until something activates it.
	/// </summary>
	static Text Txt(string n, Transform p, string s, bool on = true)
	{
		var g = O(n, p); g.SetActive(on);
		var t = Add<Text>(g); t.text = s; return t;
	}

	// A sphere collider on a new object, with a kinematic (body 1) or free (body 2) Rigidbody
	static GameObject Ball(string n, Transform p, float y, float r, string tag, int body = 0, float mass = 1)
	{
		// A null tag keeps the object's current tag, Untagged for a new object; gravity is off on
		// every body made here, and Man turns it back on for its parts.
		var g = O(n, p, 0, y, 0); g.tag = tag ?? g.tag;
		Add<SphereCollider>(g).radius = r;
		if (body > 0) { var b = Add<Rigidbody>(g); b.isKinematic = body == 1; b.useGravity = false; b.mass = mass; }
		return g;
	}

	/// <summary>
	/// life becomes the particle system's duration; with prefab false the live object is returned
	/// so children can be added before the caller makes it a prefab, as happens for Blast.
	/// </summary>
	static GameObject Fx(string n, float life, bool deactivate = false, bool prefab = true)
	{
		var g = O(n); Add<ParticleSystem>(g).duration = life;
		Add<CFX_AutoDestructShuriken>(g).OnlyDeactivate = deactivate;
		return prefab ? Engine.Prefab(g) : g;
	}

	/// <summary>
	/// A free Rigidbody tagged Bullet, radius 0.3, carrying the one effect given; Shell40 passes
	/// 20000, 4, 10000, 8 and Shell105 15000, 12, 50000, 10.
	/// </summary>
	static GameObject Shell40(string n, float speed, float range, float damage, float life, GameObject blast)
	{
		var g = Ball(n, null, 0, 0.3f, "Bullet", 2);
		var b = Add<B40mm>(g); b.Speed = speed; b.Range = range; b.Damage = damage; b.DeathTime = life; b.Effects = new[] { blast };
		return Engine.Prefab(g);
	}

	// A soldier: "SoldierAim" first, Flesh body and head (kinematic until the ragdoll opens), a gun in front; root at chest height
	static GameObject Man(string n, float x, float y, float z, out Transform gun)
	{
		var g = O(n, null, x, y, z);
		O("SoldierAim", g.transform, 0, 1.2f);
		// Both parts start kinematic but get gravity back, so they fall once they stop being
		// kinematic; the head sits 0.7 above the body.
		var b = Ball("Body", g.transform, 0, 0.5f, "Flesh", 1).GetComponent<Rigidbody>();
		var h = Ball("Head", g.transform, 0.7f, 0.2f, "Flesh", 1).GetComponent<Rigidbody>();
		b.useGravity = h.useGravity = true;
		gun = Tr("Gun", g.transform, 0, 0.3f, 0.9f);
		Add<Animator>(g);
		Add<RagdollOpener>(g).MyBody = new[] { b, h };
		return g;
	}

	// An allied soldier on a tower (8 m up) facing outward; enemies walk to its AimPos on the ground in front
	static GameObject Ally(string n, float x, float y, float z, GameObject bullet)
	{
		// EnemyTarget is the tag EnemySoldierAI is given as MySearchKey in Build, so enemies can
		// pick this soldier.
		var g = Man(n, x, y, z, out var gun); g.tag = "EnemyTarget";
		var t = Add<TurretSolider>(g); t.MyGun = gun; t.Bullet = bullet; t.myLimit = 30;
		// AimPos is a child 7 m below and 10 m ahead, so it turns with the soldier: for
		// TurretSolider1 at (8, 8, 8), facing (16, 8, 16) gives a 45 degree yaw and AimPos lands
		// near (15.07, 1, 15.07).
		t.AimHelper = Tr("AimHelper", g.transform); t.AimPos = Tr("AimPos", g.transform, 0, -7, 10);
		// The look point doubles x and z at the same height, so only the yaw changes and the
		// soldier faces away from the origin; at the origin the point equals the position and
		// LookAt leaves the rotation unchanged.
		g.transform.LookAt(new Vector3(x * 2, y, z * 2));
		return g;
	}

	/// <summary>
	/// The Button sends msg to this same object, where the T component receives it; alpha only sets
	/// the label's transparency.
	/// </summary>
	static void Btn<T>(string n, Transform p, string msg, string label, float alpha) where T : Component, new()
	{
		var g = O(n, p); Add<T>(g); Runner.Wire(g, msg);
		Txt(n + "Label", g.transform, label).color = new Color(1, 1, 1, alpha);
	}

	static GUITexture Gui(string n, float x, float y, float w, float h)
	{
		var g = Add<GUITexture>(O(n)); g.pixelInset = new Rect(x, y, w, h); return g;
	}

	/// <summary>
	/// Order matters: each effect or shell is made a prefab before anything refers to it, and
	/// Engine.Prefab takes its whole tree out of the scene so it never wakes or updates itself.
	/// </summary>
	public static void Build()
	{
		// Effects and shells (prefabs)
		var dust = Fx("HitDust", 1); var sparks = Fx("HitSparks", 0.5f, true); var blood = Fx("HitBlood", 1);
		// Blast stays a plain object until its light is parented, so the Engine.Prefab call after
		// it takes the light along into the prefab.
		var blast = Fx("Blast", 2, false, false);
		var fl = O("BlastLight", blast.transform); Add<Light>(fl); Add<WFX_LightFlicker>(fl);
		Engine.Prefab(blast);
		var puff = O("BulletPuff"); Add<WaitAndGo>(puff); Engine.Prefab(puff);
		// The enemy bullet and the 20 mm shell differ in size, mass and first effect (puff against
		// dust); sparks and blood follow in both.
		var eb = Ball("EnemyBullet", null, 0, 0.1f, "Metal", 2, 0.25f); Add<B20AI>(eb).Effects = new[] { puff, sparks, blood }; Engine.Prefab(eb);
		var s20 = Ball("Shell20", null, 0, 0.2f, "Metal", 2, 0.2f); Add<B20mm>(s20).Effects = new[] { dust, sparks, blood }; Engine.Prefab(s20);
		var s40 = Shell40("Shell40", 20000, 4, 10000, 8, blast);
		var s105 = Shell40("Shell105", 15000, 12, 50000, 10, blast);

		// The flight route: a circle of radius 240 at 150 m around the base, clockwise seen from above, closed on R36
		var route = O("Route"); var path = new Transform[37];
		// Each step turns 10 degrees: R0 is (240, 150, 0), R9 at -90 degrees is (0, 150, -240),
		// and R36 at -360 degrees returns to R0's point, where the plane starts.
		for (int i = 0; i < 37; i++) { float a = -i * Mathf.PI / 18; path[i] = Tr("R" + i, route.transform, 240 * Mathf.Cos(a), 150, 240 * Mathf.Sin(a)); }
		Add<PathDraw>(O("PathDraw")).Path = path;

		// The plane; the camera rig hangs 12 m under it, yaw 90 looks at the circle's centre
		var plane = O("AC130", null, 240, 150, 0); plane.tag = "Player";
		Add<SphereCollider>(plane).radius = 10;
		var hp = Add<AC130Health>(plane); hp.Health = 100; hp.RecoverSpeed = 1; hp.MyAudio = Add<AudioSource>(plane);
		hp.MyClips = new[] { Runner.Clip("PlaneHit1"), Runner.Clip("PlaneHit2") }; hp.Mayday = Runner.Clip("Mayday");
		var ff = Add<FlyingFollow>(plane); ff.Path = path; ff.Speed = 2;
		// Four propellers at x -9, -3, 3 and 9.
		for (int i = 0; i < 4; i++) Add<TurnPerv>(O("Prop" + (i + 1), plane.transform, i * 6 - 9, 1, 3)).Speed = 1000;
		O("PlaneTarget", plane.transform).tag = "GameController";
		var rig = Tr("CameraRig", plane.transform, 0, -12); var yaw = Tr("CameraYaw", rig); yaw.localEulerAngles = new Vector3(0, 90, 0);
		var cg = O("Main Camera", yaw); cg.tag = "MainCamera"; cg.transform.localEulerAngles = new Vector3(30, 0, 0);
		var cam = Add<Camera>(cg); cam.fieldOfView = 11.5f;
		rig.localEulerAngles = new Vector3(0, -1.8f, 0); // the plane faces 1% ahead on the circle, 1.8 degrees inward
		var mv = Add<MainVision>(cg); mv.sensivity = 20;
		// Only CC_AnalogTV and MotionBlur start enabled; CC_Negative and CC_Grayscale are added
		// switched off.
		Add<ReklamInterstitial>(cg); Add<CC_AnalogTV>(cg); Add<CC_Negative>(cg).enabled = false; Add<CC_Grayscale>(cg).enabled = false; Add<MotionBlur>(cg);
		// gn and st are indexed by gun (0 is 20 mm, 1 is 40 mm, 2 is 105 mm), and the same index
		// is used for guns, gun points, shells and HUD rows.
		string[] gn = { "20", "40", "105" }, st = { "Armed", "x4", "Ready" };
		var guns = new Transform[3]; mv.GunPoints = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The guns hang 12 m below the plane at x 6, spaced along z at 3, 0 and -3; each gun
			// point is 1.5 m in front of its gun.
			guns[i] = Tr("mm" + gn[i], plane.transform, 6, -12, 3 - 3 * i); Add<AudioSource>(guns[i].gameObject);
			mv.GunPoints[i] = Tr("GunPoint" + gn[i], guns[i], 0, 0, 1.5f);
		}
		O("Muzzle", mv.GunPoints[0]);
		// Cannons must keep the order of gn so that index i fires the shell meant for gun i.
		mv.mm20 = guns[0]; mv.mm40 = guns[1]; mv.mm105 = guns[2]; mv.Cannons = new[] { s20, s40, s105 };
		mv.WeaponSounds = new AudioClip[6];
		string[] ws = { "Fire20", "Fire40", "Fire105", "Overheat", "Reload40", "Reload105" };
		// WeaponSounds holds the three firing clips, then Overheat, Reload40 and Reload105.
		for (int i = 0; i < 6; i++) mv.WeaponSounds[i] = Runner.Clip(ws[i]);

		// The HUD
		var c = Tr("Canvas");
		Txt("PosTx", c, ""); Txt("PosTz", c, ""); Add<Image>(O("Heat", c)).fillAmount = 0;
		var hl = Tr("GameHudList", c); foreach (var n in gn) O("Hud" + n, hl);
		mv.WeaponList = new Text[3];
		for (int i = 0; i < 3; i++) { mv.WeaponList[i] = Txt("W" + gn[i], c, gn[i] + "mm"); Txt("Status" + gn[i], mv.WeaponList[i].transform, st[i]); }
		// The value is set before the listener is added, so the start value 0.5 sends no
		// ChangedVectors; later changes send it to the slider's own object, where ZoomSliderer is.
		var zs = O("ZoomSlider", c); mv.Zoom = Add<Slider>(zs); Add<ZoomSliderer>(zs); mv.Zoom.value = 0.5f;
		mv.Zoom.onValueChanged.AddListener(v => zs.SendMessage("ChangedVectors"));
		mv.Sensiviter = Add<Slider>(O("SensivitySlider", c)); mv.Sensiviter.value = 0.04f;
		mv.SensShow = Txt("SensText", c, ""); mv.ZoomShow = Txt("ZoomText", c, "");
		// Mover covers the left 1080 by 720 pixels and the fire button sits to its right at x
		// 1100; AimPoint (540, 360) is Mover's centre, where Runner's drag command touches.
		mv.Mover = Gui("Mover", 0, 0, 1080, 720); mv.FireTexture = Gui("FireButton", 1100, 50, 150, 150);
		Runner.AimPoint = new Vector2(540, 360);
		O("PlaneHealthBar", Tr("PlaneDamageMeter", c));
		Add<MoneyCounter>(Txt("MoneyText", c, "").gameObject);
		// The death panel starts at alpha 0, present but invisible, and its texts start inactive.
		var dp = O("DeathPanel", c); var dr = Add<RawImage>(dp); dr.texture = Runner.Tex("DeathPanel"); dr.color = new Color(1, 1, 1, 0);
		var pd = Tr("PlaneDown", dp.transform); Txt("PlaneDown1", pd, "Your gunship was shot down", false); Txt("PlaneDown2", pd, "Mayday! The AC-130 is lost", false);
		var bd = Tr("BaseDown", dp.transform); Txt("BaseDown1", bd, "The base has fallen", false); Txt("BaseDown2", bd, "The enemy took the base", false);
		Txt("MissionFailed", dp.transform, "Mission failed", false); Txt("Retry", dp.transform, "Retry", false); Txt("BackToMenu", dp.transform, "Menu", false);
		var ad = O("ADPanel", dp.transform); Add<Image>(O("ADTimer", ad.transform)).fillAmount = 0; ad.SetActive(false);
		var pm = Tr("PauseMenu", c); Add<RawImage>(O("PausePanel", pm)).gameObject.SetActive(false); Txt("PausedText", pm, "Paused", false);
		Btn<PauseResume>("PauseButton", c, "ClickedMe", "II", 1);
		var el = O("EffectList", c); Add<ImageEfCheck>(el);
		var eo = Tr("EffectButtons", el.transform); Txt("NoEffects", el.transform, "Image effects off");
		Btn<HD>("HD", eo, "HDCam", "HD", 0.5f); Btn<IRS>("IRS", eo, "IRSCam", "IRS", 0.5f); Btn<CLR>("CLR", eo, "CLRCam", "CLR", 1);
		var ms = O("MenuSounds"); Add<AudioSource>(ms); Add<MenuSounds>(ms).ClickSound = Runner.Clip("Click");

		// The ground (top at y 0) and the base with its target part, health bar and waypoint
		Add<SphereCollider>(O("Ground", null, 0, -100000)).radius = 100000;
		var bs = O("Base"); bs.tag = "Base"; var wp = Add<Waypoint>(bs);
		// A radius-3 target tagged EnemyTarget, so the base is among the things enemies seek
		// besides the allies.
		Add<EnemyTargets>(Ball("BaseTarget", bs.transform, 1, 3, "EnemyTarget"));
		var bc = Tr("BaseCanvas", bs.transform, 0, 12);
		var ld = Add<LevelDeffenceHealth>(bs); ld.Damage = 100; ld.RecoverSpeed = 1; ld.myCanvas = bc; ld.HealthBar = Tr("BaseBar", Tr("BaseBarFrame", bc));

		// Enemy soldier and gun car prefabs, the wave spawner with seven points 110 m out (cars at the seventh, 130 m)
		var man = Man("EnemySoldier", 0, 0, 0, out var mg); man.tag = "EnemyMan"; Add<NavMeshAgent>(man);
		var ai = Add<EnemySoldierAI>(man); ai.MySearchKey = "EnemyTarget"; ai.Bullet = eb; ai.MyGun = mg;
		Engine.Prefab(man);
		var car = Ball("EnemyCar", null, 0, 2.5f, "Metal", 2, 1000);
		O("CarSmoke", car.transform).SetActive(false); O("CarFire", car.transform).SetActive(false);
		var tur = Tr("CarTurret", car.transform, 0, 3); O("CarGunner", tur);
		var et = Add<EnemyTurret>(car); et.myTurret = tur; et.Bullet = eb; et.Mydamage = 45;
		// Two hinged wheels, 2 m to each side of the body's centre and 1 m below it.
		et.MyJoints = new[] { Add<HingeJoint>(O("Wheel1", car.transform, -2, -1)), Add<HingeJoint>(O("Wheel2", car.transform, 2, -1)) };
		Add<CarController>(car); Add<CarAIControl>(car);
		Engine.Prefab(car);
		var eg = O("EnemyBorner"); var bu = Add<EnemyBurner>(eg); bu.Man = man; bu.Car = car; bu.ManMax = 3;
		bu.Points = new Transform[7]; bu.Checkers = new Renderer[7];
		for (int i = 0; i < 7; i++)
		{
			// Seven points 360/7 degrees apart: i 0 is (110, 1, 0), and i 6, at 12π/7 with radius
			// 130, comes to about (81.1, 1, -101.6).
			float a = i * 2 * Mathf.PI / 7, r = i == 6 ? 130 : 110;
			var p = bu.Points[i] = Tr("Point" + (i + 1), eg.transform, r * Mathf.Cos(a), 1, r * Mathf.Sin(a));
			// Looking at (0, 1, 0) from the same height turns each point toward the base without
			// tilting it.
			p.LookAt(new Vector3(0, 1, 0)); bu.Checkers[i] = Add<Renderer>(p.gameObject);
		}
		// body 0 gives only a collider, no Rigidbody; the jeep is moved to (-120, 1, 40) after
		// Ball places it at the origin, and its goal stands near the base.
		var jeep = Ball("EnemyJeep", null, 0, 1.5f, "Metal"); jeep.transform.position = new Vector3(-120, 1, 40);
		Add<NavMeshAgent>(jeep); Add<EnemyJeep>(jeep).Target = Tr("JeepGoal", null, -14, 1, 6);

		// Allies: one on a tower at the base, recruits (prefab) on the other towers, the recruit markers
		Ally("TurretSolider1", 8, 8, 8, s20);
		var rec = Engine.Prefab(Ally("TurretSoliderRecruit", 0, 0, 0, s20)); // prefab roots at the origin
		var rb = O("RecruitBorner"); var rbs = Add<RecruitBorner>(rb); rbs.Man = rec;
		// With TurretSolider1 at (8, 8, 8), these are the other three corners of the same 16 m
		// square at tower height.
		rbs.Pos = new[] { Tr("RecruitPos1", rb.transform, -8, 8, 8), Tr("RecruitPos2", rb.transform, 8, 8, -8), Tr("RecruitPos3", rb.transform, -8, 8, -8) };
		var rh = O("Recruits"); Add<RecruitHolder>(rh);
		for (int i = 1; i <= 3; i++) O("Recruit" + i, rh.transform).SetActive(false);

		// Waypoint markers, sand storm, achievements, the sign-in the menu started
		var wsys = Add<WaypointSystem>(O("Waypoints")); wsys.Camera = cam;
		var on = O("OnScreenWidget"); Add<GUITexture>(on); Add<OnScreenWidget>(on).m_Waypoint = wp;
		var off = O("OffScreenWidget"); Add<GUITexture>(off); var ow = Add<OffScreenWidget>(off); ow.m_Waypoint = wp;
		var ar = O("Arrow", off.transform); Add<GUITexture>(ar);
		// m_Arrow is non-public, so it is set by reflection; if GetField found no such field it
		// would return null and SetValue would throw.
		typeof(OffScreenWidget).GetField("m_Arrow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ow, Add<RotatableGUITexture>(ar));
		var ss = Tr("SandStorm"); Add<SandStormQuality>(ss.gameObject); O("Storm1", ss); O("Storm2", ss);
		var ach = Add<Achivementer>(O("Achivementer")); ach.Ach1Code = "CgkILevelDone"; ach.Ach2Code = "CgkIGunshipHero";
		Add<GooglePlaySession>(O("GooglePlaySession"));
	}
}
