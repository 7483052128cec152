/*
 * Routes NGUI clicks from the btns objects by GameObject name. The level-1 button starts a cup
 * round. The cup buttons pass a 1-based index to TopEye while clicks are allowed. Back and restart
 * toggle pages, and restart also resets the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopEyeOnClick : MonoBehaviour {
	public static TopEyeOnClick Instance;
	public GameObject[] btns;
	static Dictionary<string, int> gx;
	
	void Awake () {
		Instance=this;
	}
	
	void Start () {
		foreach(GameObject obj in btns){
			// Assigning onClick replaces any earlier handler on that button.
			UIEventListener.Get(obj).onClick=ButtonClick;
		}
	}
	void OnDestroy(){
		Instance=null;
	}

	void ButtonClick(GameObject button)
	{	
		switch (button.name)
		{
		case "LevelBtn1":
			TopEyeUI.Instance.startPage.SetActive(false);
			TopEyeUI.Instance.cupPage.SetActive(true);
			TopEye.Instance.OpenCup();
			TopEye.Instance.gameDifficulty=1;
			break;
		case "LevelBtn2":
			
			break;
		case "LevelBtn3":
			
			break;
		case "Cup3":
			// The flag is cleared straight away, so a second click cannot lift another cup before
			// CheckCoin runs.
			if(TopEye.Instance.enableClickCup){
				TopEye.Instance.OnClickCup(3);
				TopEye.Instance.enableClickCup=false;
			}
			break;
		case "Cup2":
			if(TopEye.Instance.enableClickCup){
				TopEye.Instance.OnClickCup(2);
				TopEye.Instance.enableClickCup=false;
			}
			break;
		case "Cup1":
			if(TopEye.Instance.enableClickCup){
				TopEye.Instance.OnClickCup(1);
				TopEye.Instance.enableClickCup=false;
			}
			break;
		case "BackBtn":
			TopEyeUI.Instance.startPage.SetActive(true);
			TopEyeUI.Instance.cupPage.SetActive(false);
			TopEyeUI.Instance.ShowGameOver(false);
			break;
		case "NextBtn":
			
			break;
		case "StartBtn":
			
			break;
		case "ReStartBtn":
			TopEyeUI.Instance.ShowGameOver(false);
			// level is reset before OpenCup so the label updated after the lift reads 1.
			TopEye.Instance.level=1;
			TopEye.Instance.OpenCup();
			break;
		}
	}
}
