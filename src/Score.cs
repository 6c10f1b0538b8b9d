using UnityEngine;

/// <summary>
/// 分数显示
/// </summary>
public class Score : MonoBehaviour {
	public static int scoreNum;//当前分数
	public static int bestNum;//最高分

	void Start(){
		scoreNum = 0;
		// Zero until a best score has been saved under the "Score" key.
		bestNum = PlayerPrefs.GetInt ("Score");//gameOverScene保存的最高分
	}

	void Update(){//每帧都执行的方法
		guiText.text = "Score: " + scoreNum + "   Best: " + bestNum;
	}
}
