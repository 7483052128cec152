/*
 * Runs a shell-game round: OpenCup lifts the centre cup to show the coin, CloseCup lowers it, and
 * OnCloseCup starts ConfuseCup. ConfuseCup makes ten swaps, waiting for each swap's tweens to be
 * removed before starting the next. Each swap ends in OnStopCup, and on the last swap OnStopCup
 * places the coin and lets the player click. The clicked cup then rises and CheckCoin either
 * starts the next level or shows game over.
 */
using UnityEngine;
using System.Collections;

public class TopEye : MonoBehaviour {
	public static TopEye Instance;
	/// <summary>
	/// Slot x positions by index: 0 is the centre, 1 is right (120) and 2 is left (-120); OnStopCup
	/// maps a final x back to these indices.
	/// </summary>
	public Vector3[] cupPos1=new Vector3[]{new Vector3(0,-57,0),new Vector3(120,-57,0),new Vector3(-120,-57,0)};//杯子初始位置
	/// <summary>
	/// Expects three cups; the coin starts under cups[0], so cups[0]'s final x decides where the
	/// coin ends.
	/// </summary>
	public GameObject[]cups;//杯子集合
	public GameObject coin;//硬币gameobject
	/// <summary>
	/// Slot index 0..2 of the coin, set by ConfuseCup's first swap and then by OnStopCup on the
	/// last swap.
	/// </summary>
	private int currCoinPos=0;//硬币所在杯子的位置索引
	/// <summary>
	/// Zero-based index of the clicked cup, kept so CheckCoin can use it later from the tween
	/// callback.
	/// </summary>
	private int clickCoinPos=0;//选中的杯子位置索引
	public int gameDifficulty=1;//游戏难度
	public int level=1;//当前关卡
	/// <summary>
	/// Read by TopEyeOnClick; false from OpenCup until the last swap finishes.
	/// </summary>
	public bool enableClickCup;
	/// <summary>
	/// Tween on cups[0], kept so CloseCup can play it in reverse.
	/// </summary>
	TweenPosition tp;
	/// <summary>
	/// Set only before the tenth swap, so OnStopCup places the coin once.
	/// </summary>
	bool cupResetPos;
	
	void Awake () {
		Instance=this;
	}
	
	void Start () {

	}
	void OnDestroy(){
		Instance=null;
	}
	
	void Update () {
	
	}
	public void InitCup(){

	}
	public void OpenCup(){
		enableClickCup=false;
		for(int i=0;i<3;i++){
			cups[i].transform.localPosition=cupPos1[i];
		}
		coin.transform.localPosition=new Vector3(0,-75,0);
		//打开第一个杯子
		tp=cups[0].AddComponent<TweenPosition>();
		tp.from=new Vector3(0,-57,0);
		tp.to=new Vector3(0,0,0);
		tp.duration=1.0f;
		tp.style=UITweener.Style.Once;
		tp.delay=1f;
		tp.AddOnFinished(CloseCup);
		tp.PlayForward();

	}
	/// <summary>
	/// index is 1-based, so Cup1..Cup3 map to cups[0..2]; the cup rises at its current x.
	/// </summary>
	public void OnClickCup(int index){//index为杯子索引 1.2.3
		clickCoinPos=index-1;
		TweenPosition tp1=cups[index-1].AddComponent<TweenPosition>();
		tp1.from=new Vector3(cups[index-1].transform.localPosition.x,-57,0);
		tp1.to=new Vector3(cups[index-1].transform.localPosition.x,0,0);
		tp1.duration=1.0f;
		tp1.style=UITweener.Style.Once;
		tp1.delay=0f;
		tp1.AddOnFinished(CheckCoin);
		tp1.PlayForward();
	}
	void CheckCoin(){
		// Removing the tween lets later rounds add fresh ones and keeps ConfuseCup's wait loop
		// from seeing leftovers.
		Destroy(cups[clickCoinPos].GetComponent<TweenPosition>());
		if(clickCoinPos==currCoinPos){//选择正确
			print ("选择正确");
			level++;
			// level is raised before the delayed OpenCup, so OnCloseCup shows the new number.
			Invoke("OpenCup",1.0f);
		}else{
			print("选择错误");
			TopEyeUI.Instance.ShowGameOver(true);
		}
	}
	void CloseCup(){
		// Replays the same tween backwards after 1 s, so the cup comes down, and chains OnCloseCup
		// to its finish.
		tp.delay=1f;
		tp.AddOnFinished(OnCloseCup);
		tp.PlayReverse();//反向播放
	}
	void OnCloseCup(){
		coin.SetActive(false);
		TopEyeUI.Instance.levelLabel.GetComponent<UILabel>().text=level.ToString();
		TopEyeUI.Instance.HelpLabel.SetActive(true);
		Destroy(cups[0].GetComponent<TweenPosition>());	
		Destroy(cups[1].GetComponent<TweenPosition>());
		Destroy(cups[2].GetComponent<TweenPosition>());
		StartCoroutine(ConfuseCup());
	}

