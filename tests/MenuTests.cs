/*
 * Exercises the Menu scene end to end through the Play helper: each test starts the scene with
 * chosen saved prefs, drives it with a script of waits, clicks, swipes and key presses, then
 * checks prefs, engine settings, the returned log and the text, texture or colour shown by named
 * objects. Later Play.More calls continue the same running scene, so the asserts between them
 * check state part-way through a sequence. The helpers below read that state.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a key never written, so a zero here may mean the key is unset
	/// rather than stored as 0.
	/// </summary>
	static int P(string key) => PlayerPrefs.GetInt(key);
	static string S(string name) => Runner.Show(name);
	static Vector3 Pos(string name) => GameObject.Find(name).transform.localPosition;
	/// <summary>
	/// Reads the Out flag of the MenuOpenClose component on a panel. The shop tests show
	/// UpgradeMenu and UpgradeSure always flipping together, one Out and the other not.
	/// </summary>
	static bool Out(string panel) => GameObject.Find(panel).GetComponent<MenuOpenClose>().Out;
	/// <summary>
	/// Command prefix for shop tests. It opens the shop after the menu has had 0.1 seconds, then
	/// waits a second before any shop click.
	/// </summary>
	const string Shop = "wait 0.1\nclick OpenShop\nwait 1\n";

	[Fact]
	public void QualityTierFromDevice()
	{
		// From a fresh install the device line yields Quality 4 and QualityMax 4. The engine level
		// is one below the pref, so 4 becomes 3. lastS is written as -200.
		Play.Scene("Menu", "device 2048 1024 4\nwait 0.1");
		Assert.Equal((4, 4, 1), (P("Quality"), P("QualityMax"), P("ImageEffects")));
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(-200f, PlayerPrefs.GetFloat("lastS"));
	}

	[Fact]
	public void Quality_KeptPrefsOnLaterStart()
	{
		// Saved prefs win over the device line: Quality 1 gives engine level 0. Q3 is greyed
		// because it lies above the saved QualityMax of 2. lastS is overwritten from 50 to -200.
		Play.Scene("Menu", "device 8000 2000 8\nwait 0.1", ("QualityMax", 2), ("Quality", 1), ("ImageEffects", -1), ("lastS", 50));
		Assert.Equal((1, 2, -1), (P("Quality"), P("QualityMax"), P("ImageEffects")));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(-200f, PlayerPrefs.GetFloat("lastS"));
		Assert.Contains("texture=Selected", S("Q1"));
		Assert.Contains("color=(0.5,0.5,0.5,1)", S("Q3"));
	}

	[Fact]
	public void BackButtonQuits()
	{
		var log = Play.Scene("Menu", "wait 0.1\nkey escape 0.1\nwait 1");
		Assert.Contains("Application.Quit", log);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ChooseQualityLevel()
	{
		// Clicking Q2 stores Quality 2 and sets engine level 1.
		Play.Scene("Menu", "device 2048 1024 4\nwait 0.1\nclick Q2");
		Assert.Equal(2, P("Quality"));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Contains("texture=Selected", S("Q2"));
		foreach (var q in new[] { "Q1", "Q3", "Q4", "Q5" }) Assert.Contains("texture=Unselected", S(q));
		Assert.Contains("text=\"You changed quality level\"", S("AppText"));
		// The notice is still shown 3.9 seconds after the click and cleared by 4.1.
		Play.More("wait 3.9");
		Assert.Contains("text=\"You changed quality level\"", S("AppText"));
		Play.More("wait 0.2");
		Assert.Contains("text=\"\"", S("AppText"));
	}

	[Fact]
	public void Quality_AboveMaxGreyedAndRefused()
	{
		Play.Scene("Menu", "device 2048 1024 4\nwait 0.1");
		Assert.Contains("color=(0.5,0.5,0.5,1)", S("Q5"));
		Assert.Contains("color=(1,1,1,1)", S("Q4"));
		// Q5 is above QualityMax 4, so the click plays Negative and leaves Quality 4, engine level
		// 3 and the Q4 selection unchanged.
		var log = Play.More("click Q5");
		Assert.Contains("MenuSounds plays Negative", log);
		Assert.Contains("text=\"Device doesnt support this\"", S("AppText"));
		Assert.Equal((4, 3), (P("Quality"), QualitySettings.GetQualityLevel()));
		Assert.Contains("texture=Selected", S("Q4"));
		Assert.Contains("texture=Unselected", S("Q5"));
	}

	[Fact]
	public void SoundAndVibrationToggles()
	{
		Play.Scene("Menu", "wait 0.1");
		// With no saved prefs both Sound and Vibration read 1 after start-up. The Alt texture
		// always shows the opposite state.
		Assert.Equal((1, 1), (P("Sound"), P("Vibration")));
		Assert.Contains("texture=On", S("Sound"));
		Assert.Contains("texture=Off", S("SoundAlt"));
		Play.More("click Sound");
		Assert.Equal((0, 1), (P("Sound"), P("Vibration")));
		Assert.Contains("texture=Off", S("Sound"));
		Assert.Contains("texture=On", S("SoundAlt"));
		Play.More("click Sound\nclick Vibration");
		Assert.Equal((1, 0), (P("Sound"), P("Vibration")));
		Assert.Contains("texture=On", S("Sound"));
		Assert.Contains("texture=Off", S("Vibration"));
	}

	[Fact]
	public void BuyLevelledUpgrade()
	{
		// The first PlaneHealth level costs $100 from $5000, leaving 4900 and level 1. The price
		// label then advances to Lv.2 $200.
		Play.Scene("Menu", Shop + "click PlaneHealth\nwait 0.3", ("Money", 5000));
		Assert.Contains("text=\"Buy PlaneHealth for $100?\"", S("SureText"));
		Assert.True(Out("UpgradeMenu") && !Out("UpgradeSure"));
		var log = Play.More("click Yes");
		Assert.Contains("MenuSounds plays Buy", log);
		Assert.Equal((4900, 1), (P("Money"), P("PlaneHealth")));
		Assert.Contains("text=\"Lv.2 $200\"", S("PlaneHealthPrice"));
		Assert.True(!Out("UpgradeMenu") && Out("UpgradeSure"));
		Play.More("click PlaneHealth\nwait 0.3");
		Assert.Contains("text=\"Buy PlaneHealth for $200?\"", S("SureText"));
	}

	[Fact]
	public void Shop_OneTimeCannonOwnedUnlocksItsUpgradesAndReportsAchievement()
	{
		// Reload45 is disabled with a Req Weapon label until Cannon45 is owned, so clicking it
		// opens no confirmation.
		Play.Scene("Menu", Shop + "click Reload45\nwait 0.3", ("Money", 5000));
		Assert.Contains("text=\"Req Weapon\"", S("Reload45Price"));
		Assert.Contains("button(off)", S("Reload45"));
		Assert.Contains("text=\"\"", S("SureText"));
		// Cannon45 is a one-time $1000 buy: 5000 becomes 4000, achievement progress 100 is
		// reported and the label reads Owned. Only Reload45 unlocks; Range105 still needs its own
		// weapon.
		var log = Play.More("click Cannon45\nwait 0.3\nclick Yes");
		Assert.Equal((4000, 1), (P("Money"), P("Cannon45")));
		Assert.Contains("Social: achievement ACHIEVEMENT_ID_CANNON45 progress 100", log);
		Assert.Contains("text=\"Owned\"", S("Cannon45Price"));
		Assert.Contains("text=\"Lv.1 $200\"", S("Reload45Price"));
		Assert.Contains("text=\"Req Weapon\"", S("Range105Price"));
		// A second Yes after the confirm panel has closed takes no more money.
		Play.More("wait 1\nclick Yes\nwait 0.1");
		Assert.Equal(4000, P("Money"));
	}

	[Fact]
	public void Shop_TooLittleMoneyShowsInsufAndTakesNothing()
	{
		// With $150 and PlaneHealth at level 1, the next level at $200 cannot be afforded.
		Play.Scene("Menu", Shop, ("Money", 150), ("PlaneHealth", 1));
		Assert.Contains("text(off)=", S("Insuf"));
		var log = Play.More("click PlaneHealth\nwait 0.3\nclick Yes");
		Assert.Contains("MenuSounds plays Negative", log);
		Assert.Contains("text=\"Insufficient money!\"", S("Insuf"));
		Assert.Equal((150, 1), (P("Money"), P("PlaneHealth")));
		// The Insufficient text stays up for at least 1.4 seconds after the refused Yes and is
		// hidden by 1.6.
		Play.More("wait 1.4");
		Assert.Contains("text=\"Insufficient", S("Insuf"));
		Play.More("wait 0.2");
		Assert.Contains("text(off)=", S("Insuf"));
		Assert.True(!Out("UpgradeMenu") && Out("UpgradeSure"));
		// An unaffordable one-time item is also refused, and its key is never written.
		Play.More("click Cannon45\nwait 0.3\nclick Yes");
		Assert.Contains("text=\"Insufficient", S("Insuf"));
		Assert.Equal(150, P("Money"));
		Assert.False(PlayerPrefs.HasKey("Cannon45"));
	}

	[Fact]
	public void Shop_FullAtKeyMax()
	{
		// Buying PlaneHealth from level 4 costs $500 (1000 to 500) and reaches 5, where the button
		// turns off with a Full label. Reload45 saved at 5 shows the same.
		Play.Scene("Menu", Shop + "click PlaneHealth\nwait 0.3\nclick Yes", ("Money", 1000), ("PlaneHealth", 4), ("Cannon45", 1), ("Reload45", 5));
		Assert.Equal((500, 5), (P("Money"), P("PlaneHealth")));
		Assert.Contains("text=\"Full\"", S("PlaneHealthPrice"));
		Assert.Contains("button(off)", S("PlaneHealth"));
		Assert.Contains("text=\"Full\"", S("Reload45Price"));
		Assert.Contains("button(off)", S("Reload45"));
	}

	[Fact]
	public void Shop_SwipeIsNotAClick()
	{
		// A press followed by a swipe must not count as a click. The confirmation text stays empty
		// and UpgradeSure stays Out.
		Play.Scene("Menu", Shop + "click PlaneHealth\nswipe 100 600\nwait 0.5", ("Money", 5000));
		Assert.Contains("text=\"\"", S("SureText"));
		Assert.True(Out("UpgradeSure"));
		Play.More("click PlaneHealth\nwait 0.3");
		Assert.Contains("text=\"Buy PlaneHealth for $100?\"", S("SureText"));
	}

	[Fact]
	public void MoneyDisplay()
	{
		Play.Scene("Menu", "wait 0.1", ("Money", 1234));
		// Money is shown with a dollar sign and thousands separators.
		Assert.Contains("text=\"$1,234\"", S("Money"));
	}

	[Fact]
	public void MenuNavigation()
	{
		// Half a second after OpenShop the shop is still sliding in. By 2.5 seconds UpgradeMenu
		// sits at 0 and MainMenu at about -1500. BackToMenu reverses both.
		Play.Scene("Menu", "wait 0.1\nclick OpenShop\nwait 0.5");
		Assert.InRange(Pos("UpgradeMenu").x, 1, 1499);
		Play.More("wait 2");
		Assert.InRange(Pos("UpgradeMenu").x, 0, 1);
		Assert.InRange(Pos("MainMenu").x, -1500, -1499);
		Play.More("click BackToMenu\nwait 2.5");
		Assert.InRange(Pos("MainMenu").x, -1, 0);
		Assert.InRange(Pos("UpgradeMenu").x, 1499, 1500);
	}

	[Fact]
	public void SlidingMenu()
	{
		// A leftward swipe moves the sliding menu past -9 and it settles at -8 within a second.
		// The opposite swipe goes past 1 and settles back at 0.
		Play.Scene("Menu", Shop + "swipe 640 100");
		Assert.True(Pos("SlidingMenu").x < -9);
		Play.More("wait 1");
		Assert.InRange(Pos("SlidingMenu").x, -8.01, -7.99);
		Play.More("swipe 100 640");
		Assert.True(Pos("SlidingMenu").x > 1);
		Play.More("wait 1");
		Assert.InRange(Pos("SlidingMenu").x, -0.01, 0.01);
	}

	[Fact]
	public void ScrollingText()
	{
		Play.Scene("Menu", "wait 1");
		// The News text is at about 600 after one second and near 692 at 14.1 seconds.
		Assert.InRange(Pos("News").x, 599, 601);
		Play.More("wait 13.1");
		Assert.InRange(Pos("News").x, 690, 694);
	}

	[Fact]
	public void UnlockedLevelLoads()
	{
		// 20 kills unlock Level 2, whose lock shows none. Level 3 shows 20 of its 100. Clicking
		// Level 2 stores Level 2 and requests the Loading scene.
		Play.Scene("Menu", "wait 0.1", ("ManKilled", 20));
		Assert.Contains("none", S("Level2Lock"));
		Assert.Contains("text=\"20/100\"", S("Level3Progress"));
		var log = Play.More("click Level2\nwait 1");
		Assert.Contains("MenuSounds plays PlayGame", log);
		Assert.Equal(2, P("Level"));
		Assert.Equal("Loading", Application.requestedLevel);
	}

	[Fact]
	public void Level_LockedRefusesAndCounts()
	{
		// 7 of the 20 kills Level 2 needs leaves 20 - 7 = 13 to go in the refusal text. No Level
		// pref or scene load follows, and the text clears between 2.9 and 3.1 seconds.
		Play.Scene("Menu", "wait 0.1", ("ManKilled", 7));
		Assert.Contains("none", S("Level1Lock"));
		Assert.Contains("active texture=Lock", S("Level2Lock"));
		Assert.Contains("text=\"7/20\"", S("Level2Progress"));
		var log = Play.More("click Level2");
		Assert.Contains("MenuSounds plays Negative", log);
		Assert.Contains("text=\"You need to kill 13 more enemies to unlock.\"", S("SubText"));
		Assert.False(PlayerPrefs.HasKey("Level"));
		Assert.Null(Application.requestedLevel);
		Play.More("wait 2.9");
		Assert.Contains("13 more", S("SubText"));
		Play.More("wait 0.2");
		Assert.Contains("text=\"\"", S("SubText"));
	}

	[Fact]
	public void GooglePlaySignIn()
	{
		var log = Play.Scene("Menu", "wait 0.1");
		Assert.Contains("Social: user signed in\nYou've successfully logged in", log);
		Assert.True(Social.localUser.authenticated);
		Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void LeaderboardContestAndAchievements()
	{
		// 220 kills go to the normal board; with KilledTurret 10 this unlocks achievements 1, 2
		// and 4. ContestCheck then stores StartedContest 1, resets ManKilled to 0 and switches
		// reporting and the title to the contest board.
		var log = Play.Scene("Menu", "wait 4.2\nclick ShowList\nclick ShowLeader", ("ManKilled", 220), ("KilledTurret", 10));
		Assert.Contains("Social: score 220 to board LEADERBOARD_NORMAL", log);
		Assert.Contains("Social: achievements: ACHIEVEMENT_ID_1 100, ACHIEVEMENT_ID_2 100, ACHIEVEMENT_ID_4 100", log);
		Assert.Contains("Play Games: leaderboard LEADERBOARD_NORMAL: best score 220", log);
		log = Play.More("click ContestCheck\nwait 1.1\nclick ShowLeader");
		Assert.Equal((1, 0), (P("StartedContest"), P("ManKilled")));
		Assert.Contains("Social: score 0 to board LEADERBOARD_CONTEST", log);
		Assert.Contains("Play Games: leaderboard LEADERBOARD_CONTEST: best score 0", log);
		Assert.Contains("text=\"Challange!\"", S("LeaderBoardT"));
		Assert.Contains("none", S("ContestMark"));
		Play.Scene("Menu", "wait 0.1\nclick NoContest\nwait 0.1");
		Assert.Contains("none", S("ContestMark"));
		Assert.False(PlayerPrefs.HasKey("StartedContest"));
		Assert.Contains("text=\"Leaderboard\"", S("LeaderBoardT"));
		// With 5 kills and 100 turrets, achievements 4 and 5 are reported but not 2.
		log = Play.Scene("Menu", "wait 5\nclick ShowList", ("ManKilled", 5), ("KilledTurret", 100));
		Assert.Contains("Social: achievements: ACHIEVEMENT_ID_4 100, ACHIEVEMENT_ID_5 100", log);
		Assert.DoesNotContain("ACHIEVEMENT_ID_2", log);
	}

	[Fact]
	public void Contest_EnteredOnlyOnce()
	{
		// When the contest was already started, the saved kills are kept and go to the contest
		// board only.
		var log = Play.Scene("Menu", "wait 1.1", ("StartedContest", 1), ("ManKilled", 50));
		Assert.Equal(50, P("ManKilled"));
		Assert.Contains("Social: score 50 to board LEADERBOARD_CONTEST", log);
		Assert.DoesNotContain("LEADERBOARD_NORMAL", log);
		Assert.Contains("none", S("ContestMark"));
		Assert.Contains("text=\"Challange!\"", S("LeaderBoardT"));
	}

	[Fact]
	public void MenuSoundsPlayAndEveryMessageIsReceived()
	{
		// Drives nearly every menu control in one run with $1500 to confirm that each of the four
		// sound clips plays, that no message lacks a receiver and that nothing logs an error.
		var log = Play.Scene("Menu", "device 2048 1024 4\nwait 0.5\nclick Q2\nclick Q5\nclick Sound\nclick Vibration\nclick ContestCheck\nclick ShowList\nclick ShowLeader\n"
			+ "click OpenShop\nwait 1\nclick PlaneHealth\nwait 0.3\nclick Yes\nclick Cannon45\nwait 0.3\nclick Yes\nclick Armor\nwait 0.3\nclick No\nswipe 640 300\n"
			+ "click Cannon105\nwait 0.3\nclick Yes\nwait 2\nclick BackToMenu\nwait 1\nclick Level3\nclick Level1\nwait 1", ("Money", 1500));
		foreach (var clip in new[] { "Click", "Buy", "Negative", "PlayGame" }) Assert.Contains("MenuSounds plays " + clip, log);
		Assert.DoesNotContain("no receiver", log);
		Assert.DoesNotContain("Error", log);
		Assert.Equal("Loading", Application.requestedLevel);
	}
}
