// Stand-in for Unity's physics, navigation, camera, sound and picture parts (UnityEngine): sphere colliders, bodies, agents, camera projection, audio logs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Sphere colliders, rigidbodies and agents moved by the internal Step methods, plus camera,
	/// renderer, animator, particle and audio classes reduced to simple checks or log lines.
	/// </summary>
	public class Collider : Component { public bool enabled = true; }

	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// Changes velocity at once by force times 0.02 over mass, ignoring Time.fixedDeltaTime,
		/// whereas Unity applies the force during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }
		/// <summary>
		/// Divides by mass, not by an inertia tensor as Unity does.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += torque * (0.02f / mass); }
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			float m = d.magnitude;
			// With a radius of zero this returns without applying any force, while Unity applies
			// the full force regardless of distance.
			if (m >= radius) return;
			AddForce((m > 1e-6f ? d / m : Vector3.up) * (force * (1 - m / radius)));
		}
	}

	public class HingeJoint : Component { }

	public struct ContactPoint { public Vector3 point, normal; }

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new();
		static Dictionary<Rigidbody, Vector3> old = new();

		static double D(Vector3 a, Vector3 b) => (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z;
		static bool Live(SphereCollider c) => c && c.enabled && c.gameObject.activeInHierarchy;
		static bool Dyn(Rigidbody b) => b && !b.isKinematic && b.gameObject.activeInHierarchy;

		static Rigidbody Body(Component c)
		{
			for (Transform t = c.transform; t; t = t.parent)
			{
				var b = t.GetComponent<Rigidbody>();
				if (b) return b;
			}
			return null;
		}

		static Vector3 Disp(Rigidbody b) => Dyn(b) && old.TryGetValue(b, out var o) ? b.transform.position - o : Vector3.zero;

		static bool Pair(SphereCollider a, SphereCollider b) =>
			Live(a) && Live(b) && a.transform.root != b.transform.root && (Dyn(Body(a)) || Dyn(Body(b)));

		static double Test(SphereCollider a, SphereCollider b) =>
			Test(a.transform.position - b.transform.position, Disp(Body(a)) - Disp(Body(b)), a.radius + b.radius);

		// e: a's centre from b's, r: relative path this frame, R: radii. <0: apart; 0..1: where on the path they meet (movers stop there); 2: touching, no stop
		static double Test(Vector3 e, Vector3 r, double R)
		{
			Vector3 s = e - r;
			double A = D(r, r), B = D(s, r), C = D(s, s) - R * R;
			bool near = D(e, e) <= Math.Pow(R + 1e-3 + R * 1e-6, 2);
			if (C <= 0) return B < 0 ? 0 : near ? 2 : -1;
			double disc = B * B - A * C;
			if (A > 0 && disc >= 0)
			{
				double t = (-B - Math.Sqrt(disc)) / A;
				if (t >= 0 && t <= 1) return t;
			}
			return near ? 2 : -1;
		}

		static void Stop(Rigidbody b, double t)
		{
			if (!Dyn(b) || !old.TryGetValue(b, out var o)) return;
			b.transform.position = o + (b.transform.position - o) * (float)t;
			b.velocity = Vector3.zero;
		}

		static void Send(SphereCollider to, SphereCollider other)
		{
			if (!to.gameObject) return;
			Vector3 n = (to.transform.position - other.transform.position).normalized;
			if (n.sqrMagnitude < 0.5f) n = Vector3.up;
			var c = new Collision { gameObject = other.gameObject, transform = other.transform, collider = other,
				contacts = new[] { new ContactPoint { point = other.transform.position + n * other.radius, normal = n } } };
			to.gameObject.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			old.Clear();
			foreach (var b in Object.FindObjectsOfType<Rigidbody>())
				if (Dyn(b))
				{
					if (b.useGravity) b.velocity.y -= 9.81f * dt;
					old[b] = b.transform.position;
					b.transform.position += b.velocity * dt;
				}
			var cs = Object.FindObjectsOfType<SphereCollider>().Where(Live).ToArray();
			var bd = cs.Select(Body).ToArray();
			var dyn = bd.Select(Dyn).ToArray();
			var dp = bd.Select(Disp).ToArray();
			var pos = cs.Select(c => c.transform.position).ToArray();
			var root = cs.Select(c => c.transform.root).ToArray();
			var hits = new List<(double t, SphereCollider a, SphereCollider b)>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
					if ((dyn[i] || dyn[j]) && !ReferenceEquals(root[i], root[j]))
					{
						double t = Test(pos[i] - pos[j], dp[i] - dp[j], cs[i].radius + cs[j].radius);
						if (t >= 0) hits.Add((t, cs[i], cs[j]));
					}
			var now = new HashSet<(Collider, Collider)>();
			foreach (var h in hits.OrderBy(h => h.t))
			{
				if (!Pair(h.a, h.b)) continue;
				double t = Test(h.a, h.b);
				if (t < 0) continue;
				if (t <= 1) { Stop(Body(h.a), t); Stop(Body(h.b), t); }
				now.Add((h.a, h.b));
				if (touching.Contains((h.a, h.b))) continue;
				Send(h.a, h.b);
				Send(h.b, h.a);
			}
			touching = now;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			Vector3 u = direction.normalized;
			double best = maxDistance;
			bool found = false;
			foreach (var c in Object.FindObjectsOfType<SphereCollider>())
			{
				if (!Live(c)) continue;
				Vector3 m = origin - c.transform.position;
				double b = D(m, u), q = D(m, m) - (double)c.radius * c.radius, disc = b * b - q;
				if (q <= 0 || disc < 0) continue;
				double t = -b - Math.Sqrt(disc);
				if (t < 0 || t > best) continue;
				best = t;
				found = true;
				hit = new RaycastHit { point = origin + u * (float)t, collider = c, transform = c.transform };
			}
			return found;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 dest;
		bool has;
		public Vector3 destination { get => has ? dest : transform.position; set { dest = value; has = true; } }
		/// <summary>
		/// The agent moves in a straight line in Step with no navigation mesh, so this always
		/// reports success.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }

		internal static void Step()
		{
			foreach (var a in Object.FindObjectsOfType<NavMeshAgent>())
			{
				if (!a || !a.enabled || !a.has || !a.gameObject.activeInHierarchy) continue;
				Transform t = a.transform;
				Vector3 d = a.dest - t.position, flat = new Vector3(d.x, 0, d.z);
				float step = a.speed * Time.deltaTime, m = d.magnitude;
				if (flat.sqrMagnitude > 1e-8f) t.rotation = Quaternion.LookRotation(flat);
				t.position = m <= step || m < 1e-6f ? a.dest : t.position + d * (step / m);
			}
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools;
		Dictionary<string, float> floats;
		public void SetBool(string name, bool value) { (bools ??= new())[name] = value; }
		public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) { (floats ??= new())[name] = value; }
		public float GetFloat(string name) => floats != null && floats.TryGetValue(name, out var v) ? v : 0;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, aspect = 16f / 9;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformDirection(p - transform.position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360), z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(0.5f + l.x / (z * h * aspect) / 2, 0.5f + l.y / (z * h) / 2, l.z);
		}
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Tests only the object's position against the main camera's view, whereas Unity counts
		/// the renderer's bounds as seen by any camera, including scene view cameras.
		/// </summary>
		public bool isVisible
		{
			get
			{
				Camera c = Camera.main;
				if (!c) return false;
				Vector3 v = c.WorldToViewportPoint(transform.position);
				return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public bool HitTest(Vector3 p) => p.x >= pixelInset.x && p.x <= pixelInset.x + pixelInset.width && p.y >= pixelInset.y && p.y <= pixelInset.y + pixelInset.height;
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public float duration = 1;
		float started;
		internal override void Activated() { started = Time.time; }
		public bool IsAlive() => IsAlive(true);
		/// <summary>
		/// Counts a system as alive for duration seconds after activation, not by its remaining
		/// particles as Unity does.
		/// </summary>
		public bool IsAlive(bool withChildren) => Time.time - started < duration || withChildren && Kids(transform);
		static bool Kids(Transform t)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform k = t.GetChild(i);
				if (!k.gameObject.activeInHierarchy) continue;
				var p = k.GetComponent<ParticleSystem>();
				if (p && p.IsAlive(false) || Kids(k)) return true;
			}
			return false;
		}
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip) { Debug.Log(gameObject.name + " plays " + (clip ? clip.name : "nothing")); }
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { Debug.Log("Gizmos line " + from + " to " + to); }
	}
}
