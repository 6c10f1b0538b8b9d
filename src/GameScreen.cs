/*
 * Runs the play scene. Start resets the speed and pause state, hides the pause and game-over
 * overlays, measures the screen edges and sprite heights, and lays out six obstacles in a row past
 * the right edge. It then starts timed coroutines for speed, score, the hint text and death
 * polling. Update recycles each obstacle that has scrolled past the left edge to sit gap units
 * behind its predecessor, and toggles pause on Escape. It shares static state with other scripts:
 * PlayerControl.speed, PlayerControl.isDead, Score.scoreNum, paused and MenuScreen.isSoundOn.
 * Time.timeScale is the pause switch, and it also freezes the timed coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏画面控制
/// </summary>
public class GameScreen : MonoBehaviour
{
	public static bool canControl = true;
	public GameObject groundPrefab;
	public GameObject obsPrefab;
	public GameObject obs2Prefab;
	/// <summary>
	/// Six live obstacle instances used as a ring: each is recycled to gap units right of the one
	/// before it, and obs[0] follows obs[5].
	/// </summary>
	GameObject[] obs;
	GameObject player;
	/// <summary>
	/// Viewport edges in world units at this object's depth, filled in Start; Update's recycle test
	/// compares against leftX, and placement uses bottomY.
	/// </summary>
	private float bottomY;
	private float leftX;
	private float topY;
	private float rightX;
	private float obsTileH;
	private float obs2TileH;
	private float groundTileH;
	/// <summary>
	/// Shared pause flag; Start clears it, and Escape in Update flips it only while the player is
	/// alive.
	/// </summary>
	public static bool paused = false;
	/// <summary>
	/// Offset above the ground top for the obstacle being placed; getRandomObs or the Update
	/// recycle sets it just before a position uses it.
	/// </summary>
	private float obsHeightScale;//障碍物高度
	/// <summary>
	/// World-unit spacing between consecutive obstacle x positions; Start resets it to 5.
	/// </summary>
	private float gap = 5;//障碍物间距
	/// <summary>
	/// Cached offsets per kind: height1 is half the tall obstacle's height, height2 the player's
	/// full height.
	/// </summary>
	private float height1, height2;//障碍高度
	/// <summary>
	/// Prefab collider sizes, copied onto a recycled obstacle when it changes kind.
	/// </summary>
	private BoxCollider2D obsCollider;//大障碍碰撞盒
	private BoxCollider2D obs2Collider;//小障碍碰撞盒
	public AudioClip overClip;//游戏结束声
	private AudioSource overSource;
	public AudioClip deadClip;//装置死亡声
	/// <summary>
	/// Static, so it is reachable as GameScreen.deadSource from any script; it is null until Start
	/// assigns it.
	/// </summary>
	public static AudioSource deadSource;
	
	/// <summary>
	/// Order matters here: the sprite heights and the player lookup must come before the first
	/// getRandomObs call, which reads obsTileH and the player's bounds.
	/// </summary>
	void Start(){
		//初始化
		PlayerControl.speed = -7;//精灵移动速度
			paused = false;
		
		//查找游戏场景中的部分对象，并将其显示取消
		GameObject.Find ("Pause-bg").renderer.enabled = false;//暂停界面的背景
		GameObject.Find ("btn-resume").renderer.enabled = false;//继续按钮
		GameObject.Find ("btn-home").renderer.enabled = false;//主页按钮
		GameObject.Find ("btn-replay").renderer.enabled = false;//重玩按钮
		GameObject.Find ("Paused Text").guiText.enabled = false;//暂停界面的文本
		
		GameObject.Find ("Over-bg").renderer.enabled = false;//游戏结束界面的背景
		GameObject.Find ("btn-home-over").renderer.enabled = false;//游戏结束界面的主页按钮
		GameObject.Find ("btn-replay-over").renderer.enabled = false;//游戏结束界面的重玩按钮
		GameObject.Find ("Game Over Text").guiText.enabled = false;//游戏结束界面的文本
		GameObject.Find ("btn-pause").renderer.enabled = true;//游戏界面的暂停按钮
		
		float distance = transform.position.z - Camera.main.transform.position.z;//将z坐标转化为世界坐标系
		// leftX and rightX are the world x of the viewport's left and right edges at that depth,
		// and bottomY is the world y of its bottom edge.
		leftX = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).x;
		rightX = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).x;
		topY = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,-distance)).y;
		bottomY = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).y;
		player = GameObject.Find ("Player");//找到场景中的Player对象
		
		obsTileH = obsPrefab.renderer.bounds.size.y;//障碍的高度
		obs2TileH=obs2Prefab.renderer.bounds.size.y;
		groundTileH=groundPrefab.renderer.bounds.size.y;//地形的高度
		// These are the same values getRandomObs writes, so Update has both heights even if one
		// kind never appears among the first six.
		height1=obsTileH/2;
		height2=player.transform.renderer.bounds.size.y;
		
		obsCollider=obsPrefab.collider2D as BoxCollider2D;
		obs2Collider=obs2Prefab.collider2D as BoxCollider2D;
		
		GameObject pauseButton = GameObject.Find ("btn-pause");//找到场景中的暂停按钮
		
		gap=5;
		obs = new GameObject[6];
		// Each getRandomObs call sets obsHeightScale for the prefab it returns, so it must run
		// right before the matching Instantiate. With gap 5 the x positions are rightX+5, +10,
		// +15, +20, +25 and +30.
		GameObject instantiateObs=getRandomObs();
		obs[0] = Instantiate(instantiateObs,new Vector3(rightX+5, bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		GameObject instantiateObs2 = getRandomObs ();
		obs[1] = Instantiate(instantiateObs2,new Vector3(obs[0].transform.position.x + gap,bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		GameObject instantiateObs3=getRandomObs();
		obs[2] = Instantiate(instantiateObs3,new Vector3(obs[1].transform.position.x + gap,bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		GameObject instantiateObs4=getRandomObs();
		obs[3] = Instantiate(instantiateObs4,new Vector3(obs[2].transform.position.x + gap,bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		GameObject instantiateObs5 = getRandomObs ();
		obs[4] = Instantiate(instantiateObs5,new Vector3(obs[3].transform.position.x + gap,bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		GameObject instantiateObs6 = getRandomObs ();
		obs[5] = Instantiate(instantiateObs6,new Vector3(obs[4].transform.position.x + gap,bottomY + groundTileH+obsHeightScale, 0), Quaternion.identity) as GameObject;//预制件实例化
		
		// WaitForSeconds runs on scaled time, so all four coroutines stall while Time.timeScale is
		// 0, during pause and after game over.
		StartCoroutine (changeSpeed());//调用改变速度的方法
		StartCoroutine (changeScore());//调用改变时间的方法
		StartCoroutine (showIfGameOver());//调用游戏是否结束方法
		StartCoroutine (hideInfo());//调用隐藏提示的方法
		
		// playOnAwake is off on both sources, so they sound only when Play is called.
		overSource = gameObject.AddComponent<AudioSource> ();//游戏结束声
		overSource.playOnAwake = false;//不自动播放
		overSource.rolloffMode=AudioRolloffMode.Linear;//声音音量开始和结束都逐级增大和减小
		overSource.clip=overClip;
		
		deadSource = gameObject.AddComponent<AudioSource> ();//死亡声
		deadSource.playOnAwake = false;//不自动播放
		deadSource.rolloffMode=AudioRolloffMode.Linear;//声音音量开始和结束都逐级增大和减小
		deadSource.clip=deadClip;
		
		// Time.timeScale is global and survives loading a scene, and both pause and game over set
		// it to 0, so without this reset the scene could start frozen.
		if(Time.timeScale!=1f)
		{
			Time.timeScale=1f;//时间速度倍数为1,即游戏开始
		}
		// The banner stays hidden during play; pause and game over show it again.
		MyAdmobBanner.hideBanner ();
	}
	
	/// <summary>
	/// Picks a prefab with odds 3 in 5 for the tall one, since Range(1,6) returns 1 to 5. As a side
	/// effect it sets obsHeightScale, and height1 or height2, which Start has already set to the
	/// same values and Update reuses when recycling.
	/// </summary>
	GameObject getRandomObs(){//选择不同的障碍物
		// This local obs shadows the obs array field inside this method.
		GameObject obs;
		int temp = UnityEngine.Random.Range(1,6);
		if(temp<=3)//大障碍
		{
			obs=obsPrefab;
			obsHeightScale=obsTileH/2;
			height1=obsHeightScale;
		}
		else//小障碍
		{
			obs=obs2Prefab;
			obsHeightScale=player.transform.renderer.bounds.size.y;
			height2=obsHeightScale;
		}
		return obs;
	}
	
	/// <summary>
	/// Every 5 scaled seconds, if speed is above -4 and the player is alive, speed drops by 7 and
	/// gap by 7.99. Starting from the -7 set in Start, the test -7 &gt; -4 is false.
	/// </summary>
	IEnumerator changeSpeed(){//执行改变速度的方法
		while (true) {
			yield return new WaitForSeconds(5f);
			if (PlayerControl.speed > -4 && !PlayerControl.isDead) {//快到一定速度时不再改变
				PlayerControl.speed = PlayerControl.speed - 7;//每5秒向右加速
				gap = gap - 7.99f;//与速度的变化相同
			}
		}
	}
	
	/// <summary>
	/// Adds one point per 0.7 scaled seconds while alive; 10 seconds of play give 14 points.
	/// </summary>
	IEnumerator changeScore(){//执行改变分数的方法
		while (true) {
			yield return new WaitForSeconds(0.7f);
			if (!PlayerControl.isDead) {
				Score.scoreNum++;//每0.7秒加1分
			}
		}
	}
	
	/// <summary>
	/// Runs once. GameObject.Find only finds active objects, so Info Text must be active when the 3
	/// seconds end.
	/// </summary>
	IEnumerator hideInfo(){//3秒后游戏界面上的提示消失
		yield return new WaitForSeconds (3f);
		GameObject.Find ("Info Text").guiText.enabled = false;
	}
	
	/// <summary>
	/// Polls the death flag every 1.5 seconds, so the game-over screen can appear up to 1.5 seconds
	/// after death. gameOverScene sets timeScale to 0, which stalls this wait, so it is not called
	/// again while the game is frozen.
	/// </summary>
	IEnumerator showIfGameOver(){//1.5秒后显示游戏是否结束的方法
		while(true)
		{
			yield return new WaitForSeconds(1.5f);
			if(PlayerControl.isDead)
			{
				gameOverScene ();
			}
		}
	}

	/// <summary>
	/// The six blocks below differ only in the index. An obstacle is recycled once its x plus the
	/// full width of the tall prefab is left of leftX. The roll uses the same 3-in-5 odds as
	/// getRandomObs. ObsDownCollisionCheck marks a tall obstacle and ObsUpCollisionCheck a short
	/// one, so sprite, collider size and script are swapped only when the kind changes.
	/// </summary>
	void Update () {//每帧都执行的方法
		//障碍物的位置变化
		if (obs [0].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [0].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [0].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [0].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					// Destroy takes effect after the current Update loop, so both scripts can be
					// attached for the rest of this frame.
					Destroy (obs [0].GetComponent<ObsUpCollisionCheck> ());
					obs [0].AddComponent<ObsDownCollisionCheck> (); 
				}
				// Reuses the height set in Start for each kind.
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [0].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [0].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [0].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [0].GetComponent<ObsDownCollisionCheck> ());
					obs [0].AddComponent<ObsUpCollisionCheck> (); 
				}
				obsHeightScale = height2;
			}
			// Placed gap units right of obs[5], which closes the ring. For example, obs[5] at x 12
			// with gap 5 puts obs[0] at 17; y is the ground top plus the offset chosen above.
			obs [0].transform.position = new Vector3 (obs [5].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		if (obs [1].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [1].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [1].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [1].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					Destroy (obs [1].GetComponent<ObsUpCollisionCheck> ());
					obs [1].AddComponent<ObsDownCollisionCheck> ();
				}
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [1].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [1].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [1].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [1].GetComponent<ObsDownCollisionCheck> ());
					obs [1].AddComponent<ObsUpCollisionCheck> ();
				}
				obsHeightScale = height2;
			}	
			// Follows obs[0], which may already have moved earlier in this frame; chaining each
			// obstacle to its predecessor keeps index order equal to left-to-right order.
			obs [1].transform.position = new Vector3 (obs [0].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		if (obs [2].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [2].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [2].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [2].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					Destroy (obs [2].GetComponent<ObsUpCollisionCheck> ());
					obs [2].AddComponent<ObsDownCollisionCheck> ();
				}
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [2].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [2].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [2].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [2].GetComponent<ObsDownCollisionCheck> ());
					obs [2].AddComponent<ObsUpCollisionCheck> ();
				}
				obsHeightScale = height2;
			}	
			obs [2].transform.position = new Vector3 (obs [1].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		if (obs [3].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [3].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [3].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [3].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					Destroy (obs [3].GetComponent<ObsUpCollisionCheck> ());
					obs [3].AddComponent<ObsDownCollisionCheck> ();
				}
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [3].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [3].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [3].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [3].GetComponent<ObsDownCollisionCheck> ());
					obs [3].AddComponent<ObsUpCollisionCheck> ();
				}
				obsHeightScale = height2;
			}	
			obs [3].transform.position = new Vector3 (obs [2].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		if (obs [4].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [4].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [4].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [4].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					Destroy (obs [4].GetComponent<ObsUpCollisionCheck> ());
					obs [4].AddComponent<ObsDownCollisionCheck> ();
				}
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [4].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [4].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [4].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [4].GetComponent<ObsDownCollisionCheck> ());
					obs [4].AddComponent<ObsUpCollisionCheck> ();
				}
				obsHeightScale = height2;
			}	
			obs [4].transform.position = new Vector3 (obs [3].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		if (obs [5].transform.position.x + obsPrefab.renderer.bounds.size.x < leftX) {
			int temp = UnityEngine.Random.Range (1, 6);
			if (temp <= 3) {
				ObsDownCollisionCheck objOC = obs [5].GetComponent<ObsDownCollisionCheck> ();
				if (objOC == null) {
					obs [5].GetComponent<SpriteRenderer> ().sprite = obsPrefab.GetComponent<SpriteRenderer> ().sprite; 
					BoxCollider2D boxC = obs [5].collider2D as BoxCollider2D;
					boxC.size = obsCollider.size;
					Destroy (obs [5].GetComponent<ObsUpCollisionCheck> ());
					obs [5].AddComponent<ObsDownCollisionCheck> ();
				}
				obsHeightScale = height1;
			} else {
				ObsUpCollisionCheck objOC = obs [5].GetComponent<ObsUpCollisionCheck> ();
				if (objOC == null) {
					obs [5].GetComponent<SpriteRenderer> ().sprite = obs2Prefab.GetComponent<SpriteRenderer> ().sprite;
					BoxCollider2D boxC = obs [5].collider2D as BoxCollider2D;
					boxC.size=obs2Collider.size;
					Destroy (obs [5].GetComponent<ObsDownCollisionCheck> ());
					obs [5].AddComponent<ObsUpCollisionCheck> ();
				}
				obsHeightScale = height2;
			}	
			obs [5].transform.position = new Vector3 (obs [4].transform.position.x + gap, bottomY + groundTileH + obsHeightScale, 0);
		}
		
		// Update still runs at timeScale 0, which is what lets Escape resume. After death neither
		// branch runs, so Escape does nothing on the game-over screen.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if (!paused && !PlayerControl.isDead) {
				Time.timeScale = 0f;//暂停时时间速度为0
				paused = true;
				
				GameObject.Find ("Pause-bg").renderer.enabled = true;
				GameObject.Find ("btn-resume").renderer.enabled = true;
				GameObject.Find ("btn-home").renderer.enabled = true;
				GameObject.Find ("btn-replay").renderer.enabled = true;
				GameObject.Find ("Paused Text").guiText.enabled = true;
				// PlayerControl.musicSource is static; it is stopped on pause and restarted on
				// resume only if sound is on.
				PlayerControl.musicSource.Stop();//背景音乐暂停
				
				MyAdmobBanner.showBanner ();
				// showInterstitial also requests the next interstitial after showing this one.
				MyAdmobBanner.showInterstitial();
			}else if (paused && !PlayerControl.isDead) {
				Time.timeScale = 1f;//继续游戏,时间速度为1
				paused = false;
				
				GameObject.Find ("Pause-bg").renderer.enabled = false;
				GameObject.Find ("btn-resume").renderer.enabled = false;
				GameObject.Find ("btn-home").renderer.enabled = false;
				GameObject.Find ("btn-replay").renderer.enabled = false;
				GameObject.Find ("Paused Text").guiText.enabled = false;
				
				if(MenuScreen.isSoundOn){
					PlayerControl.musicSource.Play();//背景音乐播放
				}
				MyAdmobBanner.hideBanner ();
			}
		}
	}
	
	/// <summary>
	/// Public; in this file only showIfGameOver calls it. It leaves paused unchanged, and the death
	/// check in Update blocks Escape afterwards.
	/// </summary>
	public void gameOverScene(){
		Time.timeScale = 0f;//游戏结束时时间速度为0
		
		//结束时显示出相应的对象
		GameObject.Find ("Over-bg").renderer.enabled = true;//游戏结束界面的背景
		GameObject.Find ("btn-home-over").renderer.enabled = true;//游戏结束界面的主页按钮
		GameObject.Find ("btn-replay-over").renderer.enabled = true;//游戏结束界面的重玩按钮
		GameObject.Find ("Game Over Text").guiText.enabled = true;//游戏结束界面的文本
		GameObject.Find ("btn-pause").renderer.enabled = false;//游戏界面的暂停按钮不可点击
		PlayerControl.musicSource.Stop();//背景音乐暂停
		if(MenuScreen.isSoundOn){
			overSource.Play();//游戏结束声音播放
		}
		MyAdmobBanner.showBanner ();
		MyAdmobBanner.showInterstitial();
		
		// Only a score above Score.bestNum is written, under the key Score; bestNum itself is not
		// updated here. With best 20, a score of 25 stores 25, and a score of 20 stores nothing.
		if(Score.scoreNum>Score.bestNum)
		{
			PlayerPrefs.SetInt("Score", Score.scoreNum);
		}
	}
}
