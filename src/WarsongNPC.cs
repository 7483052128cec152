/*
 * Drives one monster in a turn-based fight. It spawns with rolled hit points and attack, counts
 * down to its attack while previewing an intent icon, resolves its attack or skill against
 * WarsongRole, takes damage, and dies with coin rewards and kill counters. Hit points live only in
 * UILabel text: currHpLabel holds the current value and maxHpLabel holds a space followed by the
 * maximum, and every update parses and rewrites them. DieReset or NPCInit must run before any HP
 * math, since they write the maximum label that later fill calculations split. Icons under State
 * (Attack, Risk, Protect, skill) are armed by the warning coroutine and read back by the attack
 * and damage coroutines, so their active flags and textures carry state between turns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class WarsongNPC : MonoBehaviour
{
	private void Awake()
	{
		// Instance points at the most recently awoken monster, and OnDestroy of any monster sets
		// it back to null.
		WarsongNPC.Instance = this;
	}

	private void OnDestroy()
	{
		WarsongNPC.Instance = null;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Prepares a monster from inspector values: both HP labels take npcHp, the countdown label
	/// shows attackCount, and the Skill4 and Skill5 icons and the heal counter are reset.
	/// </summary>
	public void NPCInit(bool isBoss)
	{
		this.isBoss = isBoss;
		this.npcSA = base.gameObject.GetComponent<SkeletonAnimation>();
		this.currHpLabel.text = this.npcHp.ToString();
		this.beAttackCount = 0;
		this.npcHpGroup.transform.Find("Skill4").GetComponent<UITexture>().enabled = false;
		this.npcHpGroup.transform.Find("Skill5").GetComponent<UITexture>().enabled = false;
		this.doubleAttack = false;
		this.attackCountLabel.text = this.attackCount.ToString();
		this.npcHpBar.fillAmount = 1f;
		this.beAttackHpLabel.text = string.Empty;
		this.npcSA.state.SetAnimation(0, "Idle", true);
		this.npcHpGroup.SetActive(true);
		// The leading space is required, because AddHp, PlayAttackX and IEPlayBeAttack read the
		// maximum as the second element of Split(' ').
		this.maxHpLabel.text = " " + this.currHpLabel.text;
	}

	public void ShowPrompt()
	{
		// Monsters with ids above 9 never show the prompt.
		if (this.id > 9)
		{
			return;
		}
		// The active check keeps a repeat call within the two seconds from queuing another
		// HidePrompt, which Invoke calls by name after 2 seconds.
		if (!base.transform.Find("PromptIcon").gameObject.activeInHierarchy)
		{
			base.transform.Find("PromptIcon").gameObject.SetActive(true);
			base.Invoke("HidePrompt", 2f);
		}
	}

	private void HidePrompt()
	{
		base.transform.Find("PromptIcon").gameObject.SetActive(false);
	}

	/// <summary>
	/// Applies a heal (isAdd true) or damage of hp, updating the floating number, the HP label and
	/// the bar. Damage that would leave zero or less runs the death sequence instead of writing the
	/// label.
	/// </summary>
	public void AddHp(bool isAdd, int hp)
	{
		if (isAdd)
		{
			this.beAttackHpLabel.text = "+" + hp.ToString();
			// Deactivating and reactivating makes Unity call OnEnable on the label again, so
			// anything driven by enabling restarts for the new value.
			this.beAttackHpLabel.gameObject.SetActive(false);
			this.beAttackHpLabel.transform.Find("BG").GetComponent<UITexture>().color = new Color32(0, byte.MaxValue, 0, byte.MaxValue);
			this.beAttackHpLabel.gameObject.SetActive(true);
			this.currHpLabel.text = (int.Parse(this.currHpLabel.text) + hp).ToString();
			// Fill is current over maximum: 45 healed by 15 gives 60, and a maximum label of " 90"
			// splits into "" and "90", so the fill becomes 60 / 90, about 0.67. Heals are not
			// capped at the maximum.
			this.npcHpBar.fillAmount = int.Parse(this.currHpLabel.text) / float.Parse(this.maxHpLabel.text.Split(' ')[1]);
			return;
		}
		this.beAttackHpLabel.text = hp.ToString();
		this.beAttackHpLabel.gameObject.SetActive(false);
		this.beAttackHpLabel.transform.Find("BG").GetComponent<UITexture>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		this.beAttackHpLabel.gameObject.SetActive(true);
		// Only a strictly positive remainder survives, so a monster at 20 HP taking 20 dies here.
		if (int.Parse(this.currHpLabel.text) - hp > 0)
		{
			this.currHpLabel.text = (int.Parse(this.currHpLabel.text) - hp).ToString();
			this.npcHpBar.fillAmount = int.Parse(this.currHpLabel.text) / float.Parse(this.maxHpLabel.text.Split(' ')[1]);
			return;
		}
		this.HideRoleReduceHpEff();
		// Random.Range with ints excludes the upper bound, so the reward is 10 to 14 coins.
		int roundCoin = UnityEngine.Random.Range(10, 15);
		WarsongUI.Instance.UpdateCoin(roundCoin);
		WarsongEffectManager.Instance.ShowCoinEff(this.gameObject.transform.localPosition.x);
		this.npcSA.state.SetAnimation(0, "Die", false);
		WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.npcClips[20], 0f);
		// Turning the collider off also makes any pending SetIdleSA leave the Die animation
		// playing.
		this.npcSA.gameObject.GetComponent<Collider>().enabled = false;
		this.npcSA.gameObject.transform.Find("NpcHp").gameObject.SetActive(false);
		// The reparenting out of NpcGroup happens before the index shift below that accounts for
		// it.
		this.npcSA.transform.parent = WarsongUI.Instance.fightBGPage.transform;
		// It left NpcGroup, so the queued child indices after its own move down by one.
		for (int i = 0; i < WarsongNPCManager.Instance.attactList.Count; i++)
		{
			if (WarsongNPCManager.Instance.attactList[i] > this.tempPosId)
			{
				WarsongNPCManager.Instance.attactList[i]--;
			}
		}
		base.gameObject.transform.Find("BG_1").gameObject.SetActive(false);
		// Each death adds one to dieCount, currDieCount and the kill count, while diePosIdList
		// gets this posId only once.
		WarsongNPCManager.Instance.dieCount++;
		WarsongNPCManager.Instance.currDieCount++;
		WarsongMain.Instance.m_KillCount++;
		if (!WarsongNPCManager.Instance.diePosIdList.Contains(this.posId))
		{
			WarsongNPCManager.Instance.diePosIdList.Add(this.posId);
		}
		// The next-round check runs after 1 second, before the object is destroyed at 2 seconds,
		// so the coroutine completes on a live object.
		base.StartCoroutine(this.IENextLevel(1f));
		UnityEngine.Object.DestroyObject(base.gameObject, 2f);
	}

	/// <summary>
	/// Switches off the effects that IEPlayAttack turns on for ids 5 and 8 so they do not stay
	/// visible after this monster dies.
	/// </summary>
	private void HideRoleReduceHpEff()
	{
		if (this.id == 5)
		{
			WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(false);
		}
		if (this.id == 8)
		{
			WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(false);
		}
	}

	public IEnumerator IENextLevel(float time)
	{
		yield return new WaitForSeconds(time);
		// Only ids above 9 open the next-round page; other deaths leave the round running.
		if (this.id > 9)
		{
			WarsongUI.Instance.ShowNextRoundPage();
		}
		yield break;
	}

	/// <summary>
	/// While the first role card state is showing, the monster takes the same damage it just dealt:
	/// the card state and the FanShan effect are turned off, a card effect plays on this monster,
	/// and AddHp(false, hp) may kill it.
	/// </summary>
	private void SelfReduceHp(int hp)
	{
		if (WarsongUI.Instance.roleCardStates[0].activeInHierarchy)
		{
			WarsongUI.Instance.roleCardStates[0].SetActive(false);
			WarsongEffectManager.Instance.ShowCardAttackEff("ZYGJ_WL_1", base.gameObject);
			WarsongEffectManager.Instance.effectRoot.transform.Find("MFK_FanShan").gameObject.SetActive(false);
			this.AddHp(false, hp);
		}
	}

	/// <summary>
	/// Attacks without skill logic. While beAttackCount is positive, each call first heals 10 and
	/// decrements it, and the Skill4 icon is hidden once it reaches zero.
	/// </summary>
	public void PlayAttackX()
	{
		if (this.beAttackCount > 0)
		{
			this.beAttackCount--;
			this.beAttackHpLabel.text = "+10";
			this.beAttackHpLabel.gameObject.SetActive(false);
			this.beAttackHpLabel.gameObject.SetActive(true);
			this.currHpLabel.text = (int.Parse(this.currHpLabel.text) + 10).ToString();
			// Same fill formula as AddHp: 50 + 10 = 60 over " 120" gives 0.5.
			this.npcHpBar.fillAmount = int.Parse(this.currHpLabel.text) / float.Parse(this.maxHpLabel.text.Split(' ')[1]);
			if (this.beAttackCount == 0)
			{
				this.npcHpGroup.transform.Find("Skill4").GetComponent<UITexture>().enabled = false;
			}
		}
		this.npcSA.state.SetAnimation(0, "Attack", false);
		base.StartCoroutine(this.SetIdleSA(0.5f));
		this.AttackInfo();
	}

	public void PlayAttack()
	{
		// Scarecrows never attack, and no attack starts once the game is over.
		if (this.isScarecrow || WarsongMain.Instance.gameOver)
		{
			return;
		}
		base.StartCoroutine(this.IEPlayAttack());
	}

	/// <summary>
	/// Resolves one attack: the base attackValue is adjusted by the Risk icon, then a showing
	/// State/skill icon triggers this id's skill and is cleared. The final value goes to
	/// WarsongRole.PlayBeAttacked and, through SelfReduceHp, possibly back to this monster.
	/// </summary>
	public IEnumerator IEPlayAttack()
	{
		WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.npcClips[this.id], 0f);
		this.npcSA.state.SetAnimation(0, "Attack", false);
		// Clears the attack-intent icon that IENpcStateWarning armed.
		base.transform.Find("State/Attack").gameObject.SetActive(false);
		base.StartCoroutine(this.SetIdleSA(0.5f));
		int newAtk = this.attackValue;
		bool isSkillAtk = false;
		// Risk is armed by IEPlayBeAttack. Its texture name picks a rounded 20% boost or a rounded
		// 30% cut, so a base of 20 becomes 24 or 14.
		if (base.transform.Find("State/Risk").gameObject.activeInHierarchy)
		{
			if (base.transform.Find("State/Risk").GetComponent<UITexture>().mainTexture.name == "stateIcon2")
			{
				newAtk += Mathf.RoundToInt(newAtk * 0.2f);
			}
			else
			{
				newAtk -= Mathf.RoundToInt(newAtk * 0.3f);
			}
			base.transform.Find("State/Risk").gameObject.SetActive(false);
		}
		// Ids 10 to 19 repeat the skills of ids 0 to 9 with larger numbers: more props locked,
		// bigger heals and bonuses, and higher counts on the role.
		switch (this.id)
		{
		case 0:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				// Locks up to 3 props for one round.
				this.LockProps(3, 1);
				isSkillAtk = true;
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 1:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				// Heals 30 to 49, which also moves the bar.
				int addHp = UnityEngine.Random.Range(30, 50);
				this.AddHp(true, addHp);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 2:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				newAtk += 15;
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 3:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				newAtk += UnityEngine.Random.Range(10, 20);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 4:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				// Locks a whole row of five props for one round.
				this.LockLineProps(1);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 5:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				// The role's count and effects are set one second after the attack starts, and the
				// skill icon stays visible during that wait.
				yield return new WaitForSeconds(1f);
				WarsongRole.Instance.poisoning5Count = 2;
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang2").gameObject.SetActive(true);
				base.transform.Find("State/skill").gameObject.SetActive(false);
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(true);
			}
			break;
		case 6:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				// Doubles the Risk-adjusted value, so 14 becomes 28.
				newAtk *= 2;
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 7:
			// Ids 7 and 17 do not count as a skill attack here. They attach a single SkillEff
			// child, and the Find null check stops a second copy. The skill icon stays on until
			// IEPlayBeAttack uses both to return damage.
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy && base.transform.Find("SkillEff") == null)
			{
				GameObject skillEff = UnityEngine.Object.Instantiate<GameObject>(WarsongEffectManager.Instance.effectObjs[5]);
				skillEff.name = "SkillEff";
				skillEff.transform.parent = base.transform;
				skillEff.transform.localScale = Vector3.one;
				skillEff.transform.localPosition = new Vector3(0f, 4.7f, 0f);
				skillEff.SetActive(true);
			}
			break;
		case 8:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				yield return new WaitForSeconds(1f);
				WarsongRole.Instance.poisoning8Count = 3;
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe2").gameObject.SetActive(true);
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(true);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 9:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				int reduceHp = UnityEngine.Random.Range(-10, -20);
				WarsongUI.Instance.UpdateCoin(reduceHp);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 10:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				this.LockProps(5, 1);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 11:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				int addHp2 = UnityEngine.Random.Range(60, 100);
				this.AddHp(true, addHp2);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 12:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				newAtk += 30;
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 13:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				newAtk += UnityEngine.Random.Range(25, 35);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 14:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				this.LockLineProps(2);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 15:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				yield return new WaitForSeconds(1f);
				WarsongRole.Instance.poisoning5Count = 3;
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang2").gameObject.SetActive(true);
				base.transform.Find("State/skill").gameObject.SetActive(false);
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(true);
			}
			break;
		case 16:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				newAtk *= 2;
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 17:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy && base.transform.Find("SkillEff") == null)
			{
				GameObject skillEff2 = UnityEngine.Object.Instantiate<GameObject>(WarsongEffectManager.Instance.effectObjs[5]);
				skillEff2.name = "SkillEff";
				skillEff2.transform.parent = base.transform;
				skillEff2.transform.localScale = Vector3.one;
				skillEff2.transform.localPosition = new Vector3(0f, 4.7f, 0f);
				skillEff2.SetActive(true);
			}
			break;
		case 18:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				yield return new WaitForSeconds(1f);
				WarsongRole.Instance.poisoning8Count = 5;
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe2").gameObject.SetActive(true);
				WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(true);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		case 19:
			if (base.transform.Find("State/skill").gameObject.activeInHierarchy)
			{
				isSkillAtk = true;
				int reduceHp2 = UnityEngine.Random.Range(-30, -60);
				WarsongUI.Instance.UpdateCoin(reduceHp2);
				base.transform.Find("State/skill").gameObject.SetActive(false);
			}
			break;
		}
		// The effect coroutine waits 0.3 seconds, while the role call below happens at once.
		base.StartCoroutine(this.PlayNpcAttackEff(this.id, isSkillAtk));
		WarsongRole.Instance.PlayBeAttacked(newAtk, isSkillAtk);
		// Runs after the role call, with the same newAtk.
		this.SelfReduceHp(newAtk);
		yield break;
	}

	public void PlayBeAttack(int attackValue)
	{
		base.StartCoroutine(this.IEPlayBeAttack(attackValue));
	}

	/// <summary>
	/// Takes attackValue damage after 0.667 seconds. An active Protect icon absorbs the whole hit
	/// and is used up. Otherwise the monster either dies, or loses HP and, if its preview icon
	/// shows stateIcon1, arms a Risk icon for its next attack.
	/// </summary>
	public IEnumerator IEPlayBeAttack(int attackValue)
	{
		if (base.transform.Find("State/Protect").gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds(0.667f);
			base.transform.Find("State/Protect").gameObject.SetActive(false);
		}
		else
		{
			yield return new WaitForSeconds(0.667f);
			// For ids 7 and 17, a SkillEff left over from its skill turn returns the full incoming
			// damage to the player. The effect and the skill icon are then cleared.
			if ((this.id == 7 || this.id == 17) && base.transform.Find("SkillEff") != null)
			{
				base.StartCoroutine(this.PlayNpcAttackEff(5, true));
				base.transform.Find("State/skill").gameObject.SetActive(false);
				UnityEngine.Object.Destroy(base.transform.Find("SkillEff").gameObject);
				// The role loses exactly the amount the monster is about to take.
				WarsongRole.Instance.AddHp(-attackValue);
			}
			this.beAttackHpLabel.text = attackValue.ToString();
			this.beAttackHpLabel.gameObject.SetActive(false);
			this.beAttackHpLabel.transform.Find("BG").GetComponent<UITexture>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			this.beAttackHpLabel.gameObject.SetActive(true);
			int tempCurrHp = int.Parse(this.currHpLabel.text);
			// Equal damage kills: a monster at 30 HP hit for 30 dies.
			if (tempCurrHp <= attackValue)
			{
				// This death path writes 0 to the label and empties the bar before the shared
				// death steps.
				this.currHpLabel.text = "0";
				this.npcHpBar.fillAmount = 0f;
				this.HideRoleReduceHpEff();
				WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.npcClips[20], 0f);
				this.npcSA.state.SetAnimation(0, "Die", false);
				int roundCoin = UnityEngine.Random.Range(10, 15);
				WarsongUI.Instance.UpdateCoin(roundCoin);
				WarsongEffectManager.Instance.ShowCoinEff(this.gameObject.transform.localPosition.x);
				this.npcSA.gameObject.GetComponent<Collider>().enabled = false;
				this.npcSA.transform.parent = WarsongUI.Instance.fightBGPage.transform;
				this.npcSA.gameObject.transform.Find("NpcHp").gameObject.SetActive(false);
				this.gameObject.transform.Find("BG_1").gameObject.SetActive(false);
				WarsongNPCManager.Instance.dieCount++;
				WarsongNPCManager.Instance.currDieCount++;
				WarsongMain.Instance.m_KillCount++;
				if (!WarsongNPCManager.Instance.diePosIdList.Contains(this.posId))
				{
					WarsongNPCManager.Instance.diePosIdList.Add(this.posId);
				}
				base.StartCoroutine(this.IENextLevel(1f));
				// IENextLevel waits 1 second, so it completes before the destroy at 1.2 seconds.
				yield return new WaitForSeconds(1.2f);
				UnityEngine.Object.DestroyObject(this.gameObject);
			}
			else
			{
				// Scarecrows stay idle instead of playing Injured.
				if (this.isScarecrow)
				{
					this.npcSA.state.SetAnimation(0, "Idle", false);
				}
				else
				{
					this.npcSA.state.SetAnimation(0, "Injured", false);
				}
				base.StartCoroutine(this.SetIdleSA(0.667f));
				this.currHpLabel.text = (tempCurrHp - attackValue).ToString();
				// A monster at 80 hit for 20 with a maximum of " 100" gets a fill of 0.6.
				this.npcHpBar.fillAmount = (tempCurrHp - attackValue) / float.Parse(this.maxHpLabel.text.Split(' ')[1]);
				// Range(1, 3) picks stateTexs[1] or stateTexs[2]. It is previewed for 3.3 seconds
				// and then moved onto Risk, whose texture name IEPlayAttack reads.
				if (base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture.name == "stateIcon1")
				{
					yield return new WaitForSeconds(0.8f);
					int tempIndex = UnityEngine.Random.Range(1, 3);
					base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[tempIndex];
					base.transform.Find("State/bout3_1").gameObject.SetActive(true);
					yield return new WaitForSeconds(3.3f);
					base.transform.Find("State/bout3_1").gameObject.SetActive(false);
					base.transform.Find("State/Risk").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[tempIndex];
					base.transform.Find("State/Risk").gameObject.SetActive(true);
				}
			}
		}
		yield break;
	}

	private IEnumerator SetIdleSA(float delay)
	{
		yield return new WaitForSeconds(delay);
		// A monster that died meanwhile (both death paths turn its collider off) keeps its Die
		// animation.
		if (this.npcSA.gameObject.GetComponent<Collider>().enabled)
		{
			this.npcSA.state.SetAnimation(0, "Idle", true);
		}
		yield break;
	}

	/// <summary>
	/// Respawns this monster at slot pos: restores animation, collider, NpcGroup parent and HP
	/// display, rolls HP, countdown and attack, then starts the intent warning. It rewrites the
	/// maximum label, so it must run before any HP math.
	/// </summary>
	public void DieReset(int pos = 0)
	{
		this.posId = pos;
		this.npcSA = base.gameObject.GetComponent<SkeletonAnimation>();
		this.npcSA.state.SetAnimation(0, "Idle", true);
		this.npcSA.gameObject.GetComponent<Collider>().enabled = true;
		this.npcSA.transform.parent = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
		this.npcSA.gameObject.transform.Find("NpcHp").gameObject.SetActive(true);
		this.npcSA.gameObject.transform.Find("NpcHp/BeAttackHpLabel").GetComponent<UILabel>().text = string.Empty;
		// Ids above 9 use the m_BossInfo entry for m_PassTime. They are placed at x 550, slid to x
		// 200, and get HP from MinHp up to MaxHp minus one.
		if (this.id > 9)
		{
			this.npcSA.gameObject.transform.localPosition = new Vector3(550f, 275f, this.npcSA.gameObject.transform.localPosition.z);
			this.npcSA.gameObject.transform.localScale = new Vector3(25f, 25f, 17f);
			int minHp = WarsongNPCManager.Instance.m_BossInfo[OBDEVIK.GameDefine.m_PassTime].m_MinHp;
			int maxHp = WarsongNPCManager.Instance.m_BossInfo[OBDEVIK.GameDefine.m_PassTime].m_MaxHp;
			int tempHp = UnityEngine.Random.Range(minHp, maxHp);
			this.currHpLabel.text = tempHp.ToString();
			base.transform.DOLocalMoveX(200f, 0.2f, false);
		}
		else
		{
			// Other ids sit in a column at pos times 130 (pos 2 gives x 260), start at y 750 and
			// slide down to 275 in 0.2 seconds.
			this.npcSA.gameObject.transform.localPosition = new Vector3(pos * 130, 750f, this.npcSA.gameObject.transform.localPosition.z);
			this.npcSA.gameObject.transform.localScale = new Vector3(17f, 17f, 17f);
			int tempHp2;
			// Base HP grows with totalStep: step 4 gives 30 to 47 plus 8, and step 10 gives 30 to
			// 59 plus 35.
			if (WarsongMain.Instance.totalStep <= 5)
			{
				tempHp2 = UnityEngine.Random.Range(30, 48) + WarsongMain.Instance.totalStep * 2;
			}
			else
			{
				tempHp2 = UnityEngine.Random.Range(30, 60) + (int)(WarsongMain.Instance.totalStep * 3.5f);
			}
			// Each m_PassTime multiplies HP by 1.2 and truncates, so 40 with m_PassTime 2 becomes
			// 48 and then 57.
			for (int i = 0; i < OBDEVIK.GameDefine.m_PassTime; i++)
			{
				tempHp2 = (int)(tempHp2 * 1.2f);
			}
			this.currHpLabel.text = tempHp2.ToString();
			base.transform.DOLocalMoveY(275f, 0.2f, false);
		}
		this.beAttackHpLabel.gameObject.SetActive(false);
		// The countdown is 2 or 3 turns.
		this.attackCount = UnityEngine.Random.Range(2, 4);
		this.attackCountLabel.text = this.attackCount.ToString();
		// totalStep / 2 is integer division, so step 7 adds 3 and gives 18 to 27. Ids above 9
		// replace this with the boss attack minus 5 up to plus 4.
		this.attackValue = UnityEngine.Random.Range(15, 25) + WarsongMain.Instance.totalStep / 2;
		if (this.id > 9)
		{
			int AtkValue = WarsongNPCManager.Instance.m_BossInfo[OBDEVIK.GameDefine.m_PassTime].m_Attack;
			this.attackValue = UnityEngine.Random.Range(AtkValue - 5, AtkValue + 5);
		}
		this.npcHpBar.fillAmount = 1f;
		this.maxHpLabel.text = " " + this.currHpLabel.text;
		this.npcSA.gameObject.transform.Find("BG_1").gameObject.SetActive(true);
		base.transform.Find("State/Attack").gameObject.SetActive(false);
		// The countdown is passed as the index, so a fresh monster takes the 3 or 2 branch of the
		// warning.
		this.NpcStateWarning(this.attackCount);
	}

	public void NpcStateWarning(int index)
	{
		base.StartCoroutine(this.IENpcStateWarning(index));
	}

	/// <summary>
	/// Lowers the countdown label by one and waits a second. By index, it then shows a 3.3-second
	/// preview in bout3_1 and may arm a State icon: 1 arms Attack, 2 may arm Protect or skill, and
	/// 3 only previews. Any other index changes nothing beyond the label.
	/// </summary>
	public IEnumerator IENpcStateWarning(int index)
	{
		int tempCount = int.Parse(this.attackCountLabel.text);
		tempCount--;
		this.attackCountLabel.text = tempCount.ToString();
		yield return new WaitForSeconds(1f);
		if (index != 3)
		{
			if (index != 2)
			{
				if (index == 1)
				{
					base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[0];
					base.transform.Find("State/bout3_1").gameObject.SetActive(true);
					yield return new WaitForSeconds(3.3f);
					base.transform.Find("State/bout3_1").gameObject.SetActive(false);
					base.transform.Find("State/Attack").gameObject.SetActive(true);
				}
			}
			else
			{
				// A non-sheep roll of 0 to 9 gives 20% preview only, 20% Protect and 60% skill. A
				// sheep rolls 0 to 3, splits evenly between the first two outcomes, and never arms
				// a skill.
				int i = UnityEngine.Random.Range(0, 10);
				if (this.isSheep)
				{
					i = UnityEngine.Random.Range(0, 4);
				}
				if (i < 2)
				{
					base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[5];
				}
				if (i >= 2 && i < 4)
				{
					// Folding 2 into 3 lets the single i == 3 check below arm Protect for both
					// rolls.
					i = 3;
					base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[i];
				}
				if (i >= 4)
				{
					base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.skillTexs[this.id];
				}
				base.transform.Find("State/bout3_1").gameObject.SetActive(true);
				yield return new WaitForSeconds(3.3f);
				base.transform.Find("State/bout3_1").gameObject.SetActive(false);
				if (i == 3)
				{
					base.transform.Find("State/Protect").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[6];
					base.transform.Find("State/Protect").gameObject.SetActive(true);
				}
				if (i >= 4)
				{
					// Arms the skill that IEPlayAttack consumes on the next attack.
					base.transform.Find("State/skill").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.skillTexs[this.id];
					base.transform.Find("State/skill").gameObject.SetActive(true);
				}
			}
		}
		else
		{
			base.transform.Find("State/bout3_1/StateIcon").GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.stateTexs[UnityEngine.Random.Range(4, 6)];
			base.transform.Find("State/bout3_1").gameObject.SetActive(true);
			yield return new WaitForSeconds(3.3f);
			base.transform.Find("State/bout3_1").gameObject.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Picks an attack type from 1 to 5. From level 4, HP below a third of the maximum forces 4.
	/// Otherwise a roll of 0 to 99 maps under 50 to 1, 50 to 64 to 2, 65 to 79 to 3, and 80 to 89
	/// to 2 or 3 evenly. A roll of 90 to 99 gives 5 from level 4, else 2 or 3.
	/// </summary>
	public int UpdateAttackType()
	{
		// int.Parse accepts the leading space of maxHpLabel by default. At level 4, 30 HP of "
		// 100" is below 33, so the result is 4.
		if (WarsongMain.Instance.currLevel >= 4 && int.Parse(this.currHpLabel.text) < int.Parse(this.maxHpLabel.text) * 0.33f)
		{
			return 4;
		}
		int tempValue = UnityEngine.Random.Range(0, 100);
		if (tempValue < 50)
		{
			return 1;
		}
		if (49 < tempValue && tempValue < 65)
		{
			return 2;
		}
		if (64 < tempValue && tempValue < 80)
		{
			return 3;
		}
		if (79 < tempValue && tempValue < 90)
		{
			int tempIndex = UnityEngine.Random.Range(0, 2);
			if (tempIndex == 1)
			{
				return 2;
			}
			return 3;
		}
		else
		{
			if (89 >= tempValue || tempValue >= 100)
			{
				return 1;
			}
			if (WarsongMain.Instance.currLevel >= 4)
			{
				return 5;
			}
			int tempIndex2 = UnityEngine.Random.Range(0, 2);
			if (tempIndex2 == 1)
			{
				return 2;
			}
			return 3;
		}
	}

	private void AttackInfo()
	{
	}

	/// <summary>
	/// Locks up to count props for round rounds on a 20-box grid. A box qualifies when its child 0
	/// is inactive and its lock texture (child 4 of child 1) is disabled. Each lock lowers the
	/// role's propsCount and stores round in WarsongProps.lockedRound. Fewer than count are locked
	/// if not enough boxes qualify.
	/// </summary>
	private void LockProps(int count, int round)
	{
		int lockCount = 0;
		Transform boxGroup = WarsongUI.Instance.boxGroup;
		// The scan order is random: 0 to 19, 19 down to 0, or 10 to 19 followed by 9 down to 0.
		switch (UnityEngine.Random.Range(0, 3))
		{
		case 0:
			for (int i = 0; i < 20; i++)
			{
				if (!boxGroup.GetChild(i).GetChild(0).gameObject.activeSelf)
				{
					if (!boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
					{
						lockCount++;
						WarsongRole.Instance.propsCount--;
						boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.otherTexs[0];
						boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = true;
						boxGroup.GetChild(i).GetChild(1).GetComponent<WarsongProps>().lockedRound = round;
						// This break ends only the for loop, and the switch break follows it.
						if (lockCount == count)
						{
							break;
						}
					}
				}
			}
			break;
		case 1:
			for (int j = 19; j > -1; j--)
			{
				if (!boxGroup.GetChild(j).GetChild(0).gameObject.activeSelf)
				{
					if (!boxGroup.GetChild(j).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
					{
						lockCount++;
						WarsongRole.Instance.propsCount--;
						boxGroup.GetChild(j).GetChild(1).GetChild(4).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.otherTexs[0];
						boxGroup.GetChild(j).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = true;
						boxGroup.GetChild(j).GetChild(1).GetComponent<WarsongProps>().lockedRound = round;
						if (lockCount == count)
						{
							break;
						}
					}
				}
			}
			break;
		case 2:
		{
			for (int k = 10; k < 20; k++)
			{
				if (!boxGroup.GetChild(k).GetChild(0).gameObject.activeSelf)
				{
					if (!boxGroup.GetChild(k).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
					{
						lockCount++;
						WarsongRole.Instance.propsCount--;
						boxGroup.GetChild(k).GetChild(1).GetChild(4).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.otherTexs[0];
						boxGroup.GetChild(k).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = true;
						boxGroup.GetChild(k).GetChild(1).GetComponent<WarsongProps>().lockedRound = round;
						if (lockCount == count)
						{
							break;
						}
					}
				}
			}
			// The second half is skipped once the first half has filled the quota.
			if (lockCount == count)
			{
				return;
			}
			for (int l = 9; l > -1; l--)
			{
				if (!boxGroup.GetChild(l).GetChild(0).gameObject.activeSelf)
				{
					if (!boxGroup.GetChild(l).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
					{
						lockCount++;
						WarsongRole.Instance.propsCount--;
						boxGroup.GetChild(l).GetChild(1).GetChild(4).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.otherTexs[0];
						boxGroup.GetChild(l).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = true;
						boxGroup.GetChild(l).GetChild(1).GetComponent<WarsongProps>().lockedRound = round;
						if (lockCount == count)
						{
							break;
						}
					}
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Locks every qualifying box in one random row of five (starting at 0, 5, 10 or 15) with
	/// otherTexs[1], with no cap on the count. It returns at once when propsCount is zero.
	/// </summary>
	private void LockLineProps(int round = 1)
	{
		if (WarsongRole.Instance.propsCount == 0)
		{
			return;
		}
		Transform boxGroup = WarsongUI.Instance.boxGroup;
		int tempCount = 0;
		// Keeps choosing rows until a pass locks at least one box.
		while (tempCount == 0)
		{
			int tempIndex = UnityEngine.Random.Range(0, 4);
			int index = 0;
			switch (tempIndex)
			{
			case 0:
				index = 0;
				break;
			case 1:
				index = 5;
				break;
			case 2:
				index = 10;
				break;
			case 3:
				index = 15;
				break;
			}
			for (int i = index; i < index + 5; i++)
			{
				if (!boxGroup.GetChild(i).GetChild(0).gameObject.activeSelf)
				{
					if (!boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
					{
						boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().mainTexture = WarsongResManager.Instance.otherTexs[1];
						boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = true;
						boxGroup.GetChild(i).GetChild(1).GetComponent<WarsongProps>().lockedRound = round;
						tempCount++;
						WarsongRole.Instance.propsCount--;
					}
				}
			}
		}
	}

	/// <summary>
	/// After 0.3 seconds, sets haveAtk, puts the countdown label back to attackCount, and shows the
	/// effect for the given id at this monster's x. IEPlayBeAttack passes 5 when returning damage.
	/// </summary>
	public IEnumerator PlayNpcAttackEff(int id, bool isMax)
	{
		yield return new WaitForSeconds(0.3f);
		this.haveAtk = true;
		this.attackCountLabel.text = this.attackCount.ToString();
		WarsongEffectManager.Instance.ShowNpcAttackEff(id, isMax, this.gameObject.transform.localPosition.x);
		yield break;
	}

	public static WarsongNPC Instance;

	public SkeletonAnimation npcSA;

	public GameObject npcHpGroup;

	/// <summary>
	/// Starting HP that NPCInit writes into both labels.
	/// </summary>
	public int npcHp = 30;

	public int attackValue = 10;

	public int npcHpRate = 1;

	public int id;

	public int posId;

	/// <summary>
	/// Child index compared with the manager's attactList in AddHp's death path, where entries
	/// above it are decremented.
	/// </summary>
	[HideInInspector]
	public int tempPosId;

	public string npcNames = "XX";

	/// <summary>
	/// Holds the current HP as text, and every HP change parses and rewrites it.
	/// </summary>
	public UILabel currHpLabel;

	/// <summary>
	/// Holds a space followed by the maximum HP.
	/// </summary>
	public UILabel maxHpLabel;

	public int currHp = 100;

	public UILabel beAttackHpLabel;

	public UILabel attackCountLabel;

	/// <summary>
	/// Turns until attack, rolled as 2 or 3 in DieReset and passed as the warning index.
	/// </summary>
	public int attackCount = 3;

	public UITexture npcHpBar;

	private bool doubleAttack;

	public bool isBoss;

	/// <summary>
	/// Set externally; blocks PlayAttack and swaps Injured for Idle.
	/// </summary>
	[HideInInspector]
	public bool isScarecrow;

	/// <summary>
	/// Narrows the warning roll so that no skill is armed.
	/// </summary>
	[HideInInspector]
	public bool isSheep;

	/// <summary>
	/// Heals remaining for PlayAttackX, reset to zero by NPCInit.
	/// </summary>
	private int beAttackCount;

	public bool haveAtk;

	private int skillHideCount;
}
