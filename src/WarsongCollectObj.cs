/*
 * Handles a coin (id 0) or heal box (any other id) on the track. It is collected when the first
 * role touches it, or through OnClickX when its posId is the NPC slot currently faced. The
 * OnClickX path also advances the role across the run of cleared slots that follows.
 */
using UnityEngine;
using DG.Tweening;

public class WarsongCollectObj : MonoBehaviour {
	public int id;
	public int posId;
	void Start () {

	}
	void OnClickX()
	{
		if(posId==WarsongNPCManager.Instance.currNpcPos){//如果是当前npc的位置
			if(!WarsongNPCManager.Instance.diePosIdList.Contains(posId)){//如果没有该npc id则添加
				WarsongNPCManager.Instance.diePosIdList.Add(posId);
			}
			//有飞动障碍物消失 则跳跃跑动
			int moveIndex=0;
			if(WarsongNPCManager.Instance.diePosIdList.Count!=0){

				// The list is sorted and consumed from the front while its head equals currNpcPos.
				// Example: currNpcPos 3 with list {3,4,6} removes 3 and 4, leaves {6}, and ends
				// with currNpcPos 5 and moveIndex 2.
				WarsongNPCManager.Instance.diePosIdList.Sort();
				int len=WarsongNPCManager.Instance.diePosIdList.Count;
				while(len>0){
					if(WarsongNPCManager.Instance.diePosIdList[0]==WarsongNPCManager.Instance.currNpcPos){
						WarsongNPCManager.Instance.currNpcPos++;
						WarsongNPCManager.Instance.updateNpcCount ++;
						WarsongNPCManager.Instance.diePosIdList.RemoveAt(0);
						moveIndex++;
						len--;
					}else{
						len=0;
					}
				}
			}

			//role开始跑动
			WarsongRole.Instance.PlayRun(moveIndex);
			//移动网格
			WarsongUI.Instance.fightBGPage.transform.DOLocalMoveX(WarsongUI.Instance.fightBGPage.transform.localPosition.x-moveIndex*130,moveIndex*0.2f);
			// The background above shifts 130 units left per step over 0.2 s each, so moveIndex 2
			// moves it 260 units in 0.4 s.
			WarsongMain.Instance.collectCount++;
			WarsongMain.Instance.moveTotal+=moveIndex;
			WarsongMain.Instance.totalStep+=moveIndex;
			// New NPCs are requested only while fewer than 14 steps have been taken in total.
			if(WarsongMain.Instance.moveTotal<14){
				WarsongNPCManager.Instance.UpdateCreatNpc();
			}
			//对应效果
			if(id==0){//如果是金币
				WarsongEffectManager.Instance.ShowCoinEff(gameObject.transform.localPosition.x);
				// Integer Random.Range excludes the maximum, so 10 to 19 coins are added.
				WarsongUI.Instance.UpdateCoin(Random.Range(10,20));
			}else{//如果是加血宝箱  播放特效
				WarsongEffectManager.Instance.ShowRoleAttackEff(4,true,WarsongRole.Instance.roles[0]);
				// Heal resets the HP text to the full value for the role type and fills the bar.
				WarsongRole.Instance.currHp.text=WarsongRole.Instance.hpValues[WarsongRole.Instance.roleType].ToString();
				WarsongRole.Instance.hPBar.fillAmount=1;
			}
			Destroy(gameObject,0.1f);
		}
	}
	void Update(){
		if(WarsongRole.Instance==null)return;
		Vector3 p=WarsongRole.Instance.roles[0].transform.position;
		float d=Vector3.Distance(transform.position,p);
		// Collected once within 0.1 world units of the first role; this path leaves the NPC slot
		// lists alone and destroys the object at once.
		if(d<0.1f){

			if(id==0){//如果是金币
				WarsongEffectManager.Instance.ShowCoinEff(gameObject.transform.localPosition.x);
				WarsongUI.Instance.UpdateCoin(Random.Range(10,20));
			}else{//如果是加血宝箱  播放特效
				WarsongEffectManager.Instance.ShowRoleAttackEff(4,true,WarsongRole.Instance.roles[0]);
				WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.roleClips[4],0);
				WarsongRole.Instance.currHp.text=WarsongRole.Instance.hpValues[WarsongRole.Instance.roleType].ToString();
				WarsongRole.Instance.hPBar.fillAmount=1;
			}
			Destroy(gameObject);
		}
	}
}
