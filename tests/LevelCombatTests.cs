/*
 * Runs the S1 level through scripted scenes and frame steps to check combat: player shells and
 * their blast radii, enemy bullets on the plane, allies and the base, plane and base health with
 * the failure screens that follow, enemy waves, soldiers, gun cars, recruits, ragdolls and effect
 * lifetimes. Tests start the scene with Play.Scene, some with named integer upgrade settings, then
 * spawn or move objects and advance time with Runner.Frames or Wait. The static helpers find
 * objects, spawn copies of the prefabs held by the EnemyBurner, and fire shells by instantiating a
 * prefab aimed from one point at another.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class LevelCombatTests
{
	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
	/// <summary>
	/// Takes the first object found, so at least one must exist; an empty result throws on the
	/// index.
	/// </summary>
	static T One<T>() where T : Object => Object.FindObjectsOfType<T>()[0];
	static int N<T>() where T : Object => Object.FindObjectsOfType<T>().Length;
	static int P(string k) => PlayerPrefs.GetInt(k);
	static GameObject G(string n) => Runner.Find(n);
	static GameObject[] Tagged(string t) => GameObject.FindGameObjectsWithTag(t);
	static GameObject Cannon(int i) => One<MainVision>().Cannons[i];
	/// <summary>
	/// The bullet prefab held by the soldier prefab that the EnemyBurner spawns, so Shoot can fire
	/// enemy rounds without a living soldier.
	/// </summary>
	static GameObject EnemyShot => One<EnemyBurner>().Man.GetComponent<EnemySoldierAI>().Bullet;
	static GameObject Put(GameObject p, Vector3 at) => Object.Instantiate(p, at, Quaternion.identity);
	static GameObject Man(float x, float z) => Put(One<EnemyBurner>().Man, V(x, 1, z));
	static Rigidbody[] Parts(GameObject m) => m.GetComponent<RagdollOpener>().MyBody;
	/// <summary>
	/// A soldier counts as down only when its Animator is off and every ragdoll body has left
	/// kinematic mode.
	/// </summary>
	static bool Down(GameObject m) => !m.GetComponent<Animator>().enabled && Parts(m).All(b => !b.isKinematic);
	// Launches a shell from `from` at `to` and runs one frame
	static void Shoot(GameObject shell, Vector3 to, Vector3 from) { Object.Instantiate(shell, from, Quaternion.LookRotation(to - from)); Runner.Frames(1); }
	/// <summary>
	/// Drops a 20 mm shell from 5 m straight above the first ragdoll part, a direct hit.
	/// </summary>
	static void Kill(GameObject m) { var b = Parts(m)[0].transform.position; Shoot(Cannon(0), b, b + V(0, 5, 0)); }
	/// <summary>
	/// Fires an enemy bullet up at the plane from 12 m below, then runs one more frame.
	/// </summary>
	static void HitPlane() { var p = One<AC130Health>().transform.position; Shoot(EnemyShot, p, p - V(0, 12, 0)); Runner.Frames(1); }
	/// <summary>
	/// Fires an enemy bullet level along the ground from 10 m out toward (0, 1, 0), the point these
	/// tests treat as the base.
	/// </summary>
	static void HitBase() => Shoot(EnemyShot, V(0, 1, 0), V(0, 1, 10));
	/// <summary>
	/// Alpha of the DeathPanel image, read to follow the failure screen fading in.
	/// </summary>
	static float Alpha() => G("DeathPanel").GetComponent<UnityEngine.UI.RawImage>().color.a;
	/// <summary>
	/// Converts seconds to frames at 50 a second and rounds, so Wait(0.3f) runs 15 frames and
	/// Wait(7.2f) runs 360.
	/// </summary>
	static void Wait(float s) => Runner.Frames((int)System.Math.Round(s * 50));

	[Fact]
	public void PlayerShells()
	{
		Play.Scene("S1", "wait 0.1");
		// A 20 mm shell fired upward from 300 m meets nothing; it is kept as stray to time its
		// lifetime at the end.
		Shoot(Cannon(0), V(0, 900, 0), V(0, 300, 0));
		var stray = G("Shell20(Clone)");
		var aimed = Man(-60, 20);
		Kill(aimed);
		Assert.Contains("HitHim", Engine.Logs);
		Assert.True(Down(aimed) && !aimed.GetComponent<EnemySoldierAI>().enabled && aimed.tag == "Finish");
		// 40 mm, Range 4: kills the hit soldier without a push, spares one 5 m off
		var a = Man(-60, 0); var b = Man(-60, 5);
		Shoot(Cannon(1), V(-60, 1.7f, 0), V(-60, 6, 0));
		// Zero horizontal velocity on the first ragdoll part shows the 40 mm blast knocks the
		// soldier down without pushing it.
		Assert.True(Down(a) && !Down(b) && Parts(a)[0].velocity.x == 0 && Parts(a)[0].velocity.z == 0);
		// 105 mm, Range 12: kills and pushes a soldier 9 m off, kills a car 8 m off, spares one 15 m off
		var c = Man(-60, -40); var d = Man(-51, -40); var e = Man(-45, -40);
		var car = Put(One<EnemyBurner>().Car, V(-60, 2.5f, -48));
		Shoot(Cannon(2), V(-60, 1.7f, -40), V(-60, 6, -40));
		// d stands 9 m east of the blast, so the push shows as an x velocity above 1 on its first
		// part.
		Assert.True(Down(c) && Down(d) && !Down(e) && Parts(d)[0].velocity.x > 1);
		// EnemySoldiers shows a soldier's 50 is paid about 5 s after death, so the 150 here comes
		// from the car alone.
		Assert.Equal((150, 1), (P("Money"), P("KilledTurret")));
		Assert.Equal(0, N<B40mm>());
		// Waits until about 7.9 s of scene time; a destroyed Unity object converts to false, so
		// the next asserts put the stray shell's removal between about 7.9 and 8.2 s.
		Wait(7.9f - Time.time);
		Assert.True(stray);
		Wait(0.3f);
		Assert.False(stray);
	}

	[Fact]
	public void Blast_RangeUpgradesWiden()
	{
		// Offsets are 0, 5 and 7 m from the 40 mm blast and 0, 14 and 17 m from the 105 mm one, so
		// two upgrade levels must carry radius 4 past 5 m but not 7 m, and radius 12 past 14 m but
		// not 17 m.
		Play.Scene("S1", "wait 0.1", ("Range45", 2), ("Range105", 2));
		var m = new[] { Man(-60, 0), Man(-60, 5), Man(-60, 7), Man(-60, -40), Man(-46, -40), Man(-43, -40) };
		Shoot(Cannon(1), V(-60, 1.7f, 0), V(-60, 6, 0));
		Shoot(Cannon(2), V(-60, 1.7f, -40), V(-60, 6, -40));
		Assert.Equal(new[] { true, true, false, true, true, false }, m.Select(Down));
	}

	[Fact]
	public void EnemyBullets()
	{
		Play.Scene("S1", "wait 0.1", ("Armor", 3));
		HitPlane();
		// With Armor 3 one enemy bullet costs the plane 0.7 of its 100 health.
		Assert.Equal(99.3f, One<AC130Health>().Health, 3);
		Assert.Contains(Engine.Logs, l => l.StartsWith("AC130 plays PlaneHit"));
		var ally = G("TurretSolider1"); var enemy = Man(-60, 0);
		// A shot from (8, 8, 2) toward (8, 8, 8) reaches the allied turret soldier, which falls
		// and stops its script; the shot at the enemy soldier leaves it standing.
		Shoot(EnemyShot, V(8, 8, 8), V(8, 8, 2));
		Shoot(EnemyShot, V(-60, 1, 0), V(-60, 1, 6));
		Assert.True(Down(ally) && !ally.GetComponent<TurretSolider>().enabled);
		Assert.False(Down(enemy));
	}

	[Fact]
	public void PlaneHealthAndDeath()
	{
		// lastS -200, as in Pause_AdAtMostOncePer120s, lets an interstitial show on the failure
		// screen.
		Play.Scene("S1", "wait 0.1", ("lastS", -200), ("PlaneRec", 1));
		var hp = One<AC130Health>();
		Assert.Equal(100, hp.Health);
		HitPlane();
		// One unarmored hit leaves 99 of 100, drawn as x scale 0.99.
		Assert.Contains("scale=(0.99, 1.00, 1.00)", Runner.Show("PlaneHealthBar"));
		Wait(1);
		Assert.Equal(100, hp.Health); // PlaneRec 1 lets it recover up to full, at RecoverSpeed 1 a second
		hp.Health = 1;
		HitPlane();
		Assert.Contains("AC130 plays Mayday", Engine.Logs);
		Wait(1);
		// A second after the fatal hit the Route object has sunk to about -3 m, and the death
		// panel has faded in to about 0.2 alpha.
		Assert.InRange(G("Route").transform.position.y, -3.2f, -3);
		Assert.Equal(0.2f, Alpha(), 1);
		// 8.2 s after the fatal hit the ad panel is up but no ad has played; the ad comes within
		// the next 3 s and closes the panel.
		Wait(7.2f);
		Assert.True(G("ADPanel").activeSelf);
		Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Ad:"));
		var log = Play.More("wait 3");
		Assert.Contains("Ad: interstitial", log);
		Assert.False(G("ADPanel").activeSelf);
		// XOR: exactly one of the two plane-down messages is shown, and neither base-down message.
		Assert.True(G("PlaneDown1").activeSelf ^ G("PlaneDown2").activeSelf);
		Assert.True(new[] { "MissionFailed", "Retry", "BackToMenu" }.All(n => G(n).activeSelf));
		Assert.False(G("BaseDown1").activeSelf || G("BaseDown2").activeSelf);
	}

	[Fact]
	public void BaseHealthAndFall()
	{
		Play.Scene("S1", "wait 0.1", ("lastS", -200));
		var ld = One<LevelDeffenceHealth>();
		HitBase();
		// One hit takes 1 of the base's 100; the range allows for recovery during the frames run.
		Assert.InRange(ld.Damage, 98.99f, 99.03f);
		ld.Damage = 1;
		// From Damage 1 a hit drops the base to 0, where it stays a second later with an empty
		// bar, so a fallen base does not recover.
		HitBase();
		Wait(1);
		Assert.Equal(0, ld.Damage);
		Assert.Contains("BaseBar: active pos=(0.00, 12.00, 0.00) scale=(0.00, 1.00, 1.00)", Runner.Show("BaseBar"));
		Assert.Equal(0.2f, Alpha(), 1);
		// The ad panel comes 6.2 s after the base falls, sooner than the 8.2 s after the plane's
		// fall.
		Wait(5.2f);
		Assert.True(G("ADPanel").activeSelf);
		Assert.Contains("Ad: interstitial", Play.More("wait 3"));
		Assert.True(G("BaseDown1").activeSelf ^ G("BaseDown2").activeSelf);
		Assert.True(new[] { "MissionFailed", "Retry", "BackToMenu" }.All(n => G(n).activeSelf));
		Assert.False(G("PlaneDown1").activeSelf || G("PlaneDown2").activeSelf);
	}

	[Fact]
	public void BaseRecovery_UpgradesSpeedAndWiden()
	{
		Play.Scene("S1", "wait 0.1", ("BaseRecover", 4), ("BaseHealth", 2));
		var ld = One<LevelDeffenceHealth>();
		// Base maximum is 140 with BaseHealth 2, against 100 without upgrades, and the bar frame
		// is drawn at x scale 3.
		Assert.Equal(140, ld.Damage);
		Assert.Contains("scale=(3.00, 1.00, 1.00)", Runner.Show("BaseBarFrame"));
		HitBase(); HitBase(); HitBase();
		float d = ld.Damage;
		Wait(0.5f);
		Assert.Equal(d + 1.5f, ld.Damage, 2); // 1 + 4/2 a second
		Wait(2);
		// Three hits of about 1 are regained in about a second at 3 a second, so after 2 s more
		// the base is back at its 140 maximum, not above.
		Assert.InRange(ld.Damage, 140, 140.07f);
	}

	[Fact]
	public void WavesGrowWhenAllDied()
	{
		Play.Scene("S1", "");
		var bu = G("EnemyBorner").GetComponent<EnemyBurner>();
		for (int i = 0; i < 7; i++) if (i != 2) bu.Points[i].position = V(0, 1, 0); // in sight: only Point3 is unseen
		// At 4.1 s the first wave of three has spawned within 15 m of Point3, the one spawn point
		// moved out of sight.
		Play.More("wait 4.1");
		var men = Tagged("EnemyMan");
		Assert.Equal(3, men.Length);
		Assert.All(men, m => Assert.InRange(Vector3.Distance(m.transform.position, bu.Points[2].position), 0, 15));
		foreach (var m in men) Kill(m);
		// 7.5 s after the kills the bodies are gone; 6.8 s later a larger wave of four has come,
		// still with no gun car.
		Play.More("wait 7.5");
		Assert.Empty(Tagged("EnemyMan"));
		Play.More("wait 6.8");
		Assert.Equal(4, Tagged("EnemyMan").Length);
		Assert.Equal(0, N<EnemyTurret>());
	}

	[Fact]
	public void Waves_GrowOnlyWhenAllDied_TenthBringsCars()
	{
		Play.Scene("S1", "wait 4.1");
		var bu = One<EnemyBurner>(); var men = Tagged("EnemyMan");
		Kill(men[0]); Kill(men[1]); Wait(1); Kill(men[2]);
		Wait(4.5f);
		// Two deaths counted and the third not yet, so ManMax stays 3 and no new wave spawns while
		// ManDead is short of it.
		Assert.Equal((3, 2, 0), (bu.ManMax, bu.ManDead, Tagged("EnemyMan").Length));
		bu.ManMax = 9; bu.ManDead = 8; // as if eight of a nine-man wave had died
		Wait(4);
		// Once the ninth death is counted the wave grows to 10, and that wave brings a gun car at
		// Point7.
		Assert.Equal(10, bu.ManMax);
		Assert.Equal(bu.Points[6].position, One<EnemyTurret>().transform.position);
	}

	[Fact]
	public void Waves_DoNotStallWhenAnAllyDiedToo()
	{
		Play.Scene("S1", "wait 4.1");
		var men = Tagged("EnemyMan");
		Shoot(EnemyShot, V(8, 8, 8), V(8, 8, 2)); // the ally falls: its death scores too
		// Packs the three soldiers 1 m apart around x = -60 so one 105 mm blast covers them all.
		for (int i = 0; i < 3; i++) men[i].transform.position = V(-60 + i, 1, 0);
		Shoot(Cannon(2), V(-60, 1.7f, 0), V(-60, 6, 0)); // one blast takes the whole wave
		Wait(9);
		Assert.Equal(4, One<EnemyBurner>().ManMax); // ManDead goes 0, 1, 4, past ManMax 3, and the wave still ends
	}

	[Fact]
	public void EnemySoldiers()
	{
		Play.Scene("S1", "wait 0.1");
		G("TurretSolider1").SetActive(false); // the ally would shoot it
		// One frame lets the new soldier's AI set myLimit before it is read.
		var m = Man(-40, 0); Runner.Frames(1);
		var ai = m.GetComponent<EnemySoldierAI>(); float L = ai.myLimit;
		// Placed 0.5 m beyond its limit from the base, it must walk in, stop with speed 0 and
		// stand no more than L from the base.
		m.transform.position = V(-L - 0.5f, 1, 0);
		Wait(2);
		Assert.Equal(0, ai.myNavi.speed);
		Assert.InRange(Vector3.Distance(m.transform.position, V(0, 1, 0)), L - 0.1f, L);
		Assert.Equal(3, N<WaitAndGo>()); // shots on the base, 0.8 s apart
		Kill(m);
		// The reward comes between 4.9 and 5.1 s after the kill, and the body is destroyed by
		// then.
		Wait(4.9f);
		Assert.Equal(0, P("Money"));
		Wait(0.2f);
		Assert.Equal((50, 1, 1), (P("Money"), P("ManKilled"), One<EnemyBurner>().ManDead));
		Assert.False(m);
	}

	[Fact]
	public void Reward_PaidOncePerSoldier()
	{
		Play.Scene("S1", "wait 0.1");
		var m = Man(-60, 0);
		Shoot(Cannon(1), V(-60, 1.7f, 0), V(-60, 6, 0)); // each body part sends YouDeath
		Wait(1);
		// A second, direct hit on the fallen soldier still pays only one 50 and one kill.
		Kill(m);
		Wait(6);
		Assert.Equal((50, 1, 1), (P("Money"), P("ManKilled"), One<EnemyBurner>().ManDead));
	}

	[Fact]
	public void AlliedTurretSoldier()
	{
		Play.Scene("S1", "");
		// Seeding Random before the first frames makes the ally's aim and the soldier's limit
		// repeatable.
		Random.InitState(1);
		Play.More("wait 0.1");
		var ally = G("TurretSolider1");
		float Yaw() => ally.transform.eulerAngles.y;
		var far = Man(8, 45); // 37.7 m off
		Wait(0.2f);
		// The ally ignores the soldier 37.7 m off and fires nothing at it.
		Assert.Equal(0, Yaw(), 0);
		Assert.Equal(0, N<B20mm>());
		var near = Man(36.66f, 8); // 29.5 m off: in its range, out of the soldier's
		Runner.Frames(1);
		// In one frame the ally turns to yaw 90, toward the near soldier, and shoots it down
		// within 40 frames.
		Assert.Equal(90, Yaw(), 0);
		for (int i = 0; i < 40 && !Down(near); i++) Runner.Frames(1);
		Assert.True(Down(near));
		// The near soldier's stop limit lies between 12 and 26 m, below its 29.5 m distance.
		Assert.InRange(near.GetComponent<EnemySoldierAI>().myLimit, 12, 26);
		Shoot(EnemyShot, V(8, 8, 8), V(8, 8, 2));
		// Both deaths pay 5 s later: Money 100 and ManDead 2, while ManKilled counts only the
		// enemy soldier.
		Wait(4.9f);
		Assert.Equal(0, P("Money"));
		Wait(0.2f);
		Assert.Equal((100, 1, 2), (P("Money"), P("ManKilled"), One<EnemyBurner>().ManDead));
		Assert.False(ally);
		// The far soldier, if it still exists, is not down.
		Assert.False(far && Down(far));
	}

	[Fact]
	public void EnemyGunCar()
	{
		Play.Scene("S1", "");
		Random.InitState(1);
		Play.More("wait 0.1");
		var car = Put(One<EnemyBurner>().Car, V(-40, 2.5f, -5)); var et = car.GetComponent<EnemyTurret>();
		var man = Man(-37.5f, -5);
		// Within a second the soldier 2.5 m from the car is down and the car has fired five shots
		// at the base.
		Wait(1);
		Assert.True(Down(man));
		Assert.Equal(5, N<WaitAndGo>()); // shots on the base in a second
		var top = V(-40, 10, -5);
		void Hits(int n) { for (int i = 0; i < n; i++) Shoot(Cannon(0), car.transform.position, top); }
		// 6 hits take Mydamage to 39, so it starts at 45 and loses 1 per 20 mm shell: smoke shows
		// at 39, fire at 19 after 26 hits, and 19 more hits reach 0.
		Hits(6);
		Assert.Equal((39, true, false), (et.Mydamage, G("CarSmoke").activeSelf, G("CarFire").activeSelf));
		Hits(20);
		Assert.Equal((19, false, true), (et.Mydamage, G("CarSmoke").activeSelf, G("CarFire").activeSelf));
		Hits(19);
		Wait(0.1f);
		// The destroyed car pays 150, loses its gunner and wheel hinges, stops driving and leaves
		// no bullets in flight.
		Assert.Equal((150, 1), (P("Money"), P("KilledTurret")));
		Assert.False(G("CarGunner") || G("Wheel1").GetComponent<HingeJoint>() || G("Wheel2").GetComponent<HingeJoint>());
		Assert.False(car.GetComponent<CarController>().enabled || car.GetComponent<CarAIControl>().enabled);
		Assert.Equal(0, N<B20AI>());
		// The wreck is removed between 14.8 and 15.1 s after it is destroyed.
		Wait(14.7f);
		Assert.True(car);
		Wait(0.3f);
		Assert.False(car);
	}

	[Fact]
	public void EnemyJeep()
	{
		Play.Scene("S1", "wait 0.02");
		var j = G("EnemyJeep").transform; var p = j.position;
		Wait(1);
		// In one second the jeep covers 5 m in a straight line toward (-14, 1, 6).
		Assert.Equal(5, Vector3.Distance(p, j.position), 2);
		Assert.Equal(1, Vector3.Dot((j.position - p).normalized, (V(-14, 1, 6) - p).normalized), 4);
	}

	[Fact]
	public void Recruits()
	{
		Play.Scene("S1", "wait 9.9", ("Recruit", 1));
		// With Recruit 1 only the first recruit icon shows, and two EnemyTarget objects exist at
		// 9.9 s.
		Assert.Equal((true, false, false), (G("Recruit1").activeSelf, G("Recruit2").activeSelf, G("Recruit3").activeSelf));
		Assert.Equal(2, Tagged("EnemyTarget").Length);
		Wait(0.2f);
		// By 10.1 s a recruit has spawned on one of the RecruitBorner positions; the target count
		// reaches 3 only by about 20.3 s.
		var r = G("TurretSoliderRecruit(Clone)");
		Assert.Contains(One<RecruitBorner>().Pos, p => p.position == r.transform.position);
		Wait(10.2f);
		Assert.Equal(3, Tagged("EnemyTarget").Length);
	}

	[Fact]
	public void Ragdoll()
	{
		Play.Scene("S1", "wait 0.1");
		var parts = Parts(GameObject.Find("EnemySoldier(Clone)"));
		var y = parts.Select(b => b.transform.position.y).ToArray();
		// EnableRagdoll frees every body, and the first two parts drop more than 5 cm within 0.1
		// s.
		Play.More("send EnemySoldier(Clone) EnableRagdoll\nwait 0.1");
		Assert.True(parts.All(b => !b.isKinematic) && parts[0].transform.position.y < y[0] - 0.05f && parts[1].transform.position.y < y[1] - 0.05f);
		Wait(1);
		Assert.InRange(parts[0].transform.position.y, 0.4f, 0.5f); // at rest on the ground (a huge sphere, a little lower 100 m out)
		Assert.Equal(0, parts[0].velocity.y);
	}

	[Fact]
	public void EffectLifetimes()
	{
		Play.Scene("S1", "wait 0.1");
		var fx = Cannon(0).GetComponent<B20mm>().Effects;
		GameObject dust = Put(fx[0], V(0, 0, 50)), sparks = Put(fx[1], V(0, 0, 50)), puff = Put(EnemyShot.GetComponent<B20AI>().Effects[0], V(0, 0, 50));
		var blast = Put(Cannon(1).GetComponent<B40mm>().Effects[0], V(0, 0, 50));
		var light = blast.transform.GetChild(0).GetComponent<Light>();
		var prop = G("Prop1").transform; float z = prop.localEulerAngles.z;
		int flips = 0;
		// Counts changes of the blast light's state over 20 frames to check that it flickers.
		for (int i = 0; i < 20; i++) { bool l = light.enabled; Runner.Frames(1); if (l != light.enabled) flips++; }
		Assert.InRange(flips, 6, 7);
		// 20 frames at the 50 a second that Wait assumes are 0.4 s, so a 400° turn means the
		// propeller spins 1000° a second.
		Assert.Equal((z + 400) % 360, prop.localEulerAngles.z, 1);
		Assert.True(sparks.activeSelf);
		// From the spawn, the dust lasts from 0.9 s to 1.6 s at most, the sparks are deactivated
		// by 1.1 s without being destroyed, the blast goes between 1.9 and 2.6 s, and the puff
		// between 4.9 and 5.1 s.
		Wait(0.5f);
		Assert.True(dust);
		Wait(0.2f);
		Assert.True(sparks && !sparks.activeSelf);
		Wait(0.5f);
		Assert.False(dust);
		Wait(0.3f);
		Assert.True(blast);
		Wait(0.7f);
		Assert.False(blast);
		Wait(2.3f);
		Assert.True(puff);
		Wait(0.2f);
		Assert.False(puff);
	}
}
