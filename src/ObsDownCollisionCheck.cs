using UnityEngine;

/// <summary>
/// 大障碍: moves its obstacle left as Ground moves its tiles, and kills the player it touches.
/// </summary>
public class ObsDownCollisionCheck : MonoBehaviour {

	void Update(){//每帧都执行的方法
		transform.Translate (new Vector3 (1, 0, 0) * PlayerControl.speed * Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.name == "Player" && !PlayerControl.isDead){
			PlayerControl.isDead = true;
			if(MenuScreen.isSoundOn){
				GameScreen.deadSource.Play();//死亡声
			}
		}
	}
}