	void OnStopCup(){
		if(cupResetPos){//最后一次交换完杯子设置位置
			coin.SetActive(true);
			// The int cast truncates, so an x like 119.7 still falls in the right band. Example:
			// cups[0] ends at x 120, so the coin goes to x 90 and currCoinPos becomes 1; after the
			// snap-back cups[1] sits at x 120, and Cup2 wins.
			int centerX=(int)cups[0].transform.localPosition.x;
			if(centerX>100&&centerX<=120){
				coin.transform.localPosition=new Vector3(90,-75,0);
				currCoinPos=1;
			}
			if(centerX>=-120&&centerX<-100){
				coin.transform.localPosition=new Vector3(-90,-75,0);
				currCoinPos=2;
			}
			if(centerX>=-20&&centerX<20){//索引为中间的杯子
				coin.transform.localPosition=new Vector3(0,-75,0);
				currCoinPos=0;
			}
			for(int i=0;i<3;i++){
				cups[i].transform.localPosition=cupPos1[i];
			}
			enableClickCup=true;
		}
		
		// Runs after every swap, so ConfuseCup's loop can move on once all tween components are
		// gone.
		Destroy(cups[0].GetComponent<TweenPosition>());	
		Destroy(cups[1].GetComponent<TweenPosition>());
		Destroy(cups[2].GetComponent<TweenPosition>());
	}
	/// <summary>
	/// Ten swaps, each 0.5 s long, each begun once the previous one's OnStopCup has removed its
	/// tweens; cupResetPos is set only before the tenth so OnStopCup finalises once.
	/// </summary>
	public IEnumerator ConfuseCup(){//混淆杯子次数
		for(int i=0;i<10;i++){
			if(i==9){
				cupResetPos=true;
			}
			// The first swap is fixed: cups[0], which holds the coin, moves from the centre to the
			// left slot, so currCoinPos is 2.
			if(i==0){//第一次左右交换
				cupResetPos=false;
				currCoinPos=2;
				TweenPosition tp1=cups[0].AddComponent<TweenPosition>();
				tp1.from=cupPos1[0];
				tp1.to=cupPos1[2];
				tp1.duration=0.5f;
				tp1.PlayForward();
				
				TweenPosition tp2=cups[2].AddComponent<TweenPosition>();
				tp2.from=cupPos1[2];
				tp2.to=cupPos1[0];
				tp2.duration=0.5f;
				tp2.AddOnFinished(OnStopCup);
				tp2.PlayForward();
			}else{
				// Later swaps pick pair 1-2, 0-2 or 0-1 and exchange their current positions; only
				// the second tween of each pair calls OnStopCup.
				switch(Random.Range(0,3))
				{
					case 0:
						TweenPosition tp3=cups[1].AddComponent<TweenPosition>();
						tp3.from=cups[1].transform.localPosition;
						tp3.to=cups[2].transform.localPosition;
						tp3.duration=0.5f;
						tp3.PlayForward();
						TweenPosition tp4=cups[2].AddComponent<TweenPosition>();
						tp4.from=cups[2].transform.localPosition;
						tp4.to=cups[1].transform.localPosition;
						tp4.duration=0.5f;
						tp4.AddOnFinished(OnStopCup);
						tp4.PlayForward();
						break;
					case 1:
						TweenPosition tp5=cups[0].AddComponent<TweenPosition>();
						tp5.from=cups[0].transform.localPosition;
						tp5.to=cups[2].transform.localPosition;
						tp5.duration=0.5f;
						tp5.PlayForward();
						TweenPosition tp6=cups[2].AddComponent<TweenPosition>();
						tp6.from=cups[2].transform.localPosition;
						tp6.to=cups[0].transform.localPosition;
						tp6.duration=0.5f;
						tp6.AddOnFinished(OnStopCup);
						tp6.PlayForward();
						break;
					case 2:
						TweenPosition tp7=cups[1].AddComponent<TweenPosition>();
						tp7.from=cups[1].transform.localPosition;
						tp7.to=cups[0].transform.localPosition;
						tp7.duration=0.5f;
						tp7.PlayForward();
						TweenPosition tp8=cups[0].AddComponent<TweenPosition>();
						tp8.from=cups[0].transform.localPosition;
						tp8.to=cups[1].transform.localPosition;
						tp8.duration=0.5f;
						tp8.AddOnFinished(OnStopCup);
						tp8.PlayForward();
						break;
				}
			}

			// The 0.5 s wait covers the tween, then the loop polls each frame until OnStopCup has
			// removed the tweens, so swaps never overlap.
			yield return new WaitForSeconds(0.5f);
			while(cups[0].GetComponent<TweenPosition>()||cups[1].GetComponent<TweenPosition>()||cups[2].GetComponent<TweenPosition>()){
				yield return null;
			}
		}

	yield return new WaitForSeconds(1.0f);

	}


}
