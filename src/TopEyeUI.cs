/*
 * Holds the cup game's pages and labels behind a static Instance, which TopEye and TopEyeOnClick
 * use to switch pages and set text.
 */
using UnityEngine;

public class TopEyeUI : MonoBehaviour {
	public static TopEyeUI Instance;
	public GameObject startPage;//开始页面
	public GameObject cupPage;//游戏页面
	public GameObject gameOverPage;//结束页面
	public GameObject HelpLabel;//游戏时，开始提示标签
	public GameObject levelLabel;//游戏时，当前关卡

	void Awake () {
		Instance=this;
	}
	
	void Start () {
	
	}

	public void ShowGameOver(bool isShow){
		gameOverPage.SetActive(isShow);
	}
}
