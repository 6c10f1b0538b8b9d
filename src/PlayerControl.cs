using UnityEngine;

/// <summary>
/// 玩家控制
/// </summary>
public class PlayerControl : MonoBehaviour {
	public static float speed;//场景移动速度,由菜单和游戏画面设置
	public static bool isDead;
	public static AudioSource musicSource;//背景音乐
	public AudioClip musicClip;
	public float jumpSpeed = 12;//起跳速度
	public float gravity = 30;//重力加速度
	private float groundY;//站立高度
	private float velocity;

	void Start(){
		// Static, so it survives a replay; cleared here for that reason.
		isDead = false;
		groundY = transform.position.y;
		musicSource = gameObject.AddComponent<AudioSource> ();
		musicSource.clip = musicClip;
		if(MenuScreen.isSoundOn){
			musicSource.Play();
		}
	}

	void Update(){//每帧都执行的方法
		// A tap jumps from the ground, while the player may move.
		if(Input.GetMouseButtonDown(0) && GameScreen.canControl && !GameScreen.paused && !isDead && transform.position.y <= groundY){
			velocity = jumpSpeed;
		}
		// Uses deltaTime, so a pause freezes the jump.
		velocity -= gravity * Time.deltaTime;
		float y = transform.position.y + velocity * Time.deltaTime;
		if(y <= groundY){//落回地面
			y = groundY;
			velocity = 0;
		}
		transform.position = new Vector3 (transform.position.x, y, transform.position.z);
	}
}
