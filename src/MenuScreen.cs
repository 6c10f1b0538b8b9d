/*
 * Sets up the menu scene: shows the banner, sets the shared PlayerControl.speed, and places the
 * player and two obstacles relative to the ground top. Escape quits the application.
 */
using UnityEngine;

/// <summary>
/// 菜单页面控制
/// </summary>
public class MenuScreen : MonoBehaviour {
	/// <summary>
	/// Static sound switch that GameScreen reads before playing the music or the game-over clip;
	/// nothing in this file changes it.
	/// </summary>
	public static bool isSoundOn = true;
	private float bottomY;
	private float leftX;
	private float topY;
	private float rightX;
	public GameObject groundPrefab;
	private float groundTileH;
		
	/// <summary>
	/// showBanner uses the banner built in MyAdmobBanner.Awake, so that Awake must run first.
	/// </summary>
	void Start(){
		//进入菜单界面展示广告
		MyAdmobBanner.showBanner ();

		// Negative speed: the scrolling scripts move left, as they recycle past the left edge.
		PlayerControl.speed = -12;//精灵移动速度
		
		float distance = transform.position.z - Camera.main.transform.position.z;//将z坐标转化为世界坐标系
		leftX = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).x;
		rightX = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).x;
		topY = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,-distance)).y;
		bottomY = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).y;
		
		GameObject player=GameObject.Find ("player");
		GameObject obsBelow=GameObject.Find ("obsBelow");
		GameObject obsAbove=GameObject.Find ("obsAbove");
		
		groundTileH=groundPrefab.renderer.bounds.size.y;//地形的高度
		// The player's y is the ground top plus its own height divided by 2.4.
		player.transform.position = new Vector3 (player.transform.position.x, bottomY + groundTileH + player.transform.renderer.bounds.size.y/2.4f, 0);
		
		obsBelow.transform.position = new Vector3 (obsBelow.transform.position.x, bottomY + groundTileH + obsBelow.transform.renderer.bounds.size.y/2, 0);
		// obsBelow's center sits half its height above the ground top. obsAbove sits higher, by
		// half the player's height plus its own full height.
		obsAbove.transform.position = new Vector3 (obsAbove.transform.position.x, bottomY + groundTileH + player.transform.renderer.bounds.size.y/2 + obsAbove.transform.renderer.bounds.size.y, 0);
	}
	
	void Update () {//每帧都执行的方法
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Application.Quit has no effect when run in the editor.
			Application.Quit();//退出游戏
		}
	}
}
