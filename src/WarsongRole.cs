/*
 * Runs the hero's side of a turn-based card battle: health, shield and skill gauge, the hero's
 * Spine animations, and what each prop card does when dropped on an enemy or on the hero. Health
 * and shield values are stored as text in NGUI labels, so each change parses the label, computes
 * and writes the result back along with the bar fill. PlayAttack spends one prop, asks WarsongUI
 * to refill its slot, applies the prop by the type parsed from its texture name, and starts the
 * effect and combo coroutines. Enemy turns come back through PlayBeAttacked, which resolves one
 * hit and then starts the next attacker queued in WarsongNPCManager.attactList. InitRole must run
 * before any of this, because it fills the labels that the rest of the class parses.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using System.Collections.Generic;
using DG.Tweening;

public class WarsongRole : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy; other scripts, and PlayAttack itself, reach
    /// the hero through it.
    /// </summary>
    public static WarsongRole Instance;

    //当前游戏中角色
    public GameObject[] roles;
    //当前骨骼动画
    public SkeletonAnimation roleSA;
    //当前骨骼动画播放器
    Animator roleAmt;
    /// <summary>
    /// Shield visual, shown while isProtect is true and hidden when the shield pool is used up.
    /// </summary>
    public GameObject protect;

    //初始化
    #region
    //角色类型
    public int roleType;
    //角色可以攻击
    public bool roleAttack = true;
    //角色等级
    public int roleLevel = 1;
    //角色血量
    public int[] hpValues = new int[] { 100, 200, 150 };
    //角色技能cd初始化
    public int[] skillCD = new int[] { 5, 7, 7 };
    //血条
    public UITexture hPBar;
    //技能条
    public UITexture skillBar;
    //解除防护盾的蓝条
    public UITexture pHpBar;
    //当前血量
    public UILabel currHp;
    //最大生命
    public UILabel maxHp;
    //解除防护盾的当前血量
    public UILabel pCurrHp;
    //解除防护盾的最大血量
    public UILabel pMaxHp;
    //被攻击数值
    public UILabel beAttackHp;
    //符咒抽取道具数量
    public int propsCount;
    //是否有盾防护
    public bool isProtect;

    //爆蓝卡使用累计次数(-5)
    public int pHpValue;
    //中毒卡使用累计次数（-5）
    public int poisoning5Count;
    //中毒卡使用累计次数（-8）
    public int poisoning8Count;
    #endregion

    //角色技能
    public enum RoleSkill{
        None = 0,
        BGMusic_1,
        BGMusic_2,
        BGMusic_3,
        BGMusic_4,
        BGMusic_5,
        BGMusic_6,
    }

    //当前攻击目标
    GameObject attackTarget;

    //初始化
    #region --
    void Awake()
    {
        // Set in Awake so scripts running their own Start can already find the hero.
        Instance = this;
        Application.targetFrameRate = 30;
    }

    void OnDestroy()
    {
        // Clears the singleton so it no longer points at this destroyed component.
        Instance = null;
    }

    //初始化
    void Start()
    {
        // The game starts with role 0, which fills health, skill gauge and counters from that
        // role's entries.
        InitRole(0);
    }
    #endregion

    //检查是否可用带入
    //验证成功后将卡牌带入战场
    #region --
    public bool CheckEnableDrop(GameObject props)
    {
        //如果摸到的是卡牌时关闭，另行处理
        if (props.name.Contains("MagicCard_"))
        {
            // Magic cards skip every check below: the card is raised to depth 11 (props use 10),
            // with the widget disabled and enabled again around the change, its info panel is
            // closed, and the drop is accepted.
            props.GetComponent<UITexture>().enabled = false;
            props.GetComponent<UITexture>().depth = 11;
            props.GetComponent<UITexture>().enabled = true;
            //关闭卡牌显示
            WarsongUI.Instance.ShowCardInfo(0, false, 0);
            return true;
        }
        else if (props.name == "Props")
        {
            //关闭抽取避免道具详情
            WarsongUI.Instance.ShowPropsInfo(0, false);
            // Props drop to depth 10 under the cards, with the same disable and enable around the
            // change, after their info panel is closed.
            props.GetComponent<UITexture>().enabled = false;
            props.GetComponent<UITexture>().depth = 10;
            props.GetComponent<UITexture>().enabled = true;
        }

        //中毒状态下不可拖动
        //添加中毒遮盖
        if (props.transform.Find("Skill").GetComponent<UITexture>().enabled)
        {
            // An enabled "Skill" overlay marks the prop as poisoned, so it cannot be dropped;
            // PlayAttack checks the same overlay before spending anything.
            return false;
        }
        //如果道具消灭了前5个怪物，可以随意使用道具，不需要点击剩余的怪物
        if (WarsongNPCManager.Instance.dieCount > 5)
        {
            // After more than five enemy deaths (for example dieCount 6), the drop is accepted at
            // once and no target hints are shown.
            return true;
        }
        // The prop type is the number after the first underscore of the texture name, e.g. a
        // texture named "X_3" gives 3. Types 0 and 1 hint at every enemy, 2 and 3 only at the
        // front one, 4 and 5 at the hero; any other number hints at nothing but the drop is still
        // accepted. A name with no underscore makes the index or the parse throw.
        switch (int.Parse(props.GetComponent<UITexture>().mainTexture.name.Split('_')[1]))
        {
            case 0://武器
            case 1://盾
                // Weapons and shields may strike an enemy at any position, so every child of
                // NpcGroup that has a WarsongNPC shows its prompt.
                Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
                for (int i = 0; i < npcGroup.childCount; i++)
                {
                    WarsongNPC wNpc = npcGroup.GetChild(i).GetComponent<WarsongNPC>();
                    if (wNpc != null)
                    {
                        wNpc.ShowPrompt();
                    }
                }
                break;
            case 2://符咒
            case 3://药品
                Transform npcGroup1 = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
                // Types 2 and 3 are hinted only on the first child of NpcGroup, and only while its
                // posId equals currNpcPos; this matches PlayAttack, which rejects these types on
                // any other enemy.
                WarsongNPC wNpc1 = npcGroup1.GetChild(0).GetComponent<WarsongNPC>();
                if (wNpc1 != null)
                {
                    if (wNpc1.posId == WarsongNPCManager.Instance.currNpcPos)
                    {
                        wNpc1.ShowPrompt();
                    }
                }
                break;
            case 4://祭坛杖
            case 5://防护盾
                // Altar staff and shield act on the hero, so the prompt is shown over the hero.
                ShowPrompt();
                break;
        }
        return true;
    }

    void ShowPrompt()
    {
        // Showing the prompt only when it is hidden keeps Invoke calls from piling up: it
        // disappears 2 seconds after it first appears, and repeated drops do not extend that time.
        if (!roles[0].transform.Find("PromptIcon").gameObject.activeInHierarchy)
        {
            roles[0].transform.Find("PromptIcon").gameObject.SetActive(true);
            Invoke("HidePrompt", 2f);
        }
    }

    void HidePrompt()
    {
        // Run by Invoke from ShowPrompt.
        roles[0].transform.Find("PromptIcon").gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Positive hp heals, negative hp damages; health is clamped to the current role type's maximum.
    /// </summary>
    public void AddHp(int hp)
    {
        //如果<0 角色受到攻击，显示受到攻击的数值
        if (hp < 0)
        {
            // The label is deactivated and activated again so the damage number appears again on
            // each hit, even while it is still showing.
            beAttackHp.text = hp.ToString();
            beAttackHp.gameObject.SetActive(false);
            beAttackHp.gameObject.SetActive(true);
        }
        //如果剩余血量小于0，NPC和角色都死亡
        if (int.Parse(currHp.text) + hp <= 0)
        {
            // A total at or below zero ends the game, e.g. 20 + (-25) = -5: the label is set to
            // "0", the bar is emptied, GameOver runs and the Die animation plays. Nothing else is
            // updated.
            currHp.text = "0";
            hPBar.fillAmount = 0;
            WarsongMain.Instance.GameOver();
            roleSA.state.SetAnimation(0, "Die", false);
            return;
        }

        if (int.Parse(currHp.text) + hp >= hpValues[roleType])
        {
            // Healing past the cap stops at it, e.g. role 2 (cap 150) at 140 + 20 shows 150 and a
            // full bar.
            currHp.text = hpValues[roleType].ToString();
            hPBar.fillAmount = 1;
        }
        else
        {
            // Otherwise the sum is written and the fill follows it, e.g. role 2 at 100 + (-30)
            // gives 70 and a fill of 70/150 ≈ 0.47.
            currHp.text = (int.Parse(currHp.text) + hp).ToString();
            hPBar.fillAmount = float.Parse(currHp.text) / hpValues[roleType];
        }
    }

    public void PlayAttack(GameObject button, GameObject npc)
    {
        //如果是NPC，并且道具类型是除了武器和盾牌的道具，NPC不是当前攻击点位置，则不发动攻击
        if (npc.GetComponent<WarsongNPC>() != null)
        {
            // Against an enemy that is not at currNpcPos, only types 0 (weapon) and 1 (shield) may
            // attack; any other type returns here before anything is spent. A target with no
            // WarsongNPC, such as the hero for types 4 and 5, skips this check.
            int type1 = int.Parse(button.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
            if (npc.GetComponent<WarsongNPC>().posId != WarsongNPCManager.Instance.currNpcPos)
            {
                if (type1 != 0 && type1 != 1)
                {
                    return;
                }
            }
        }
        //如果是中毒状态，不可攻击
        if (button.transform.Find("Skill").GetComponent<UITexture>().enabled)
        {
            // A poisoned prop cannot attack, and this also returns before the prop is spent.
            return;
        }
        //如果能够发动攻击，打开攻击遮盖
        WarsongUI.Instance.startGamePage.transform.parent.Find("Black_BG_4").gameObject.SetActive(true);
        //关闭攻击按钮，希望消灭NPC
        WarsongUI.Instance.roundBtn.SetActive(false);
        // The mask and the hidden round button block further input until EnableOpenMask lifts both
        // 2 seconds later.
        StartCoroutine(EnableOpenMask());

        // The prop count falls by one per attack; on reaching exactly 0 the hero can no longer
        // attack.
        Instance.propsCount--;
        if (Instance.propsCount == 0)
        {
            roleAttack = false;
        }
        //发动攻击之后，关闭道具
        button.SetActive(false);
        //道具刷新的时候，需要刷新当个道具，获取道具
        WarsongUI.Instance.waitUpdateBox = button.transform.parent.Find("BoxBtn").gameObject;
        // The spent prop and its box are handed to WarsongUI so UpdateProps refills that one slot.
        WarsongUI.Instance.waitUpdateProps = button;
        //道具会补充
        WarsongUI.Instance.UpdateProps();
        //角色攻击累加
        WarsongMain.Instance.currAttackCount++;
        //攻击音效
        int type = int.Parse(button.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
        // roleClips is indexed by prop type, so it needs an entry for each type that can be played
        // (0 to 5).
        WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.roleClips[type]);

        bool isMax = false;
        //如果是满级，需要特殊处理
        if (int.Parse(button.transform.Find("LevelLabel").GetComponent<UILabel>().text) == 5)
        {
            // A level label of "5" marks a maxed prop; isMax is passed on so the effect can
            // differ.
            isMax = true;
        }
        //播放攻击动画和粒子动画
        switch (type)
        {
            case 5://防护 
                // attackTarget is read by PlayRoleAttackEff after its delay, so it is set before
                // that coroutine starts.
                attackTarget = roles[0];
                PlayLevelUpSA();
                StartCoroutine(PlayRoleAttackEff(type, isMax));
                // The shield prop does no damage. Its attack value becomes a fresh shield pool,
                // e.g. attack 40 gives "40" and "/ 40" with a full bar; any pool left from an
                // earlier shield is replaced. IEPlayBeAttacked later reads the maximum back from
                // the text after the space.
                int attackValue = int.Parse(button.transform.Find("AttackLabel").GetComponent<UILabel>().text);
                isProtect = true;
                protect.SetActive(true);
                pCurrHp.text = attackValue.ToString();
                pMaxHp.text = "/ " + attackValue.ToString();
                pHpBar.fillAmount = 1;
                break;
            case 4://祭坛
                // The altar also aims its effect at the hero and plays the upgrade animation
                // before healing.
                attackTarget = roles[0];
                PlayLevelUpSA();
                StartCoroutine(PlayRoleAttackEff(type, isMax));
                int attValue = int.Parse(button.transform.Find("AttackLabel").GetComponent<UILabel>().text);
                // Altar heals by the attack value, capped at hpValues[roleType], e.g. 180 + 50 with
                // cap 200 gives 200.
                if (int.Parse(currHp.text) + attValue >= hpValues[roleType])
                {
                    currHp.text = hpValues[roleType].ToString();
                    hPBar.fillAmount = 1;
                }
                else
                {
                    currHp.text = (int.Parse(currHp.text) + attValue).ToString();
                    hPBar.fillAmount = float.Parse(currHp.text) / hpValues[roleType];
                }
                break;
            // Types 0 to 3 play an attack animation and return to Idle after 1 second; types 2 and
            // 3 share "Attack_Jian". Any other type also lands here, with no animation.
            default:
                if (type == 0)
                {
                    roleSA.state.SetAnimation(0, "Attack_Huo", false);
                }
                if (type == 1)
                {
                    roleSA.state.SetAnimation(0, "Attack_Fu", false);
                }
                if (type == 2)
                {
                    roleSA.state.SetAnimation(0, "Attack_Jian", false);
                }
                if (type == 3)
                {
                    roleSA.state.SetAnimation(0, "Attack_Jian", false);
                }
                StartCoroutine(SetIdleSA(1));
                int attackValue1 = int.Parse(button.transform.Find("AttackLabel").GetComponent<UILabel>().text);
                //如果是符咒，攻击所有NPC
                if (type == 1)
                {
                    // Type 1 strikes every NPC under NpcGroup with the prop's attack value.
                    WarsongEffectManager.Instance.ShowResetAddHpEff();
                    Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
                    for (int i = 0; i < npcGroup.childCount; i++)
                    {
                        if (npcGroup.GetChild(i).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(i).GetComponent<WarsongNPC>().PlayBeAttack(attackValue1);
                            //卡牌：增加一个反伤护盾，根据反伤创建恢复技能
                            if (WarsongUI.Instance.roleCardStates[1].activeInHierarchy)
                            {
                                // While the card in roleCardStates[1] is active, each struck enemy
                                // also heals the hero by the attack value, e.g. three enemies hit
                                // for 20 heal 60, clamped by AddHp. The card is switched off only
                                // after the loop, so it applies to every hit. posId minus
                                // currNpcPos places the heal effect.
                                WarsongEffectManager.Instance.ShowAddHpEff(npcGroup.GetChild(i).GetComponent<WarsongNPC>().posId - WarsongNPCManager.Instance.currNpcPos);
                                AddHp(attackValue1);
                            }
                        }
                    }
                    if (WarsongUI.Instance.roleCardStates[1].activeInHierarchy)
                    {
                        WarsongUI.Instance.roleCardStates[1].SetActive(false);
                    }
                    // The enemy the prop was dropped on becomes the effect target, even though all
                    // enemies were hit.
                    attackTarget = npc;
                    //播放角色攻击特效
                    StartCoroutine(PlayRoleAttackEff(type, isMax));
                    //攻击全部怪物，需要特殊处理，消灭怪物的时候，需要处理
                    StartCoroutine(CheckDieNpc());
                }
                else
                {
                    //如果是除了符咒和祭坛以及盾之外的道具，需要判断是否能直接攻击
                    #region ---
                    if (type == 0)
                    {
                        // Weapons strike the enemy they were dropped on at any position. The card
                        // heal applies to this single hit, and the card is switched off at once.
                        npc.GetComponent<WarsongNPC>().PlayBeAttack(attackValue1);
                        attackTarget = npc;
                        //卡牌：增加一个反伤护盾，根据反伤创建恢复技能
                        if (WarsongUI.Instance.roleCardStates[1].activeInHierarchy)
                        {
                            WarsongEffectManager.Instance.ShowResetAddHpEff();
                            WarsongEffectManager.Instance.ShowAddHpEff(npc.GetComponent<WarsongNPC>().posId - WarsongNPCManager.Instance.currNpcPos);
                            WarsongUI.Instance.roleCardStates[1].SetActive(false);
                            AddHp(attackValue1);
                        }
                        //播放角色攻击特效
                        StartCoroutine(PlayRoleAttackEff(type, isMax));
                        //攻击全部怪物，需要特殊处理，消灭怪物的时候，需要处理
                        StartCoroutine(CheckDieNpc());
                    }
                    else
                    {
                        // Types 2 and 3 reach this point only with the enemy at currNpcPos,
                        // because the opening check returned for any other; that is why the heal
                        // effect offset is 0.
                        if (npc.GetComponent<WarsongNPC>().posId == WarsongNPCManager.Instance.currNpcPos)
                        {
                            npc.GetComponent<WarsongNPC>().PlayBeAttack(attackValue1);
                            attackTarget = npc;
                            //卡牌：增加一个反伤护盾，根据反伤创建恢复技能
                            if (WarsongUI.Instance.roleCardStates[1].activeInHierarchy)
                            {
                                WarsongEffectManager.Instance.ShowResetAddHpEff();
                                WarsongEffectManager.Instance.ShowAddHpEff(0);
                                WarsongUI.Instance.roleCardStates[1].SetActive(false);
                                AddHp(attackValue1);
                            }
                            //播放角色攻击特效
                            StartCoroutine(PlayRoleAttackEff(type, isMax));
                            //攻击全部怪物，需要特殊处理，消灭怪物的时候，需要处理
                            StartCoroutine(CheckDieNpc());
                        }
                    }
                    #endregion
                }
                break;
        }
    }

    //检查是否能消灭怪物，消灭怪物后，更新连击数
    IEnumerator CheckDieNpc()
    {
        // One second after the attack, any kills recorded in currDieCount are added to the combo,
        // e.g. combo 4 plus 2 kills gives 6.
        yield return new WaitForSeconds(1f);
        if (WarsongNPCManager.Instance.currDieCount != 0)
        {
            WarsongMain.Instance.comboCount += WarsongNPCManager.Instance.currDieCount;
            WarsongUI.Instance.comboLabel.text = WarsongMain.Instance.comboCount.ToString();
            WarsongUI.Instance.comboLabel.gameObject.SetActive(false);
            WarsongUI.Instance.comboLabel.gameObject.SetActive(true);
            //连击数大于1，需要显示连击的卡牌
            if (WarsongNPCManager.Instance.currDieCount == 2)
            {
                // Two kills show the first combo texture and three kills the second; other counts
                // show no banner.
                WarsongUI.Instance.npcDieCountLabel.gameObject.GetComponentInChildren<UITexture>().mainTexture = WarsongResManager.Instance.comboTexs[0];
                WarsongUI.Instance.npcDieCountLabel.gameObject.SetActive(false);
                WarsongUI.Instance.npcDieCountLabel.gameObject.SetActive(true);
            }
            if (WarsongNPCManager.Instance.currDieCount == 3)
            {
                WarsongUI.Instance.npcDieCountLabel.gameObject.GetComponentInChildren<UITexture>().mainTexture = WarsongResManager.Instance.comboTexs[1];
                WarsongUI.Instance.npcDieCountLabel.gameObject.SetActive(false);
                WarsongUI.Instance.npcDieCountLabel.gameObject.SetActive(true);
            }
            //攻击全部怪物时，注意处理死亡数量
            WarsongUI.Instance.npcDieTotalLabel.text = WarsongMain.Instance.m_KillCount.ToString();
            WarsongUI.Instance.npcDieTotalLabel2.text = WarsongMain.Instance.m_KillCount.ToString();
            // Reset so the next attack counts its own kills.
            WarsongNPCManager.Instance.currDieCount = 0;
        }
    }

    #region --
    //角色被攻击
    //添加协程处理后面的NPC攻击
    public void PlayBeAttacked(int attackValue, bool noMiss)
    {
        // Hits that arrive after game over are ignored; all other work happens in the delayed
        // coroutine.
        if (WarsongMain.Instance.gameOver)
        {
            return;
        }
        // The coroutine is public, but this wrapper applies the game-over check first.
        StartCoroutine(IEPlayBeAttacked(attackValue, noMiss));
    }

    public IEnumerator IEPlayBeAttacked(int attackValue, bool noMiss)
    {
        // Each hit resolves 0.667 seconds after it is requested.
        yield return new WaitForSeconds(0.667f);
        // An empty queue means this is the last hit of the enemy turn, so the hero's turn
        // (EnableRoleAttack, 1.5 s) is scheduled now while the hit still resolves.
        if (WarsongNPCManager.Instance.attactList.Count == 0)
        {
            StartCoroutine(EnableRoleAttack());
        }
        
        //扣除蓝量
        if (skillBar.fillAmount != 0)
        {
            // Each hit received drains the gauge by 1/skillCD of the role; e.g. CD 5 takes five
            // hits from full to empty. The skill is usable at zero; the fill is kept on whole
            // steps so that float error leaves no remainder after the last hit.
            skillBar.fillAmount = Mathf.RoundToInt(skillBar.fillAmount * skillCD[roleType] - 1) / (float)skillCD[roleType];
        }
        // Unless noMiss is set, the integer Range(0, 15) returns 0 to 14, so one hit in 15 misses.
        // A miss deals no damage; if attackers are still queued, the next one starts 0.5 s later
        // and this coroutine ends.
        if (!noMiss && UnityEngine.Random.Range(0, 15) == 0)
        {
            roleSA.state.SetAnimation(0, "Miss", false);
            WarsongEffectManager.Instance.ShowEff("MISS", true);
            StartCoroutine(SetIdleSA(1));
            //如果角色闪避了,判断是否还有NPC攻击
            if (WarsongNPCManager.Instance.attactList.Count != 0)
            {
                yield return new WaitForSeconds(0.5f);
                // attactList holds child indexes of NpcGroup; the front one attacks and is then
                // removed.
                WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup").GetChild(WarsongNPCManager.Instance.attactList[0]).GetComponent<WarsongNPC>().PlayAttack();
                WarsongNPCManager.Instance.attactList.RemoveAt(0);
            }
            yield break;
        }
        //如果有盾进行防护
        if (isProtect)
        {
            // With a shield, a hit smaller than the pool only shrinks it, e.g. pool 40 hit by 15
            // leaves 25 and a fill of 25/40. The maximum is read from the number after the space
            // in pMaxHp.
            int pHp = int.Parse(pCurrHp.text);
            if (pHp > attackValue)
            {
                beAttackHp.text = "-" + attackValue.ToString();
                beAttackHp.gameObject.SetActive(false);
                beAttackHp.gameObject.SetActive(true);
                pCurrHp.text = (pHp - attackValue).ToString();
                pHpBar.fillAmount = (pHp - attackValue) / float.Parse(pMaxHp.text.Split(' ')[1]);
                roleSA.state.SetAnimation(0, "Injured", false);
                StartCoroutine(SetIdleSA(0.667f));
            }
            // A hit exactly equal to the pool breaks the shield and leaves health untouched.
            if (pHp == attackValue)
            {
                isProtect = false;
                protect.SetActive(false);
                beAttackHp.text = "-" + attackValue.ToString();
                beAttackHp.gameObject.SetActive(false);
                beAttackHp.gameObject.SetActive(true);
                roleSA.state.SetAnimation(0, "Injured", false);
                StartCoroutine(SetIdleSA(0.667f));
            }
            // A larger hit breaks the shield and the overflow reaches health, e.g. pool 10 hit by
            // 25 takes 15 health, while the number shown is the full 25.
            if (pHp < attackValue)
            {
                isProtect = false;
                protect.SetActive(false);
                beAttackHp.text = "-" + attackValue.ToString();
                beAttackHp.gameObject.SetActive(false);
                beAttackHp.gameObject.SetActive(true);
                int tempCurrHp = int.Parse(currHp.text);
                // Death comes when health is at or below the overflow, e.g. 15 health against an
                // overflow of 15.
                if (tempCurrHp <= attackValue - pHp)
                {
                    currHp.text = "0";
                    hPBar.fillAmount = 0;
                    //角色失败
                    WarsongMain.Instance.GameOver();
                    roleSA.state.SetAnimation(0, "Die", false);
                    // Enemies still queued strike no more, and the hero's turn comes back as it
                    // does after the last attacker (which has already started it).
                    if (WarsongNPCManager.Instance.attactList.Count != 0)
                    {
                        WarsongNPCManager.Instance.attactList.Clear();
                        StartCoroutine(EnableRoleAttack());
                    }
                    // yield return null only waits one frame; the coroutine then goes on to the
                    // chaining step, which finds the queue already cleared.
                    yield return null;
                }
                else
                {
                    currHp.text = (tempCurrHp - (attackValue - pHp)).ToString();
                    // The fill divides by the number after the space in the maxHp text, e.g. "/
                    // 200" gives 200.
                    hPBar.fillAmount = float.Parse(currHp.text) / float.Parse(maxHp.text.Split(' ')[1]);
                    roleSA.state.SetAnimation(0, "Injured", false);
                    StartCoroutine(SetIdleSA(0.667f));
                }
            }
        }
        else
        {
            beAttackHp.text = "-" + attackValue.ToString();
            beAttackHp.gameObject.SetActive(false);
            beAttackHp.gameObject.SetActive(true);
            int tempCurrHp = int.Parse(currHp.text);
            // Without a shield, a hit at or above current health is fatal, e.g. 30 health hit by
            // 30: the queue is cleared and the hero's turn is scheduled.
            if (tempCurrHp <= attackValue)
            {
                currHp.text = "0";
                hPBar.fillAmount = 0;
                //所有怪物都停止攻击
                //角色失败
                WarsongMain.Instance.GameOver();
                roleSA.state.SetAnimation(0, "Die", false);
                WarsongNPCManager.Instance.attactList.Clear();
                StartCoroutine(EnableRoleAttack());
                // As with the shield case, the coroutine continues after this frame and finds no
                // one left to chain.
                yield return null;
            }
            else
            {
                StartCoroutine(SetIdleSA(0.667f));
                currHp.text = (tempCurrHp - attackValue).ToString();
                hPBar.fillAmount = float.Parse(currHp.text) / float.Parse(maxHp.text.Split(' ')[1]);
                roleSA.state.SetAnimation(0, "Injured", false);
            }
        }
        
        //攻击结束,如果还有NPC，则下一个NPC进行攻击
        if (WarsongNPCManager.Instance.attactList.Count != 0)
        {
            // The queue is checked again after the 0.5 s wait, since other code can change this
            // shared list in the meantime.
            yield return new WaitForSeconds(0.5f);
            //检查NPC是否都死亡，如果全部死亡，则不进行攻击
            if (WarsongNPCManager.Instance.attactList.Count != 0)
            {
                Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
                int posId = WarsongNPCManager.Instance.attactList[0];
                npcGroup.GetChild(posId).GetComponent<WarsongNPC>().PlayAttack();
                WarsongNPCManager.Instance.attactList.RemoveAt(0);
            }
        }
    }
    #endregion

    #region --
    //角色攻击NPC结束
    //延迟2秒可以继续攻击
    public IEnumerator EnableOpenMask()
    {
        // Two seconds after the hero attacks, the input mask is lifted and the round button comes
        // back.
        yield return new WaitForSeconds(2f);
        WarsongUI.Instance.startGamePage.transform.parent.Find("Black_BG_4").gameObject.SetActive(false);
        WarsongUI.Instance.roundBtn.SetActive(true);
    }
    //NPC攻击角色结束
    //延迟1.5秒后，可以继续攻击
    public IEnumerator EnableRoleAttack()
    {
        // 1.5 s after the enemy turn, props level up, input reopens and the per-turn box and
        // attack counters go back to 0, along with the box-count display.
        yield return new WaitForSeconds(1.5f);
        WarsongUI.Instance.PropsLevelUp();
        WarsongUI.Instance.startGamePage.transform.parent.Find("Black_BG_4").gameObject.SetActive(false);
        WarsongUI.Instance.roundBtn.SetActive(true);
        WarsongMain.Instance.currOpenBoxCount = 0;
        WarsongMain.Instance.currAttackCount = 0;
        WarsongUI.Instance.UpdateOpenBoxCount(0);
    }
    //延迟恢复SA状态为IDLE状态
    public IEnumerator SetIdleSA(float delay)
    {
        // Whatever animation is playing when the delay ends is replaced by a looping Idle; each
        // pending call fires on its own.
        yield return new WaitForSeconds(delay);
        roleSA.state.SetAnimation(0, "Idle", true);
    }
    //播放角色攻击特效
    public IEnumerator PlayRoleAttackEff(int id, bool isMax)
    {
        // The effect is shown 0.667 s later and aims at whatever attackTarget holds at that
        // moment.
        yield return new WaitForSeconds(0.667f);
        WarsongEffectManager.Instance.ShowRoleAttackEff(id, isMax, attackTarget);
    }

    public void PlayLevelUpSA()
    {
        // Upgrade loops for 2 seconds, then Idle takes over.
        roleSA.state.SetAnimation(0, "Upgrade", true);
        StartCoroutine(SetIdleSA(2f));
    }
    public void PlayRun(int count)
    {
        roleSA.state.SetAnimation(0, "Run", true);
        // Running lasts 0.2 s per step, e.g. count 5 runs for 1 second.
        StartCoroutine(SetIdleSA(count * 0.2f));
    }
    #endregion

    //初始化角色类型
    //设置角色SA模型状态，设置技能按钮状态
    #region --
    public void InitRole(int index)
    {
        // Activates roles[index] without deactivating any other role. It then fills health from
        // hpValues, e.g. index 0 gives "100" and "/ 100", sets the skill gauge to full (which
        // means not ready, since OnRoleSkill needs it empty), and clears the props, poison
        // counters, shield and two enemy effect objects.
        roles[index].SetActive(true);
        roleType = index;
        roleSA = roles[index].GetComponent<SkeletonAnimation>();
        WarsongUI.Instance.skillPage.transform.GetChild(0).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.spTexs[index];

        roleSA.state.SetAnimation(0, "Idle", true);
        currHp.text = hpValues[index].ToString();
        maxHp.text = "/ " + hpValues[index].ToString();
        hPBar.fillAmount = 1;
        skillBar.fillAmount = 1;
        beAttackHp.text = string.Empty;
        propsCount = 0;
        poisoning5Count = 0;
        poisoning8Count = 0;
        isProtect = false;
        protect.SetActive(false);
        WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(false);
        WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(false);
    }

    //设置角色类型
    public void SetRole(int index)
    {
        // Switches the role and refills health, but leaves the skill gauge, shield and counters
        // untouched. The skeleton is found by the path RoleGameObject/LeadRole_<index>, not
        // through roles, and that object is not activated here.
        roleType = index;
        currHp.text = hpValues[index].ToString();
        maxHp.text = "/ " + hpValues[index].ToString();
        hPBar.fillAmount = 1;
        roleSA = GameObject.Find("RoleGameObject/LeadRole_" + index).GetComponent<SkeletonAnimation>();
        WarsongUI.Instance.skillPage.transform.GetChild(0).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.spTexs[index];
    }

    public void SetRoleSkin(string name)
    {
        // Applies a skin to the current role's skeleton; the name has to be a skin defined on that
        // skeleton.
        roleSA.skeleton.SetSkin(name);
    }
    #endregion

    //可用技能
    #region ---
    public void OnRoleSkill()
    {
        //只有在技能条满的时刻才可以使用技能
        if (skillBar.fillAmount != 0)
        {
            // An empty gauge means the skill is ready; using it refills the gauge to 1, and
            // skillCD hits must drain it again. Role 0 has no case, so for it the gauge only
            // refills.
            return;
        }
        skillBar.fillAmount = 1;
        switch (roleType)
        {
            case 1:
                // Role 1 heals 30 up to the cap, e.g. 180 + 30 with a cap of 200 gives 200.
                if (int.Parse(currHp.text) + 30 >= hpValues[roleType])
                {
                    currHp.text = hpValues[roleType].ToString();
                    hPBar.fillAmount = 1;
                }
                else
                {
                    currHp.text = (int.Parse(currHp.text) + 30).ToString();
                    hPBar.fillAmount = float.Parse(currHp.text) / float.Parse(maxHp.text.Split(' ')[1]);
                }
                break;
            case 2:
                // Role 2 scans the first 20 box slots, so boxGroup needs at least 20 children. A
                // slot whose first child is inactive, whose prop has type 2, 3 or 5 and whose
                // prop's fourth child texture is off gets that texture switched on, and its attack
                // label is multiplied by 1.33 and truncated, e.g. 30 becomes 39. The enabled
                // texture makes later uses skip that prop.
                for (int i = 0; i < 20; i++)
                {
                    if (!WarsongUI.Instance.boxGroup.GetChild(i).GetChild(0).gameObject.activeSelf)
                    {
                        if(!WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(3).GetComponent<UITexture>().enabled)
                        {
                            int type = int.Parse(WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
                            if (type == 2 || type == 3 || type == 5)
                            {
                                WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(3).GetComponent<UITexture>().enabled = true;
                                WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text = ((int)(int.Parse(WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text) * 1.33f)).ToString();
                            }
                        }
                    }
                }
                break;
        }
    }
    #endregion
}
