/*
 * Shows effects that are children of effectRoot, found by name and restarted by deactivating and
 * then activating them. Some effects are placed at a target's x. Coin effects are instantiated
 * into the background page and flown toward a fixed point. String arrays indexed by id, and a
 * switch over NPC ids, choose the names.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WarsongEffectManager : MonoBehaviour {
	public static  WarsongEffectManager Instance;
	public GameObject[] effectObjs;
	public GameObject effectRoot;
	public GameObject openBoxEffect;
	public string[] roleAttackEffect=new string[]{"ZY_HY_1","ZYGJ_WL_1","ZYGJ_WL_1","ZYGJ_WL_1","HF_XiePing_1","ZY_HuDun_1"};
	public string[] roleAttackMaxEffect=new string[]{"ZY_HY_2","ZYGJ_WL_2","ZYGJ_WL_2","ZYGJ_WL_2","HF_XiePing_2","ZY_HuDun_2"};
	public string[] roleSPkEffects=new string[]{"SP_ZhuJiao","SP_QiShi","ZYGJ_WL_1","ZYGJ_WL_1","HF_XiePing_1","ZY_HuDun_1"};//sp技能特效数组
	void Awake() {
		Instance= this;
	}
	void OnDestroy()
	{
		Instance  = null;
	}
	
	public void ShowOpenBoxEff(Vector3 pos){
		openBoxEffect.transform.position=pos;
		openBoxEffect.SetActive(false);
		// Going inactive and then active runs disable and enable again, so an effect that is
		// already showing can replay.
		openBoxEffect.SetActive(true);
	}

	public void ShowRoleSPEff(int roleId){
		effectRoot.transform.Find(roleSPkEffects[roleId]).gameObject.SetActive(false);
		effectRoot.transform.Find(roleSPkEffects[roleId]).gameObject.SetActive(true);
	}
	
	public void ShowRoleAttackEff(int propsId,bool isMax,GameObject target){
		string effName=string.Empty;
		// isMax picks the second-tier name and shakes the camera, except for prop ids 4 and 5.
		if(isMax){//如果满血则加载2毁特效 角色很多是一样的动作 这里锁引了一下一样的动作的效果
			effName=roleAttackMaxEffect[propsId];
			if(propsId!=4&&propsId!=5){
				WarsongMain.Instance.CameraShake.Play("CameraShake");
			}
		}else{
			effName=roleAttackEffect[propsId];
		}
		effectRoot.transform.Find(effName).gameObject.SetActive(false);
		effectRoot.transform.Find(effName).gameObject.SetActive(true);
		// Only x follows the target; the effect keeps its own y, and z is set to 0.
		effectRoot.transform.Find(effName).gameObject.transform.position=new Vector3(target.transform.position.x,effectRoot.transform.Find(effName).gameObject.transform.position.y,0);
	}
	
	public void ShowNpcAttackEff(int npcId,bool isMax,float xpos){
		string effName=string.Empty;
		switch(npcId){
		case 0:
			effName="NPC_GJ_ZhiZhu1";
			break;
		case 1:
			effName="NPC_GJ_BianFu1";
			break;
		case 2:
			effName="NPC_GJ_ShiTouRen1";
			break;
		case 3:
			effName="NPC_GJ_KuLou1";
			break;
		case 4:
			effName="NPC_GJ_YouLing1";
			break;
		case 5:
			effName="NPC_GJ_XueLang1";
			break;
		case 6:
			effName="NPC_GJ_ShouRen1";
			break;
		case 7:
			effName="NPC_GJ_ShiLaiMu1";
			break;
		case 8:
			effName="NPC_GJ_DuShe1";
			break;
		case 9:
			effName="NPC_GJ_XiYiRen1";
			break;
		default:
			effName="GWGJ_1";
			break;
		}
		if (isMax&&npcId!=0) {
			// Split('1')[0] drops everything from the first '1', so "NPC_GJ_BianFu1" becomes
			// "NPC_GJ_BianFu2" and the default "GWGJ_1" becomes "GWGJ_2"; npc 0 keeps its
			// first-tier name.
			effName=effName.Split('1')[0]+"2";
		}
		effectRoot.transform.Find(effName).gameObject.SetActive(false);
		effectRoot.transform.Find(effName).gameObject.SetActive(true);
	}
	public void ShowCardAttackEff(string effName,GameObject target){
		effectRoot.transform.Find(effName).gameObject.SetActive(false);
		effectRoot.transform.Find(effName).gameObject.SetActive(true);
		// Subtracts moveTotal*130, the background's scroll per step, from the target's local x.
		// Example: x 500 with moveTotal 3 gives 110.
		effectRoot.transform.Find(effName).gameObject.transform.localPosition=new Vector3(target.transform.localPosition.x-WarsongMain.Instance.moveTotal*130,effectRoot.transform.Find(effName).gameObject.transform.localPosition.y,0);
	}
	public void ShowEff(string name,bool isShow=true){
		if(isShow){
			effectRoot.transform.Find(name).gameObject.SetActive(false);
			effectRoot.transform.Find(name).gameObject.SetActive(true);
		}else{
			effectRoot.transform.Find(name).gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the second effect, restarts the first and enables its child number id;
	/// ShowResetAddHpEff turns children 0..2 off again.
	/// </summary>
	public void ShowAddHpEff(int id){//加血特效 0.1.2对应的是加血球颜色 这里写死的是特效 可以替换颜色
		effectRoot.transform.Find("MFK_XiXie2").gameObject.SetActive(false);
		effectRoot.transform.Find("MFK_XiXie").gameObject.SetActive(false);
		effectRoot.transform.Find("MFK_XiXie").gameObject.SetActive(true);
		effectRoot.transform.Find("MFK_XiXie").GetChild(id).gameObject.SetActive(true);
	}
	public void ShowResetAddHpEff(){
		effectRoot.transform.Find("MFK_XiXie").GetChild(0).gameObject.SetActive(false);
		effectRoot.transform.Find("MFK_XiXie").GetChild(1).gameObject.SetActive(false);
		effectRoot.transform.Find("MFK_XiXie").GetChild(2).gameObject.SetActive(false);
	}
	
	public void ShowNpcChangePos(float posX){
		GameObject effObj = GameObject.Instantiate(effectObjs[2]);
		effObj.transform.parent = effectRoot.transform;
		effObj.SetActive(true);
		// Each call makes a new copy of effectObjs[2] at posX and a fixed local y of 346.
		effObj.transform.localPosition = new Vector3(posX,346,0);
	}
	public void ShowCoinEff(float posX){
		GameObject effObj = GameObject.Instantiate(effectObjs[4]);
		// Parented to the scrolling background so it moves with it; the scale is reset to one
		// after reparenting.
		effObj.transform.parent = WarsongUI.Instance.fightBGPage.transform;
		effObj.transform.localScale = Vector3.one;
		effObj.transform.localPosition = new Vector3(posX,0,0);
		effObj.SetActive(true);
		StartCoroutine(IEMoveCoin(effObj));
	}
	IEnumerator IEMoveCoin(GameObject obj){
		yield return new WaitForSeconds(0.5f);
		// Subtracting the page's current x keeps the end point fixed whatever the scroll, assuming
		// the page has unit scale. Example: page at -260 gives local x -35, which is -295 outside
		// the page.
		obj.transform.DOLocalMove(new Vector3(-295- WarsongUI.Instance.fightBGPage.transform.localPosition.x,-734,0),0.7f);//移动到掌管器的位置
	}
}
