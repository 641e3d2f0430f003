// The main menu scene as the editor's scene holds it: the game's menu scripts on named objects, buttons wired by SendMessage.
using UnityEngine;
using UnityEngine.UI;
using static Runner;

public static class MenuScene
{
	static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		var t = Obj(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A panel that eases between its in position (the canvas centre) and its out position.
	static Transform Panel(string name, Transform canvas, float ox, float oy, bool isOut)
	{
		// The panel starts at its out position when isOut, else at the centre; the In and Out
		// markers are siblings on the canvas, not children, so they stay put while the panel
		// moves.
		var p = Obj(name, canvas, isOut ? ox : 0, isOut ? oy : 0);
		var m = p.AddComponent<MenuOpenClose>();
		m.InPos = Obj(name + "In", canvas).transform;
		m.OutPos = Obj(name + "Out", canvas, ox, oy).transform;
		m.Out = isOut;
		return p.transform;
	}

	/// <summary>
	/// The button sends ClickedMe to its own MenuClickOpener, which holds the name of the panel to
	/// open and of the one to close.
	/// </summary>
	static void Opener(string name, Transform parent, string open, string close, float x, float y)
	{
		var g = Obj(name, parent, x, y);
		var o = g.AddComponent<MenuClickOpener>();
		o.OpenString = open;
		o.CloseString = close;
		Wire(g, "ClickedMe");
	}

	public static void Build()
	{
		Obj("Quality").AddComponent<Quality>(); // first: the quality buttons read what it stores on the first start
		Obj("GooglePlay").AddComponent<GooglePlaySession>();
		Obj("Welcome").AddComponent<chivWelcomeA>();
		var cam = Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var snd = Obj("MenuSounds");
		snd.AddComponent<AudioSource>();
		var ms = snd.AddComponent<MenuSounds>();
		ms.ClickSound = Clip("Click");
		ms.BuySound = Clip("Buy");
		ms.NegativeSound = Clip("Negative");
		ms.PlayGameSound = Clip("PlayGame");

		var canvas = Obj("Canvas").transform;
		Label("Money", canvas, "", -500, 320).gameObject.AddComponent<MoneyCounter>();
		Label("AppText", canvas, "", 0, -300);
		Label("SubText", canvas, "", 0, -330);
		// Only the Text component is switched off; the object stays active.
		Label("Insuf", canvas, "Insufficient money!").enabled = false;
		var news = Label("News", canvas, "Defend the base from the waves!", 700, 340).gameObject.AddComponent<SlidingText>();
		news.Kaydir = 100;
		news.Don = 700;
		news.Limit = -700;

		// The main menu starts in view, with its out position 1500 to the left, while the shop
		// waits 1500 to the right.
		var main = Panel("MainMenu", canvas, -1500, 0, false);
		Opener("OpenShop", main, "UpgradeMenu", "MainMenu", 0, 100);
		var ql = Obj("QualityList", main, 300, -200).transform;
		var sel = Tex("Selected"); var unsel = Tex("Unselected");
		for (int i = 1; i <= 5; i++)
		{
			// Q1 to Q5 sit at x -160, -80, 0, 80 and 160, each with its number in MyValue and the
			// textures in the order Selected, Unselected.
			var b = Obj("Q" + i, ql, (i - 3) * 80, 0);
			b.AddComponent<Text>().text = "Q" + i;
			var qc = b.AddComponent<QuallityClick>();
			qc.MyImage = b.AddComponent<RawImage>();
			qc.Txtrs = new[] { sel, unsel };
			qc.MyValue = i;
			Wire(b, "ClickedMe");
		}
		var on = Tex("On"); var off = Tex("Off");
		string[] toggles = { "Sound", "Vibration" };
		for (int i = 0; i < 2; i++)
		{
			var t = Obj(toggles[i], main, -300, -100 - 60 * i);
			var sv = t.AddComponent<SoundVibOnOff>();
			sv.Key = toggles[i];
			// Each toggle has two RawImages, its own and one on a child 60 to the right, with
			// textures On then Off; Key is the toggle's name.
			sv.RImages = new[] { t.AddComponent<RawImage>(), Obj(toggles[i] + "Alt", t.transform, 60).AddComponent<RawImage>() };
			sv.Txtrs = new[] { on, off };
			Wire(t, "ClickedMe");
		}
		int[] unlock = { 0, 20, 100 };
		for (int i = 1; i <= 3; i++)
		{
			// Levels 1 to 3 sit at x -200, 0 and 200; MyUnlock takes 0, 20 and 100 from unlock.
			var l = Obj("Level" + i, main, -400 + 200 * i, 200);
			var ls = l.AddComponent<LevelSelector>();
			ls.LevelNo = i;
			ls.MyUnlock = unlock[i - 1];
			l.AddComponent<RawImage>().texture = Tex("Level" + i);
			Obj("Level" + i + "Lock", l.transform).AddComponent<RawImage>().texture = Tex("Lock");
			Label("Level" + i + "Progress", l.transform, "", 0, -40);
			Wire(l, "ClickedMe");
		}
		var ach = Obj("Achievements", main, 500, 100);
		var ma = ach.AddComponent<ManAchivements>();
		ma.Normal = "LEADERBOARD_NORMAL";
		ma.Yarisma = "LEADERBOARD_CONTEST";
		Label("LeaderBoardT", ach.transform, "Leaderboard");
		var mark = Obj("ContestMark", ach.transform, 0, 60);
		mark.AddComponent<RawImage>().texture = Tex("Contest");
		// These buttons are children of Achievements but send to it, so ManAchivements receives
		// ContestCheck, No, ShowList and ShowLeader.
		Wire(Obj("ContestCheck", mark.transform, -40), "ContestCheck", ach);
		Wire(Obj("NoContest", mark.transform, 40), "No", ach);
		Wire(Obj("ShowList", ach.transform, 0, -60), "ShowList", ach);
		Wire(Obj("ShowLeader", ach.transform, 0, -120), "ShowLeader", ach);

		// The shop: child 1 of the list is its title, which Upgrades.IAmSure skips.
		var shop = Panel("UpgradeMenu", canvas, 1500, 0, true);
		Opener("BackToMenu", shop, "MainMenu", "UpgradeMenu", -500, 300);
		var slide = Obj("SlidingMenu", shop);
		slide.AddComponent<MenuSlider>().MinPos = -8;
		// max 0 makes Staired false (Cannon45, Cannon105); req names the key the Reload and Range
		// upgrades of those cannons depend on.
		var ups = new (string key, int max, int price, string req)[] {
			("PlaneHealth", 5, 100, ""), ("Armor", 9, 150, ""), ("PlaneRec", 5, 100, ""),
			("Cannon45", 0, 1000, ""), ("Reload45", 5, 200, "Cannon45"), ("Range45", 5, 200, "Cannon45"),
			("Cannon105", 0, 3000, ""), ("Reload105", 10, 300, "Cannon105"), ("Range105", 5, 300, "Cannon105"),
			("Cooler20", 3, 150, ""), ("Timer20", 4, 150, ""), ("BaseHealth", 5, 100, ""), ("BaseRecover", 5, 100, ""), ("Recruit", 3, 500, "") };
		var act = Tex("Active"); var pas = Tex("Passive");
		for (int i = 0; i < ups.Length; i++)
		{
			// The title is added just before the second upgrade, after PlaneHealth, which makes it
			// child 1 of SlidingMenu.
			if (i == 1) Label("ShopTitle", slide.transform, "Upgrades", 0, 300);
			var (key, max, price, req) = ups[i];
			// Upgrades are 150 apart along x, from 0 for PlaneHealth to 1950 for Recruit.
			var u = Obj(key, slide.transform, i * 150, 0);
			u.AddComponent<RawImage>();
			var up = u.AddComponent<Upgrades>();
			up.PrefKey = key;
			up.ReqKey = req;
			up.Staired = max > 0;
			up.KeyMax = max;
			up.Price1 = price;
			up.BuMessage = "Buy " + key + " for ";
			up.ActiveT = act;
			up.PassiveT = pas;
			up.Price = Label(key + "Price", u.transform, "$" + price, 0, -60);
			Wire(u, "ClickedMe");
		}

		var sure = Panel("UpgradeSure", canvas, 0, -1000, true);
		sure.gameObject.AddComponent<AreYouSure>().MyText = Label("SureText", sure, "");
		// Yes sends IAmSure to the UpgradeSure panel object rather than to itself.
		Wire(Obj("Yes", sure, -100, -100), "IAmSure", sure.gameObject);
		Opener("No", sure, "UpgradeMenu", "UpgradeSure", 100, -100);
	}
}
