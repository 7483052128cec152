/*
 * Drives the screens of a card-and-box fight game from one singleton. It covers the start screen
 * built from the PlayerPrefs save, role and level selection, a 20-slot grid of boxes holding
 * levelled props, the coin and box-open counters, the boss preview and reveal, the scrolling fight
 * background, and the round-clear screen that saves progress. Instance is set in Awake and cleared
 * in OnDestroy, and this class reaches WarsongMain, WarsongNPCManager, WarsongStoreManager,
 * WarsongResManager, WarsongSound and WarsongData through their own Instance fields. Control runs
 * from role selection through SelectLevel and IESelectLevel to WarsongMain.ShowStartBox, and three
 * IEShowPropsCard runs then call WarsongMain.StartFight. Most methods find children by fixed index
 * or name, so the scene hierarchy must match those paths.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using OBDEVIK;

public class WarsongUI : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake and set back to null in OnDestroy, so it is only usable while this
	/// component is alive.
	/// </summary>
	public static WarsongUI Instance;

	/// <summary>
	/// Three background tiles scrolled by MoveBg; IEShowPreviewBoss places them at x -18, 886 and
	/// 1790, which is 904 apart.
	/// </summary>
	public GameObject[] bgs;

	public GameObject[] roleCardStates;

	public GameObject skillPage;

	public GameObject startGamePage;

	public GameObject startGameBoxPage;

	public GameObject levelPage;

	public GameObject gameOverPage;

	public GameObject selectRolePage;

	public GameObject setRoleInfoPage;

	public GameObject fightPage;

	public GameObject fightBGPage;

	public GameObject storePage;

	/// <summary>
	/// Counts cards revealed by IEShowPropsCard; it is set back to 0 once it reaches 3 and the
	/// fight starts.
	/// </summary>
	private int openCardCount;

	public GameObject waitUpdateBox;

	public GameObject waitUpdateProps;

	public GameObject roundBtn;

	public GameObject cardInfo;

	public GameObject cardInfo2;

	public GameObject npcInfo;

	public Texture2D[] propsInfoTexs;

	/// <summary>
	/// Indexed by prop id. PropsLevelUp and CheckProps parse the text after the first underscore of
	/// a texture's name as an integer, so every texture here needs a name of that form.
	/// </summary>
	public Texture2D[] propsTexs;

	public UITexture propsInfoTex;

	/// <summary>
	/// Needs at least 20 children. Child 0 of each is the closed box cover, whose own child 0 shows
	/// the open-box texture, and child 1 is the prop item, with a level label, an attack label and
	/// level stars at children 0, 1 and 2.
	/// </summary>
	public Transform boxGroup;

	public UILabel npcDieCountLabel;

	public UILabel npcDieTotalLabel;

	public UILabel npcDieTotalLabel2;

	public UILabel collectCountabel;

	public UILabel comboLabel;

	public UILabel coinLabel;

	public UILabel coinLabel2;

	public UILabel boxCountLabel;

	/// <summary>
	/// 0 or 1. It picks the role row in WarsongData's prop tables, the RoleInfo_ panel and the
	/// scroll stop of the role list.
	/// </summary>
	public int currSelectRoleIndex;

	/// <summary>
	/// Kept at zero or above by UpdateCoin and mirrored to both coin labels.
	/// </summary>
	public int coinCount;

	[HideInInspector]
	public int bgIndex;

	/// <summary>
	/// Shared NPC material whose _FillPhase is driven by Update, IEShowBoss and IEShowPreviewBoss.
	/// </summary>
	public Material npcMt;
	
	/// <summary>
	/// Index into openBoxTexs, set to 2 minus the opens used by UpdateOpenBoxCount; -1 means no
	/// opens remain.
	/// </summary>
	int currOpenBoxCount = 3;
	public int boxCount = 3;
	float bossFillPhase = 0f;

	/// <summary>
	/// Must be assigned before OnStart, which finds BtnNextRound under it.
	/// </summary>
	public GameObject m_NextRoundPage = null;
	
	void Awake()
	{
		Instance = this;
		// The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1.
		bgIndex=Random.Range(0,2);
	}

	/// <summary>
	/// A stored PassTime key means a saved run exists, so Continue and Restart are shown instead of
	/// Start. The label shows the next loop: a saved 2 reads "3周目". Coins start at zero, and the
	/// ten store labels MagicCard_0 to MagicCard_9 take their prices from cardPrices[0..9].
	/// </summary>
	void Start () 
	{
		Transform t = fightPage.transform.Find("Start");
		t.Find("Lv").gameObject.SetActive(true);
		bool hasSave = PlayerPrefs.HasKey("PassTime");
		t.Find("StartBtn").gameObject.SetActive(!hasSave);
		t.Find("ContinueGameBtn").gameObject.SetActive(hasSave);
		t.Find("RestartGameBtn").gameObject.SetActive(hasSave);
		if(hasSave)
		{
			GameDefine.m_PassTime=PlayerPrefs.GetInt("PassTime");
			t.Find("ContinueGameBtn/PassTime").GetComponent<UILabel>().text=(GameDefine.m_PassTime+1).ToString()+"周目";
		}
		// -1 is the reset value of UpdateCoin, so the labels read 0 without the coin sound.
		UpdateCoin(-1);
		WarsongMain.Instance.totalCoin=0;
		for (int i = 0; i < 10; i++) 
		{
			storePage.transform.Find("MagicCard_"+i).GetChild(0).GetComponent<UILabel>().text=WarsongStoreManager.Instance.cardPrices[i].ToString();
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}
	
	
	/// <summary>
	/// Shows the boss preview, refreshes the box-count label without changing it, and hooks the
	/// next-round button. The handler is added with +=, so one more registration is added on each
	/// call.
	/// </summary>
	public void OnStart()
	{
		ShowPreviewBoss(WarsongNPCManager.Instance.bossIndex);
		UpdateBoxCount(0);
		fightBGPage.transform.parent.Find("DieCount").gameObject.SetActive(true);

		GameObject obj = m_NextRoundPage.transform.Find ("BtnNextRound").gameObject;
		UIEventListener.Get (obj).onClick += GotoNextRound;
	}

	void Update()
	{
		// bossFillPhase is set to 0.8 and tweened to 0 in IEShowBoss; while it is non-zero the
		// shared NPC material gets the fill every frame, and once the tween reaches 0 the writes stop.
		if(bossFillPhase!=0)
		{
			npcMt.EnableKeyword("_FillPhase");
			npcMt.SetFloat("_FillPhase", bossFillPhase);
		}
	}

	/// <summary>
	/// Only swaps the texture, or clears it when isShow is false; unlike the
	/// ShowPropsInfo(int,bool) overload, it never changes whether the object is active.
	/// </summary>
	public void ShowPropsInfo(bool isShow,int propsId)
	{
		if(isShow)
		{
			propsInfoTex.mainTexture = propsInfoTexs[propsId];
		}
		else
		{
			
			propsInfoTex.mainTexture=null;
		}
	}
	
	/// <summary>
	/// -1 always resets the coins to zero silently, so it is never treated as spending one coin.
	/// Any other value plays the coin sound, is added and is clamped at zero: with 5 coins, count
	/// -8 gives -3, which becomes 0.
	/// </summary>
	public void UpdateCoin(int count)
	{
		
		if(count==-1)
		{
			coinLabel.text="0";
			coinLabel2.text="0";
			coinCount=0;
			return;
		}
		WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.roleClips[9],0);
		coinCount+=count;
		if(coinCount<0)
		{
			coinCount=0;
		}
		coinLabel.text=coinCount.ToString();
		coinLabel2.text=coinCount.ToString();

	}

	//更新开箱剩余次数
	public void UpdateBoxCount(int count)
	{
		boxCount+=count;
		boxCountLabel.text=boxCount.ToString();
	}
	
	/// <summary>
	/// Resets all 20 slots: the cover and its overlay are shown, a random prop texture from
	/// UpdateBoxId is assigned, and the item is hidden at one star. The drag component and three
	/// effects are created only when the item has no ExampleDragDropItem yet, so repeated calls do
	/// not stack effects.
	/// </summary>
	public void InitProps()
	{
		coinLabel.text=coinCount.ToString();
		coinLabel2.text=coinCount.ToString();
		
		for(int i=0;i<20;i++)
		{
			boxGroup.GetChild(i).GetChild(0).gameObject.SetActive(true);
			boxGroup.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
			boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture=propsTexs[UpdateBoxId()];
			boxGroup.GetChild(i).GetChild(1).gameObject.SetActive(false);
			ShowLevelTex( boxGroup.GetChild(i).GetChild(1).GetChild(2),1);
			if(boxGroup.GetChild(i).GetChild(1).gameObject.GetComponent<ExampleDragDropItem>()==null)
			{
				boxGroup.GetChild(i).GetChild(1).gameObject.AddComponent<ExampleDragDropItem>().restriction = UIDragDropItem.Restriction.None;
				boxGroup.GetChild(i).GetChild(1).gameObject.GetComponent<ExampleDragDropItem>().prefab = null;
				
				GameObject effectObj=Instantiate(WarsongEffectManager.Instance.effectObjs[0]);
				GameObject effectObj2=Instantiate(WarsongEffectManager.Instance.effectObjs[1]);
				GameObject effectObj3=Instantiate(WarsongEffectManager.Instance.effectObjs[3]);
				
				// Instantiate adds "(Clone)" to names; copying the prefab name removes that
				// suffix.
				effectObj.name=WarsongEffectManager.Instance.effectObjs[0].name;
				effectObj2.name=WarsongEffectManager.Instance.effectObjs[1].name;
				effectObj3.name=WarsongEffectManager.Instance.effectObjs[3].name;
				
				effectObj.transform.parent=boxGroup.GetChild(i).GetChild(1);
				effectObj2.transform.parent=boxGroup.GetChild(i).GetChild(1);
				effectObj3.transform.parent=boxGroup.GetChild(i).GetChild(1);
				
				effectObj.transform.localPosition=Vector3.zero;
				effectObj2.transform.localPosition=Vector3.zero;
				effectObj3.transform.localPosition=Vector3.zero;
				
				effectObj.transform.localScale=Vector3.one;
				effectObj2.transform.localScale=Vector3.one;
				effectObj3.transform.localScale=Vector3.one;
			}
			// Set inside the loop, so it is written 20 times with the same value.
			WarsongStoreManager.Instance.cardPosCount=0;
			boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled=false;
			boxGroup.GetChild(i).GetChild(1).GetChild(3).GetComponent<UITexture>().enabled=false;
			boxGroup.GetChild(i).GetChild(1).GetChild(0).GetComponent<UILabel>().enabled=false;
		}
	}


	/// <summary>
	/// Returns true as soon as any cover is still active in the hierarchy, meaning an unopened box
	/// remains. If boxGroup itself is inactive, every cover reads inactive and the result is false.
	/// </summary>
	public bool CheckBoxCount()
	{
		for(int i=0;i<20;i++)
		{
			if(boxGroup.GetChild(i).GetChild(0).gameObject.activeInHierarchy)
			{	
				return true;
			}
		}
		
		roundBtn.GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.roundBtnTexs[0];
		return false;
	}
	
	/// <summary>
	/// Raises every opened slot by one level, capped at 5. For each level gained, it adds to the
	/// attack label a share of attackValues for the prop: 30% for ids below 4 and 20% for the rest,
	/// truncated. Example: at level 2 with id 1 and attackValues[1] of 50, the level becomes 3 and
	/// the attack rises by 15.
	/// </summary>
	public void PropsLevelUp()
	{
		
		for(int i=0;i<20;i++)
		{
			// activeSelf is used here, so a slot counts as opened only when its own cover is
			// switched off.
			if(boxGroup.GetChild(i).GetChild(0).gameObject.activeSelf)
			{
				continue;
			}
			if(int.Parse(boxGroup.GetChild(i).GetChild(1).GetChild(0).GetComponent<UILabel>().text)==5)
			{
				continue;
			}
			
			int levelCount=int.Parse(boxGroup.GetChild(i).GetChild(1).GetChild(0).GetComponent<UILabel>().text);
			
			// Any level of 4 or more is written as 5, and DaoJu_Max is shown.
			if(levelCount>=4)
			{
				levelCount=4;
				boxGroup.GetChild(i).GetChild(1).Find("DaoJu_Max").gameObject.SetActive(true);				
			}
			boxGroup.GetChild(i).GetChild(1).GetChild(0).GetComponent<UILabel>().text=(levelCount+1).ToString();
			ShowLevelTex(boxGroup.GetChild(i).GetChild(1).GetChild(2), (levelCount+1));
			
			
			int texId=int.Parse(boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture.name.Split('_')[1]);

			float fixFloat=0.3f;
			if(texId>=4)
			{
				fixFloat=0.2f;
			}

			
			boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text=((int)(WarsongPropsManager.Instance.attackValues[texId]*fixFloat)+int.Parse(boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text)).ToString();
		}

	}
	
	/// <summary>
	/// Index 5 hides the stars and shows the LevelMax sibling. Otherwise the first index stars of
	/// five are lit: 3 lights children 0 to 2. Above 5 all five are lit, and at 0 or below none
	/// are.
	/// </summary>
	public void ShowLevelTex(Transform t, int index)
	{
		if(index==5)
		{
			t.gameObject.SetActive(false);
			t.parent.Find("LevelMax").gameObject.SetActive(true);
			return;
		}
		else
		{
			t.gameObject.SetActive(true);
			t.parent.Find("LevelMax").gameObject.SetActive(false);
		}
		
		for(int i=0;i<5;i++)
		{
			if(i<index)
			{
				t.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				t.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
	//更新盒子道具

	public void UpdateProps()
	{
		StartCoroutine(IEUpdateProps());
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the second wait lets the old drag component
	/// go before a new one is added. The box shows the open texture for the opens left, or hides
	/// that texture when none remain. The waiting prop then comes back at level 1 with a fresh
	/// random texture and a new interactable drag component.
	/// </summary>
	public IEnumerator IEUpdateProps()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(waitUpdateProps.GetComponent<ExampleDragDropItem>()!=null)
		{
			Destroy(waitUpdateProps.GetComponent<ExampleDragDropItem>());
		}
		
		yield return new WaitForSeconds(0.1f);
		
		waitUpdateBox.SetActive(true);
		waitUpdateProps.SetActive(false);
		
		if(currOpenBoxCount==-1)
		{
			waitUpdateBox.transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			waitUpdateBox.transform.GetChild(0).GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.openBoxTexs[currOpenBoxCount];
			roundBtn.GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.roundBtnTexs[0];
		}
		
		
		waitUpdateProps.transform.Find("LevelLabel").GetComponent<UILabel>().text="1";
		ShowLevelTex(waitUpdateProps.transform.GetChild(2),1);		
		waitUpdateProps.GetComponent<UITexture>().mainTexture=propsTexs[UpdateBoxId()];
		waitUpdateProps.AddComponent<ExampleDragDropItem>();
		waitUpdateProps.GetComponent<ExampleDragDropItem>().restriction = UIDragDropItem.Restriction.None;
		waitUpdateProps.GetComponent<ExampleDragDropItem>().prefab = null;
		waitUpdateProps.GetComponent<ExampleDragDropItem>().interactable=true;
	}
	
	//更新盒子道具id
	public int UpdateBoxId()
	{
		// Gives 0 to 99. The bands are 0-42 for id 3 (43%), 43-63 for 0 (21%), 64-69 for 5 (6%),
		// 70-87 for 1 (18%), 88-96 for 2 (9%) and 97-99 for 4 (3%). They cover every value, so the
		// final return is not reached.
		int id=Random.Range(0,100);
		if(id<0+43)
		{
			return 3;
		}
		else if(43<=id&&id<107-43)
		{
			return 0;
		}
		else if(107-43<=id&&id<113-43)
		{
			return 5;
		}
		else if(113-43<=id&&id<131-43)
		{
			return 1;
		}
		else if(131-43<=id&&id<140-43)
		{
			return 2;
		}
		else if(140-43<=id&&id<143)
		{
			return 4;
		}
		return 0;
		
	}
	//更新盒子道具id
	public int UpdateBoxIdX()
	{
		// Bands from 0 to 99: 0-29 for id 3, 30-49 for 2, 50-64 for 1, 65-79 for 0, 80-89 for 4,
		// 90-94 for 6 and 95-99 for 7. All values are covered, and ids 6 and 7 need arrays at
		// least 8 long.
		int id=Random.Range(0,100);
		if(id<30)
		{
			return 3;
		}
		else if(29<id&&id<50)
		{
			return 2;
		}
		else if(49<id&&id<65)
		{
			return 1;
		}
		else if(64<id&&id<80)
		{
			return 0;
		}
		else if(79<id&&id<90)
		{
			return 4;
		}
		else if(89<id&&id<95)
		{
			return 6;
		}
		else if(94<id&&id<100)
		{
			return 7;
		}
		return 0;
		
	}
	
	//更新盒子打开次数
	public void UpdateOpenBoxCount(int count)
	{
		// A new round (count 0) refills the counter to the three opens a round allows.
		if(count==0)
		{
			// With 1 open left, the delta is 3 - 1 = 2, giving 3.
			UpdateBoxCount(3-boxCount);
		}
		
		// Maps opens used to the overlay index: 0 to 2, 1 to 1, 2 to 0 and 3 to -1. At 3 the
		// overlays are hidden instead of indexed.
		currOpenBoxCount=3-count-1;

		for(int i=0;i<20;i++)
		{
			if(count==3)
			{
				boxGroup.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
				roundBtn.GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.roundBtnTexs[0];
			}
			else
			{
				boxGroup.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
				boxGroup.GetChild(i).GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.openBoxTexs[currOpenBoxCount];
				if(CheckBoxCount())
				{
					roundBtn.GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.roundBtnTexs[0];
				}
				else
				{
					roundBtn.GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.roundBtnTexs[0];
				}
			}
		}
		
	}

	public void ShowPropsCard(int index)
	{
		StartCoroutine(IEShowPropsCard(index));
	}

	/// <summary>
	/// index is 1-based, so child index-1 is the box moved off screen. Switching an effect off and
	/// then on starts it again. The count is raised before the 0.5 s wait, so the first run to
	/// finish after the third click sees 3, starts the fight and resets the count; later runs then
	/// see a lower value.
	/// </summary>
	public IEnumerator IEShowPropsCard(int index)
	{
		openCardCount++;

		startGameBoxPage.transform.GetChild(index-1).DOLocalMoveY(1000,0);
		startGameBoxPage.transform.Find("Smoke_"+index).gameObject.SetActive(false);
		startGameBoxPage.transform.Find("Smoke_"+index).gameObject.SetActive(true);
		startGameBoxPage.transform.Find("BoxJingLing_"+index).gameObject.SetActive(false);
		startGameBoxPage.transform.Find("BoxJingLing_"+index).gameObject.SetActive(true);
		startGameBoxPage.transform.Find("BoxJingLing_"+index).DOLocalMoveY(-580,0.5f);
		yield return new WaitForSeconds(0.5f);
		
		startGameBoxPage.transform.Find("BoxJingLing_"+index).gameObject.SetActive(false);
		
		startGameBoxPage.transform.Find("BaoZaJingLing_"+index).gameObject.SetActive(false);
		startGameBoxPage.transform.Find("BaoZaJingLing_"+index).gameObject.SetActive(true);
		
		skillPage.transform.Find("daoju_"+index).GetComponent<UITexture>().enabled=true;
		
		if(openCardCount==3)
		{
			openCardCount=0;
			WarsongMain.Instance.StartFight();
		}
		
	}
	
	//初始化选择的道具图标
	void InitSelectProps()
	{

		for(int i=0;i<5;i++)
		{
			int propsId1=WarsongData.Instance.roleTargetProps[0,i];

			if(propsId1==-1)
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(0).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
				setRoleInfoPage.transform.GetChild(0).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
			}
			else
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(0).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[propsId1];
				setRoleInfoPage.transform.GetChild(0).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().enabled=true;
				setRoleInfoPage.transform.GetChild(0).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[propsId1];
			}
			
			int propsId2=WarsongData.Instance.roleTargetProps[1,i];
			if(propsId2==-1)
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(1).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
				setRoleInfoPage.transform.GetChild(1).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
			}
			else
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(1).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[propsId2];
				setRoleInfoPage.transform.GetChild(1).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().enabled=true;
				setRoleInfoPage.transform.GetChild(1).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[propsId2];
			}
			setRoleInfoPage.transform.GetChild(0).Find("SelectProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[WarsongData.Instance.roleSelectProps[0,i]];
			setRoleInfoPage.transform.GetChild(1).Find("SelectProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=propsTexs[WarsongData.Instance.roleSelectProps[1,i]];
			
		}
	}


	//更新选择的目标道具
	void UpdateSelectProps()
	{
		for(int i=0;i<5;i++)
		{
			bool role0Chosen= setRoleInfoPage.transform.GetChild(0).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().enabled;
			if(role0Chosen)
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(0).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=setRoleInfoPage.transform.GetChild(0).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture;
			}
			else
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(0).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
			}
			
			bool role1Chosen= setRoleInfoPage.transform.GetChild(1).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().enabled;
			if(role1Chosen)
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(1).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=setRoleInfoPage.transform.GetChild(1).Find("TargetProps_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture;
			}
			else
			{
				selectRolePage.transform.GetChild(0).GetChild(0).GetChild(1).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture=null;
			}
		}
		
	}
	
	
	//选择角色页面
	public void ShowSelectRolePage()
	{		
		InitSelectProps();
		selectRolePage.SetActive(true);
		selectRolePage.GetComponent<Animator>().Play("Open");
		selectRolePage.transform.Find("NoteLabel").GetComponent<UILabel>().enabled=false;
		switch(currSelectRoleIndex)
		{
		case 0:
			selectRolePage.transform.GetChild(0).transform.localPosition=new Vector3(0,0,0);	
			selectRolePage.transform.GetChild(0).transform.GetComponent<UIPanel>().clipOffset=new Vector2(0,0);
			break;
		case 1:
			selectRolePage.transform.GetChild(0).transform.GetComponent<SpringPanel>().target=new Vector3(-469,0,0);
			selectRolePage.transform.GetChild(0).transform.localPosition=new Vector3(-469,0,0);	
			break;
		case 2:
			break;
		}
	}
	
	
	
//  确定所选角色
	void ShowLvBtn()
	{
		selectRolePage.transform.GetChild(1).Find("NoteLabel").gameObject.SetActive(false);
	}
	
	
	
	//显示设置人物信息
	public void ShowSetRoleInfo(int index)
	{
		currSelectRoleIndex=index;
		selectRolePage.SetActive(false);
		setRoleInfoPage.SetActive(true);
		setRoleInfoPage.transform.Find("RoleInfo_"+index).gameObject.SetActive(true);
		
	}

	//关闭设置人物信息界面
	public void CloseSetRoleInfo()
	{
		UpdateSelectProps();
		
		setRoleInfoPage.SetActive(false);
		selectRolePage.SetActive(true);
		selectRolePage.transform.Find("NoteLabel").GetComponent<UILabel>().enabled=false;
		setRoleInfoPage.transform.Find("RoleInfo_"+currSelectRoleIndex).gameObject.SetActive(false);
		switch(currSelectRoleIndex)
		{
		case 0:
			selectRolePage.transform.GetChild(0).transform.localPosition=new Vector3(0,0,0);
			selectRolePage.transform.GetChild(0).transform.GetComponent<UIPanel>().clipOffset=new Vector2(0,0);
			if(selectRolePage.transform.GetChild(0).transform.GetComponent<SpringPanel>())
			{
				selectRolePage.transform.GetChild(0).transform.GetComponent<SpringPanel>().target=new Vector3(0,0,0);
			}
			break;
		case 1:
			selectRolePage.transform.GetChild(0).transform.GetComponent<SpringPanel>().target=new Vector3(-469,0,0);
			selectRolePage.transform.GetChild(0).transform.localPosition=new Vector3(-469,0,0);
			
			
			if(selectRolePage.transform.GetChild(0).transform.GetComponent<SpringPanel>())
			{
				selectRolePage.transform.GetChild(0).transform.GetComponent<UIPanel>().clipOffset=new Vector2(469,0);
			}
			break;
		case 2:
			break;
		}
		
	}
	
	/// <summary>
	/// A level is taken only when all five target props of the current role are set; otherwise the
	/// note label is shown as a prompt.
	/// </summary>
	public void SelectLevel(int index)
	{
		if(CheckProps(currSelectRoleIndex))
		{
			WarsongMain.Instance.fightLv=index;
			selectRolePage.GetComponent<Animator>().Play("LvBtn_"+index);
			StartCoroutine(IESelectLevel(index));
		}
		else
		{
			selectRolePage.transform.Find("NoteLabel").GetComponent<UILabel>().enabled=true;
		}
	}


	//检查所选角色道具是否已经全部选择
	bool CheckProps(int index)
	{
		for(int i=0;i<5;i++)
		{
			if(selectRolePage.transform.GetChild(0).GetChild(0).GetChild(index).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture==null)
			{
				return false;
			}
			// The target id comes from the texture name after its first underscore; slots before an
			// empty one are already written when this returns false.
			WarsongData.Instance.roleTargetProps[index,i]=int.Parse(selectRolePage.transform.GetChild(0).GetChild(0).GetChild(index).Find("PropsBg_"+(i+1)).GetChild(0).GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
		}
		
		return true;
	}


	//选择难度后执行游戏开始的关闭人物界面
	public IEnumerator IESelectLevel(int index)
	{
		yield return new WaitForSeconds(1.0f);
		selectRolePage.transform.GetChild(1).Find("LvBtn_"+index).GetChild(0).localEulerAngles=new Vector3(0,0,0);
		selectRolePage.transform.GetChild(1).Find("LvBtn_"+index).GetChild(1).localEulerAngles=new Vector3(0,90,0);
		selectRolePage.SetActive(false);
		
		Instance.startGamePage.GetComponent<Animator>().Play("Start_BG");
		WarsongMain.Instance.ShowStartBox();
	}

	//拖动排序
	public void CheckRoleDragPos(string objName, UIScrollView scrollView)
	{
		if(objName.Contains("RoleBtn_"))
		{
			if(scrollView.transform.localPosition.x>-250)
			{
				currSelectRoleIndex=0;
				scrollView.transform.localPosition=new Vector3(0, 0, 0);
				scrollView.transform.GetComponent<UIPanel>().clipOffset=new Vector2(0,0);
			}
			else
			{
				currSelectRoleIndex=1;
				scrollView.transform.localPosition=new Vector3(-469, 0, 0);
				scrollView.transform.GetComponent<UIPanel>().clipOffset=new Vector2(469,0);
			}
		}
	}
	
	/// <summary>
	/// Moves the leftmost tile 2712 to the right, which is three tile spacings of 904. A tile at
	/// -18 lands at 2694, one spacing past the tile at 1790. On level 1 all tiles get bgExits[0],
	/// and when the level reaches targetBgCount the moved tile gets bgExits[1] so it appears at the
	/// far end.
	/// </summary>
	public void MoveBg()
	{
		// The index of the left one of tiles 0 and 1, then of the leftmost of all three tiles.
		int leftOfTwo=bgs[0].transform.localPosition.x<bgs[1].transform.localPosition.x?0:1;
		int leftmost=bgs[leftOfTwo].transform.localPosition.x<bgs[2].transform.localPosition.x?leftOfTwo:2;
		
		//关卡1换背景
		if(WarsongNPCManager.Instance.currNpcLevel==1)
		{
			Instance.fightBGPage.transform.Find("Boss_SceneBG_Move").gameObject.SetActive(false);
			Instance.bgs[0].SetActive(true);
			Instance.bgs[0].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[0];
			Instance.bgs[1].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[0];
			Instance.bgs[2].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[0];
		}
		
		//进入boss房间换背景
		if(WarsongNPCManager.Instance.currNpcLevel==WarsongNPCManager.Instance.targetBgCount)
		{
			bgs[leftmost].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[1];
		}
		
		bgs[leftmost].transform.localPosition=new Vector3(bgs[leftmost].transform.localPosition.x+2000+712,392,0);
		WarsongNPCManager.Instance.currNpcLevel++;
	}
	
	public void ShowBoss()
	{
		StartCoroutine(IEShowBoss());
	}
	
	/// <summary>
	/// Plays the boss music, reveals the boss layer, and after one second spawns the boss prefab
	/// with its own name and calls DieReset(0).
	/// </summary>
	public IEnumerator IEShowBoss()
	{
		WarsongSound.Instance.PlayBGMusic(WarsongSound.Instance.clips[0]);
		fightBGPage.transform.Find("Boss_SceneBG_Up").gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		fightBGPage.transform.Find("Boss_SceneBG_Up/Boss_SceneBG_Up_BG_1").gameObject.SetActive(false);
		fightBGPage.transform.Find("Boss_SceneBG_Up/Boss_Up").gameObject.SetActive(true);
		
		GameObject obj = Instantiate(WarsongNPCManager.Instance.npcs[WarsongNPCManager.Instance.bossIndex]);
		obj.name=WarsongNPCManager.Instance.npcs[WarsongNPCManager.Instance.bossIndex].name;
		obj.SetActive(true);
		
		obj.GetComponent<WarsongNPC>().DieReset(0);

		// Fades the boss fill from 0.8 to 0 over two seconds; Update pushes each step to npcMt.
		bossFillPhase = 0.8f;
		DOTween.To(() => bossFillPhase, x => bossFillPhase = x, 0, 2);
	}
	
	
	/// <summary>
	/// Shows the moving boss layer and hides the reveal layer before the preview coroutine runs.
	/// </summary>
	public void ShowPreviewBoss(int id)
	{
		fightBGPage.transform.Find("Boss_SceneBG_Move").gameObject.SetActive(true);
		fightBGPage.transform.Find("Boss_SceneBG_Up").gameObject.SetActive(false);
		StartCoroutine(IEShowPreviewBoss(id));
	}
	
	//显示预览的boss
	IEnumerator IEShowPreviewBoss(int id)
	{
		WarsongStoreManager.Instance.InitCard ();
		yield return new WaitForSeconds(1.0f);
		npcMt.EnableKeyword("_FillPhase");
		npcMt.SetFloat("_FillPhase", 0.8f);
		WarsongSound.Instance.PlayBGMusic(WarsongSound.Instance.clips[1]);		
		
		GameObject obj = Instantiate(WarsongNPCManager.Instance.npcs[id]);
		obj.name="PreBoss";
		obj.SetActive(true);
		
		obj.transform.GetComponent<MeshRenderer>().materials[0].EnableKeyword("_FillPhase");

		
		obj.transform.GetComponent<MeshRenderer>().materials[0].SetFloat("_FillPhase", 0.8f);
		
		obj.transform.Find("NpcHp").gameObject.SetActive(false);
		
		
		
		obj.transform.Find("BG_1").gameObject.SetActive(false);
		obj.transform.parent=fightBGPage.transform.Find("Boss_SceneBG_Move");
		obj.transform.localPosition=new Vector3(-3.6f,-0.35f,2);
		// The negative x scale mirrors the preview horizontally.
		obj.transform.localScale=new Vector3(-0.2f,0.2f,0);
		
		obj.transform.DOLocalMoveX(4,2);
		
		yield return new WaitForSeconds(2);
		// After the two-second move, play becomes possible, and the box grid is filled before the
		// preview is destroyed.
		roundBtn.SetActive(true);
		WarsongMain.Instance.startGame=true;
		InitProps();
		
		obj.transform.GetComponent<MeshRenderer>().materials[0].SetFloat("_FillPhase", 0);
		npcMt.EnableKeyword("_FillPhase");
		npcMt.SetFloat("_FillPhase", 0);
		
		Destroy(obj);
		
		
		//重设
		WarsongMain.Instance.moveTotal=0;
		// The NPC manager counters are reset before UpdateCreatNpc runs, so creation sees the
		// values for level 1 and room 1.
		WarsongMain.Instance.totalStep=0;
		WarsongNPCManager.Instance.currNpcLevel=1;
		WarsongNPCManager.Instance.currNpcPos=0;
		WarsongNPCManager.Instance.waitNpcPos=0;
		WarsongNPCManager.Instance.updateNpcCount=3;//NPC刷新数量
		WarsongNPCManager.Instance.roomIndex=1;
		WarsongNPCManager.Instance.diePosIdList.Clear();
		
		//刷新NPC
		WarsongNPCManager.Instance.UpdateCreatNpc();
		
		
		if(bgIndex==0)
		{
			bgs[2].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[1];
		}
		else
		{
			bgs[2].GetComponent<SpriteRenderer>().sprite=WarsongResManager.Instance.bgExits[3];
		}
		
		Instance.fightBGPage.transform.localPosition=Vector3.zero;
		// A duration of 0 places the tiles at once. Tile 0 stays hidden until MoveBg reactivates
		// it on level 1.
		Instance.bgs[0].transform.DOLocalMoveX(-18,0);
		Instance.bgs[1].transform.DOLocalMoveX(886,0);
		Instance.bgs[2].transform.DOLocalMoveX(1790,0);
		Instance.bgs[0].SetActive(false);
	}
	
	
	//显示卖店技能信息界面
	public void ShowCardInfo(int id,bool isShow,int index=0)
	{
		if(index==0)
		{
			cardInfo.SetActive(isShow);
			cardInfo.transform.Find("MFK1/card").GetComponent<UITexture>().mainTexture=WarsongStoreManager.Instance.cardSkillTexs[id];
			cardInfo.transform.Find("MFK1/Label_1").GetComponent<UILabel>().text=WarsongStoreManager.Instance.cardSkillNames[id];
			cardInfo.transform.Find("MFK1/Label_2").GetComponent<UILabel>().text=WarsongStoreManager.Instance.cardSkillInfos[id];
		}
		else
		{
			cardInfo2.SetActive(isShow);
			Instance.fightPage.transform.Find("StorePage/ErrorInfo").GetComponent<UILabel>().text=string.Empty;
			Instance.fightPage.transform.Find("StorePage/ErrorInfo").gameObject.SetActive(false);
			cardInfo2.transform.Find("Icon").GetComponent<UITexture>().mainTexture=WarsongStoreManager.Instance.cardSkillTexs[id];
			cardInfo2.transform.Find("Name").GetComponent<UILabel>().text=WarsongStoreManager.Instance.cardSkillNames[id];
			cardInfo2.transform.Find("Info").GetComponent<UILabel>().text=WarsongStoreManager.Instance.cardSkillInfos[id];
		}
	}
	
	
	//显示道具信息
	public void ShowPropsInfo(int id,bool isShow)
	{
		propsInfoTex.mainTexture=propsInfoTexs[id];
		propsInfoTex.gameObject.SetActive(isShow);
	}
	
	//显示NPC信息
	public void ShowNpcInfo(int id,bool isShow)
	{
		npcInfo.transform.Find("NPC1/icon1").GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.skillTexs[id];
		npcInfo.transform.Find("NPC1/icon1/Title").GetComponent<UILabel>().text=WarsongStoreManager.Instance.npcSkillInfos[id];
		npcInfo.transform.Find("NPC_Icon/Monster_1").GetComponent<SkeletonAnimation>().skeletonDataAsset=WarsongNPCManager.Instance.npcDataAssets[id];
		npcInfo.transform.Find("NPC_Icon/Monster_1").GetComponent<SkeletonAnimation>().Initialize(true);
		npcInfo.SetActive(isShow);
	}

	//显示NPC信息
	public void ShowNpcInfo(WarsongNPC npc,bool isShow)
	{
		npcInfo.transform.Find("NPC1/icon1").GetComponent<UITexture>().mainTexture=WarsongResManager.Instance.skillTexs[npc.id];
		// Bosses (ids 10 to 19) repeat the skills of ids 0 to 9.
		npcInfo.transform.Find("NPC1/icon1/Title").GetComponent<UILabel>().text=WarsongStoreManager.Instance.npcSkillInfos[npc.id%10];
		npcInfo.transform.Find("NPC1/icon1/Des").GetComponent<UILabel>().text=WarsongStoreManager.Instance.npcSkillDes[npc.id%10];
		npcInfo.transform.Find("NPC1/icon2/Des").GetComponent<UILabel>().text=npc.attackValue.ToString();
		npcInfo.transform.Find("NPC_Icon/Monster_1").GetComponent<SkeletonAnimation>().skeletonDataAsset=WarsongNPCManager.Instance.npcDataAssets[npc.id];
		npcInfo.transform.Find("NPC_Icon/Monster_1").GetComponent<SkeletonAnimation>().Initialize(true);
		npcInfo.SetActive(isShow);
	}

	//显示下回合界面
	public void ShowNextRoundPage()
	{
		GameDefine.m_PassTime++;
		if(GameDefine.m_PassTime>=8)
		{
			GameDefine.m_PassTime = 8;
		}

		WarsongMain.Instance.totalCoin=coinCount;
		PlayerPrefs.SetInt("PassTime",GameDefine.m_PassTime);
		PlayerPrefs.SetInt("GameCoin",WarsongMain.Instance.totalCoin);
		PlayerPrefs.SetInt("KillCount",WarsongMain.Instance.m_KillCount);
		m_NextRoundPage.SetActive (true);
		m_NextRoundPage.transform.Find("RoundLabel").GetComponent<UILabel>().text = "恭喜你通关 " + GameDefine.m_PassTime + " 周目";
	}

	/// <summary>
	/// Click handler registered in OnStart.
	/// </summary>
	private void GotoNextRound(GameObject btnNextRound)
	{
		m_NextRoundPage.SetActive (false);
		GotoNextRoundLevel ();
	}

	//开始下回合
	private void GotoNextRoundLevel()
	{
		WarsongMain.Instance.startGame=false;
		// The loop count picks the boss: loop 3 gives bossIndex 13, and the cap of 8 keeps it at
		// 18 or below.
		WarsongNPCManager.Instance.bossIndex = 10+GameDefine.m_PassTime;

		//游戏不重启，开始下回合
		WarsongMain.Instance.ReSetGame();
		
		// Adds the coins carried over by ShowNextRoundPage to coinCount as it stands after
		// ReSetGame, and plays the coin sound.
		UpdateCoin(WarsongMain.Instance.totalCoin);
	}
}
