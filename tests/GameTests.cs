/*
 * Checks the example's menu and game scenes end to end by sending command strings through
 * Program.Run, as the console host would. Play turns the last status line into key/value pairs,
 * and Numbers and Number read floats out of those values. Random.seed is set before the "game"
 * command so the obstacle kinds follow the seed, and PlayerPrefs is set before a load that reads
 * the saved best. Console output goes to a per-test writer so that Interstitials can count the ad
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share statics, so all tests sit in one class and run one at a time. Each plays the
// example's scenes through Program.Run, as typed commands would.
public class GameTests {
	const int FirstObstacleTall = 1;//Random.seed whose first pick is the tall kind
	const int SixFloatingThenTall = 624;//first six picks floating, the first recycled one tall
	const int SixTallThenFloating = 9;//first six picks tall, the first recycled one floating
	/// <summary>
	/// xUnit builds a new class instance for each test, so each test counts only the interstitial
	/// lines it printed itself.
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	public GameTests(){
		Console.SetOut(printed);
	}

	/// <summary>
	/// Only the last command's status is kept. Pairs split on spaces and then on '=', so "quit" or
	/// "unknown command: ..." cannot be parsed this way.
	/// </summary>
	static Dictionary<string, string> Play(params string[] commands){
		string line = null;
		foreach(string command in commands){
			line = Program.Run(command);
		}
		return line.Split(' ').Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
	}

	/// <summary>
	/// Splits an obs value such as "13.89:-1.50:up,18.89:-2.40:down" into [13.89, -1.5, 18.89,
	/// -2.4]. Even indexes hold x and odd indexes hold y.
	/// </summary>
	static float[] Numbers(string list){
		// An obstacle's kind, a word, is passed over.
		return list.Split(',', ':').Where(s => !char.IsLetter(s[0])).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	static float Number(Dictionary<string, string> status, string key){
		return Numbers(status[key])[0];
	}

	/// <summary>
	/// Tiles of the given width, centred at xs, leave no hole in the view (x from -8.89 to 8.89).
	/// </summary>
	static void AssertCover(string xs, float width){
		// Sweeps the sorted tile centres from the view's left edge. A tile widens the covered span
		// only if its left edge touches that span. For example, width-20 tiles at -10 and 10 give
		// -8.89 to 0 and then to 20, but a gap stops the sweep.
		float covered = -8.89f;
		foreach(float x in Numbers(xs).OrderBy(x => x)){
			if(x - width / 2 <= covered)
				covered = Math.Max(covered, x + width / 2);
		}
		Assert.True(covered >= 8.89f, xs);
	}

	int Interstitials(){
		// Trim drops a carriage return left by a Windows line break.
		return printed.ToString().Split('\n').Count(line => line.Trim() == "interstitial ad shown");
	}

	[Fact]
	public void Menu_ShowsBannerSetsPropsOnGroundScrollsLeftAndEscapeQuits(){
		Dictionary<string, string> menu = Play("menu");
		Assert.Equal("on", menu["banner"]);
		Assert.Equal(-3 + 1.5f / 2.4f, Number(menu, "player"), 2);
		Assert.Equal(-3 + 0.6f, Number(menu, "obsBelow"), 2);
		Assert.Equal(-3 + 0.75f + 0.8f, Number(menu, "obsAbove"), 2);
		Dictionary<string, string> later = Play("0.5");
		// The "0.5" command runs Math.Round(30) - 1 frames in its loop plus a final one, so 30
		// frames. The ground moves 6 in that time, which is 12 a second on the menu.
		Assert.Equal(Number(menu, "ground") - 6, Number(later, "ground"), 2);
		later = Play("4");
		AssertCover(later["ground"], 20);
		AssertCover(later["bg"], 5);
		Assert.Equal("quit", Program.Run("esc"));
	}

	[Fact]
	public void GameStart_HidesPauseAndOverSetsSixObstaclesAndResetsTimeAfterPause(){
		// Pausing sets Time.timeScale to 0, and Time statics survive EngineHost.Load. The second
		// "game" load must therefore bring the time scale back to 1.
		Dictionary<string, string> game = Play("game", "esc", "game");
		Assert.Equal("1", game["timeScale"]);
		Assert.Equal("False", game["paused"]);
		Assert.Equal("0", game["pauseUI"]);
		Assert.Equal("0", game["overUI"]);
		Assert.Equal("on", game["pauseBtn"]);
		Assert.Equal("on", game["music"]);
		Assert.Equal("off", game["banner"]);
		float[] obs = Numbers(game["obs"]);
		Assert.Equal(12, obs.Length);
		for(int i = 0; i < 6; i++){
			// The first obstacle sits 5 past the view's right edge, and each one after it is 5
			// further.
			Assert.Equal(8.89f + 5 + 5 * i, obs[2 * i], 2);
		}
	}

	[Fact]
	public void Obstacles_MoveLeftAndRecycleAfterPreviousSlotAsOtherKindAtItsHeight(){
		UnityEngine.Random.seed = SixFloatingThenTall;
		Dictionary<string, string> start = Play("game");
		Assert.All(start["obs"].Split(','), o => Assert.EndsWith(":-1.50:up", o));
		Dictionary<string, string> later = Play("1");
		// One second is 60 frames at a speed of 7, so the obstacle has moved 7 to the left.
		Assert.Equal(Numbers(start["obs"])[0] - 7, Numbers(later["obs"])[0], 1);
		string[] obs = Play("2.5")["obs"].Split(',');
		Assert.EndsWith(":-2.40:down", obs[0]);
		// Its new check component moves it from the next frame on, one frame's step behind.
		Assert.Equal(Numbers(obs[5])[0] + 5, Numbers(obs[0])[0], 0.2f);
		GameObject recycled = EngineHost.objects.First(o => o.name.StartsWith("obs"));
		// A recycled obstacle takes the tall kind's sprite height and box height, which
		// Program.Obstacle sets to 1.2 and 1.
		Assert.Equal(1.2f, recycled.renderer.bounds.size.y);
		Assert.Equal(1f, ((BoxCollider2D)recycled.collider2D).size.y);
		UnityEngine.Random.seed = SixTallThenFloating;
		Assert.EndsWith(":-1.50:up", Play("game", "2.43", "tap", "1")["obs"].Split(',')[0]);//a jump clears the first tall one
	}

	[Fact]
	public void GroundAndBackground_ScrollWithSpeedAndRecycle(){
		Dictionary<string, string> start = Play("game");
		Dictionary<string, string> later = Play("0.5");
		Assert.Equal(Number(start, "ground") - 3.5f, Number(later, "ground"), 2);
		Assert.Equal(Numbers(start["bg"])[2] - 3.5f, Numbers(later["bg"])[2], 2);
		later = Play("2");
		Assert.True(Numbers(later["ground"]).Max() > 10.5f);
		AssertCover(later["ground"], 20);
		AssertCover(later["bg"], 5);
	}

	[Fact]
	public void Tap_JumpsAndFallsBack_NotWhilePaused(){
		Play("game");
		Assert.True(Number(Play("tap"), "y") > -2.25f);
		// A jump at 12 against gravity 30 lands after 2 × 12 / 30 = 0.8 s, which is within the
		// second.
		Assert.Equal(-2.25f, Number(Play("1"), "y"), 2);
		// The tap arrives while the game is paused, so PlayerControl ignores it.
		Assert.Equal(-2.25f, Number(Play("esc", "tap", "esc", "0.1"), "y"), 2);
	}

	[Fact]
	public void TouchingObstacle_KillsAndPlaysDeathSound(){
		UnityEngine.Random.seed = FirstObstacleTall;
		// The tall obstacle starts at 13.89 and must reach -6 + 0.8, so it covers 19.09 at 7 a
		// second, about 2.73 s. The boxes also overlap in y: the player spans -2.75 to -1.75 and
		// the obstacle spans -2.9 to -1.9. A floating box spans -1.7 to -1.3 and passes over the
		// player.
		Assert.Equal("False", Play("game", "2.6")["dead"]);
		Assert.Equal("True", Play("0.2")["dead"]);
		Assert.True(GameScreen.deadSource.isPlaying);
	}

	[Fact]
	public void Dead_IgnoresEscapeAndTap(){
		UnityEngine.Random.seed = FirstObstacleTall;
		Dictionary<string, string> dead = Play("game", "2.9", "esc", "tap", "0.05");
		Assert.Equal("True", dead["dead"]);
		Assert.Equal("False", dead["paused"]);
		Assert.Equal("1", dead["timeScale"]);
		Assert.Equal(-2.25f, Number(dead, "y"), 2);
	}

	[Fact]
	public void Score_RisesEvery0_7sOnlyWhileRunning_InfoHidesAfter3s(){
		UnityEngine.Random.seed = SixFloatingThenTall;
		Dictionary<string, string> status = Play("game", "1.5");
		// The score counts running time in steps of 0.7 s, so 1.5 s holds two steps. Three seconds
		// run in total before the pause is counted, which gives 4 and hides the info text.
		Assert.Equal("2", status["score"]);
		Assert.Equal("on", status["info"]);
		status = Play("esc", "2");
		Assert.Equal("2", status["score"]);
		Assert.Equal("on", status["info"]);
		status = Play("esc", "1.5");
		Assert.Equal("4", status["score"]);
		Assert.Equal("off", status["info"]);
	}

	[Fact]
	public void GameOver_FreezesShowsOverScreenAndAds(){
		UnityEngine.Random.seed = FirstObstacleTall;
		Assert.Equal("0", Play("game", "2.9")["overUI"]);
		Dictionary<string, string> over = Play("0.2");
		Assert.Equal("0", over["timeScale"]);
		Assert.Equal("4", over["overUI"]);
		Assert.Equal("off", over["pauseBtn"]);
		Assert.Equal("off", over["music"]);
		Assert.Equal("on", over["banner"]);
		Assert.Equal(1, Interstitials());
		Assert.True(GameObject.Find("GameScreen").GetComponent<AudioSource>().isPlaying);//over sound
		// Once the time scale is 0, deltaTime is 0, and the obstacles stop moving.
		Assert.Equal(over["obs"], Play("1")["obs"]);
	}

	[Fact]
	public void BestScore_SavedUnderScoreOnlyWhenBeaten(){
		PlayerPrefs.SetInt("Score", 1000);
		UnityEngine.Random.seed = FirstObstacleTall;
		// Death comes after about 2.73 s, so the score stays far below 1000 and the saved value is
		// kept.
		Play("game", "4");
		Assert.Equal(1000, PlayerPrefs.GetInt("Score"));
		PlayerPrefs.SetInt("Score", 1);
		UnityEngine.Random.seed = FirstObstacleTall;
		Dictionary<string, string> over = Play("game", "4");
		Assert.Equal(int.Parse(over["score"]), PlayerPrefs.GetInt("Score"));
		// Score.Start reads the saved best from PlayerPrefs under "Score" when the next game
		// loads.
		Assert.Equal(over["score"], Play("game")["best"]);
	}

	[Fact]
	public void Escape_PausesAndResumes(){
		Dictionary<string, string> paused = Play("game", "0.5", "esc");
		Assert.Equal("True", paused["paused"]);
		Assert.Equal("0", paused["timeScale"]);
		Assert.Equal("5", paused["pauseUI"]);
		Assert.Equal("off", paused["music"]);
		Assert.Equal("on", paused["banner"]);
		Assert.Equal(1, Interstitials());
		Assert.Equal(paused["obs"], Play("1")["obs"]);
		Dictionary<string, string> resumed = Play("esc");
		Assert.Equal("False", resumed["paused"]);
		Assert.Equal("1", resumed["timeScale"]);
		Assert.Equal("0", resumed["pauseUI"]);
		Assert.Equal("on", resumed["music"]);
		Assert.Equal("off", resumed["banner"]);
	}

	[Fact]
	public void Ads_BannerAndInterstitialThroughPlugin(){
		Play("menu");
		Assert.True(MyAdmobBanner.isBannerShown());
		MyAdmobBanner.hideBanner();
		Assert.False(MyAdmobBanner.isBannerShown());
		MyAdmobBanner.showBanner();
		Assert.True(MyAdmobBanner.isBannerShown());
		MyAdmobBanner.showInterstitial();
		MyAdmobBanner.showInterstitial();
		Assert.Equal(2, Interstitials());
	}

	[Fact]
	public void Ads_SwitchedOffShowNone(){
		Play("game");
		MyAdmobBanner ads = new GameObject("Admob off").AddComponent<MyAdmobBanner>();
		// The flags are set before the next frame, when EngineHost.Step first runs this new
		// component's Awake and Start.
		ads.ShowBanner = false;
		ads.ShowInterstitial = false;
		Dictionary<string, string> paused = Play("0.02", "esc");
		Assert.Equal("True", paused["paused"]);
		Assert.Equal("off", paused["banner"]);
		Assert.Equal(0, Interstitials());
	}
}
