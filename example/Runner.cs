// The host: builds the named scene, steps frames and feeds the commands; helpers for the scene builders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Runner
{
	/// <summary>
	/// The screen point the drag command touches; the level scene moves it to (540, 360), and Start
	/// sets it back.
	/// </summary>
	public static Vector2 AimPoint = new Vector2(640, 360);
	/// <summary>
	/// Root objects made by Obj, so Find can reach roots that GameObject.Find cannot.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();
	static CultureInfo IC = CultureInfo.InvariantCulture;

	public static void Start(string scene, string prefsFile)
	{
		// Engine.Reset loads empty prefs, so it must run before the prefs file is loaded or the
		// file's values would be dropped.
		Engine.Reset();
		PlayerPrefs.Load(prefsFile);
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		Application.loadedLevelName = scene;
		roots.Clear();
		AimPoint = new Vector2(640, 360);
		// Any scene name other than Menu builds the level.
		if (scene == "Menu") MenuScene.Build(); else LevelScene.Build();
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent; else roots.Add(g);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static Button Wire(GameObject go, string message, GameObject to = null)
	{ var b = go.AddComponent<Button>(); b.onClick.AddListener(() => (to ?? go).SendMessage(message)); return b; }

	public static Texture Tex(string name) => new Texture(name);
	public static AudioClip Clip(string name) => new AudioClip(name);
	public static void Frames(int n)
	{ for (int i = 0; i < n && !Engine.Ended; i++) Engine.Step(); }

	// Active objects first, then inactive ones
	public static GameObject Find(string name)
	{
		var g = GameObject.Find(name);
		if (g) return g;
		// Roots join the search only while inactive themselves or while Time.time is 0; Distinct
		// keeps a root from being searched twice, and Search goes depth first in child order.
		foreach (var r in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root).Concat(roots.Where(r => r && (!r.activeSelf || Time.time == 0)).Select(r => r.transform)).Distinct())
			if ((g = Search(r, name))) return g;
		return null;
	}

	static GameObject Search(Transform t, string name)
	{
		if (t.name == name) return t.gameObject;
		for (int i = 0; i < t.childCount; i++) { var g = Search(t.GetChild(i), name); if (g) return g; }
		return null;
	}

	/// <summary>
	/// Invariant format with at most two decimals: 0.04 gives 0.04, 0.5 gives 0.5 and 1 gives 1.
	/// </summary>
	static string F(float f) => f.ToString("0.##", IC);
	public static string Show(string name)
	{
		var g = Find(name);
		var s = name + ": " + (!g ? "none" : g.activeInHierarchy ? "active" : "inactive");
		if (g)
		{
			bool col = false;
			foreach (Component c in new Component[] { g.GetComponent<Text>(), g.GetComponent<Image>(), g.GetComponent<RawImage>(), g.GetComponent<Button>(), g.GetComponent<Slider>(), g.GetComponent<Camera>(), g.GetComponent<GUITexture>() })
			{
				if (!c) continue;
				string off = c is Behaviour b && !b.enabled ? "(off)" : "";
				if (c is Text t) s += $" text{off}=\"{t.text}\"";
				if (c is Image im) s += " fill=" + F(im.fillAmount);
				if (c is RawImage ri) s += " texture=" + (ri.texture ? ri.texture.name : "none");
				if (c is Button && off != "") s += " button(off)";
				if (c is Slider sl) s += " value=" + F(sl.value);
				if (c is Camera cam) s += " fov=" + F(cam.fieldOfView);
				Color? k = c is Graphic gr ? gr.color : c is GUITexture gt ? gt.color : null;
				// Only the first colour found is printed, in the component order listed above.
				if (k is Color q && !col) { col = true; s += $" color=({F(q.r)},{F(q.g)},{F(q.b)},{F(q.a)})"; }
			}
			s += " pos=" + g.transform.position;
			if (g.transform.localScale != Vector3.one) s += " scale=" + g.transform.localScale;
		}
		Console.WriteLine(s);
		return s;
	}

	static void Touch(float x, float y, float dx, float dy, TouchPhase p, int n)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = p });
		Frames(n);
		Input.SetTouches();
	}

	public static void Run(string commands) => Run(new StringReader(commands));
	public static void Run(TextReader commands)
	{
		string line;
		while (!Engine.Ended && (line = commands.ReadLine()) != null)
		{
			int h = line.IndexOf('#');
			// A # starts a comment, and lines left empty are skipped.
			line = (h < 0 ? line : line.Substring(0, h)).Trim();
			if (line == "") continue;
			var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// head is the text between the command and its last word once there are three or more
			// words: send Main Camera HDCam gives head Main Camera and last HDCam; with two words,
			// head is the whole rest.
			string rest = line.Substring(w[0].Length).Trim(), last = w[^1], head = w.Length > 2 ? rest.Substring(0, rest.Length - last.Length).Trim() : rest;
			float N(int i) => float.Parse(w[i], IC);
			// Seconds to frames at 50 per second: wait 0.5 steps 25 frames.
			int S(float s) => (int)Math.Round(s * 50);
			void Miss() => Debug.LogError("failed: " + line);
			switch (w[0])
			{
				case "wait": Frames(S(N(1))); break;
				case "click":
					// A press and a release at the screen centre run first, and the button is
					// pressed only if the scene did not end in those two frames.
					Input.SetMouse(true, 640, 360); Frames(1);
					Input.SetMouse(false, 640, 360); Frames(1);
					var btn = Find(rest)?.GetComponent<Button>();
					if (!btn) Miss();
					else if (!Engine.Ended) btn.Press();
					break;
				case "send":
					// Unlike Find, this reaches only active objects.
					var to = GameObject.Find(head);
					if (to) to.SendMessage(last); else Miss();
					break;
				case "swipe":
					// Eleven moves from the first x to the second: swipe 100 300 visits 100, 120,
					// ... 300 at y 360, then releases at 300.
					for (int i = 0; i <= 10; i++) { Input.SetMouse(true, N(1) + (N(2) - N(1)) * i / 10, 360); Frames(1); }
					Input.SetMouse(false, N(2), 360); Frames(1);
					break;
				// The touch delta is a tenth of the given values, held at AimPoint for 10 frames.
				case "drag": Touch(AimPoint.x, AimPoint.y, N(1) / 10, N(2) / 10, TouchPhase.Moved, 10); break;
				case "touch": Touch(N(1), N(2), 0, 0, TouchPhase.Began, 1); break;
				// The key is held for at least one frame, then released for one more.
				case "key": Input.SetKey(w[1], true); Frames(Math.Max(1, S(N(2)))); Input.SetKey(w[1], false); Frames(1); break;
				case "slider":
					var sl = Find(head)?.GetComponent<Slider>();
					if (sl) sl.value = N(w.Length - 1); else Miss();
					break;
				case "device": SystemInfo.systemMemorySize = (int)N(1); SystemInfo.graphicsMemorySize = (int)N(2); SystemInfo.processorCount = (int)N(3); break;
				case "show": Show(rest); break;
				case "count": Console.WriteLine($"count {rest}: {GameObject.FindGameObjectsWithTag(rest).Length}"); break;
				case "prefs": foreach (var p in PlayerPrefs.Lines) Console.WriteLine(p); break;
				default: Miss(); break;
			}
		}
	}
}
