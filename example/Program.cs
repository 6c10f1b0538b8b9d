// The host's part, as Unity would do it from the scene files: builds the menu or the game scene in
// code, with blank placeholder sprites, and plays it 60 frames a second from typed commands, one a
// line: a number of seconds, tap, esc, menu or game. Each answers one status line.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	static int frames;//frames played since the scene was loaded

	public static void Main(string[] args){
		Console.WriteLine(Run(args.Length > 0 ? args[0] : "menu"));
		string line;
		while(!EngineHost.quit && (line = Console.ReadLine()) != null){
			Console.WriteLine(Run(line.Trim()));
		}
	}

	public static string Run(string command){
		float seconds;
		if(command == "menu" || command == "game"){
			Load(command);
		}else if(command == "tap"){
			EngineHost.Press(KeyCode.Mouse0);
		}else if(command == "esc"){
			EngineHost.Press(KeyCode.Escape);
		}else if(float.TryParse(command, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)){
			for(int i = 1; i < Math.Round(seconds * 60); i++){
				Frame();
			}
		}else{
			return "unknown command: " + command;
		}
		Frame();
		return EngineHost.quit ? "quit" : Status();
	}

	static void Frame(){
		EngineHost.Step();
		frames++;
	}

	/// <summary>
	/// The view is 17.8 x 10 around the origin; the ground's top is at y = -3. A standing player's
	/// box passes under a floating obstacle's box, and a jump clears a tall one.
	/// </summary>
	static void Load(string scene){
		EngineHost.Load();
		frames = 0;
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		new GameObject("Admob").AddComponent<MyAdmobBanner>();
		GameObject ground = EngineHost.Prefab(Sprite("ground", 0, 0, 20, 2));
		new GameObject("Ground").AddComponent<Ground>().tilePrefab = ground;
		new GameObject("MovingBg").AddComponent<MovingBg>().tilePrefab = EngineHost.Prefab(Sprite("bg", 0, 0, 5, 8));
		if(scene == "menu"){
			new GameObject("MenuScreen").AddComponent<MenuScreen>().groundPrefab = ground;
			Sprite("player", -3, 0, 1, 1.5f);
			Sprite("obsBelow", 0, 0, 1, 1.2f);
			Sprite("obsAbove", 3, 0, 1, 0.8f);
			return;
		}
		GameScreen game = new GameObject("GameScreen").AddComponent<GameScreen>();
		game.groundPrefab = ground;
		game.obsPrefab = Obstacle<ObsDownCollisionCheck>("obs", 1.2f, 1f);
		game.obs2Prefab = Obstacle<ObsUpCollisionCheck>("obs2", 0.8f, 0.4f);
		game.overClip = new AudioClip();
		game.deadClip = new AudioClip();
		GameObject player = Sprite("Player", -6, -2.25f, 1, 1.5f);
		player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1f);
		player.AddComponent<PlayerControl>().musicClip = new AudioClip();
		foreach(string text in new[] { "Score", "Info Text", "Paused Text", "Game Over Text" }){
			new GameObject(text).AddComponent<GUIText>();
		}
		GameObject.Find("Score").AddComponent<Score>();
		foreach(string button in new[] { "Pause-bg", "btn-resume", "btn-home", "btn-replay", "Over-bg", "btn-home-over", "btn-replay-over", "btn-pause" }){
			Sprite(button, 0, 0, 1, 1);
		}
	}

	static GameObject Sprite(string name, float x, float y, float width, float height){
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		o.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height);
		return o;
	}

	static GameObject Obstacle<T>(string name, float height, float boxHeight) where T : Component, new() {
		GameObject o = Sprite(name, 0, 0, 1, height);
		o.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, boxHeight);
		o.AddComponent<T>();
		return EngineHost.Prefab(o);
	}

	static string Status(){
		string tiles = " ground=" + Xs("ground(Clone)") + " bg=" + Xs("bg(Clone)") + " banner=" + OnOff(MyAdmobBanner.isBannerShown());
		if(GameObject.Find("GameScreen") == null){
			return FormattableString.Invariant($"player={Y("player"):0.00} obsBelow={Y("obsBelow"):0.00} obsAbove={Y("obsAbove"):0.00}") + tiles;
		}
		string obs = string.Join(",", EngineHost.objects.Where(o => o.name.StartsWith("obs")).Select(o => FormattableString.Invariant(
			$"{o.transform.position.x:0.00}:{o.transform.position.y:0.00}:{(o.GetComponent<ObsDownCollisionCheck>() != null ? "down" : "")}{(o.GetComponent<ObsUpCollisionCheck>() != null ? "up" : "")}")));
		return FormattableString.Invariant($"t={frames / 60f:0.00} score={Score.scoreNum} best={Score.bestNum} speed={PlayerControl.speed} timeScale={Time.timeScale} y={Y("Player"):0.00} dead={PlayerControl.isDead} paused={GameScreen.paused} music={OnOff(PlayerControl.musicSource.isPlaying)}")
			+ $" pauseUI={Shown("Pause-bg", "btn-resume", "btn-home", "btn-replay", "Paused Text")} overUI={Shown("Over-bg", "btn-home-over", "btn-replay-over", "Game Over Text")} pauseBtn={OnOff(Shown("btn-pause") == 1)} info={OnOff(Shown("Info Text") == 1)} obs={obs}" + tiles;
	}

	static float Y(string name){
		return GameObject.Find(name).transform.position.y;
	}

	static string Xs(string name){
		return string.Join(",", EngineHost.objects.Where(o => o.name == name).Select(o => o.transform.position.x.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// How many of the named objects show: a sprite by its renderer, a text by its GUIText.
	/// </summary>
	static int Shown(params string[] names){
		return names.Select(GameObject.Find).Count(o => o.renderer != null ? o.renderer.enabled : o.guiText.enabled);
	}

	static string OnOff(bool on){
		return on ? "on" : "off";
	}
}
