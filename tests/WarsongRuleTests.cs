/*
 * Plays the game through clicks, drags and waits to check the rules behind each round: three boxes
 * per round, props levelling up to a cap of five, locked props, poison ticks, the hero walking to
 * the first gap, monster skills, reflected kills, shields, props targets, reviving, the saved pass
 * count and the boss's arrival. Most tests first set labels, counters or lists directly so that
 * the outcome can be worked out exactly. They then wait long enough for the timed sequences to
 * finish before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The rules and error paths the Warsong jobs rest on.
	public class WarsongRuleTests : Play
	{
		[Fact]
		public void ThreeBoxesARoundThenNone()
		{
			NewGame();
			// No box opens under the mask that the monsters' turn raises.
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "2";
			game.Click("RoundBtn");
			game.Wait(0.5f);
			// Half a second into the monsters' turn the click is ignored: the slot stays shut and
			// the counter still reads 3.
			game.Click("Slot_0/BoxBtn");
			Assert.False(Slot(0).GetChild(1).gameObject.activeSelf);
			Assert.Equal("3", Text("BoxCountLabel"));
			game.Wait(5);
			// Of four clicks after the turn, slots 0 to 2 open and the fourth is refused because
			// the counter has reached 0.
			for (int i = 0; i < 4; i++) game.Click("Slot_" + i + "/BoxBtn");
			Assert.False(Slot(3).GetChild(1).gameObject.activeSelf);
			Assert.Equal(3, WarsongMain.Instance.currOpenBoxCount);
			Assert.Equal("0", Text("BoxCountLabel"));
			Assert.False(Slot(3).GetChild(0).GetChild(0).gameObject.activeSelf);
			// A round without attackers gives three more.
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "2";
			// The next round resets the opened count to 0 and the counter to 3, so slot 3 can now
			// open.
			game.Click("RoundBtn");
			game.Wait(5);
			Assert.Equal(0, WarsongMain.Instance.currOpenBoxCount);
			Assert.Equal("3", Text("BoxCountLabel"));
			game.Click("Slot_3/BoxBtn");
			Assert.True(Slot(3).GetChild(1).gameObject.activeSelf);
		}

		[Fact]
		public void PropsLevelUpToFive()
		{
			NewGame();
			// Props id 1 goes in slot 0 and id 4 in slot 1, two props whose level-up gains differ.
			OpenBox(0, 1);
			OpenBox(1, 4);
			Transform sword = Slot(0).GetChild(1), altar = Slot(1).GetChild(1);
			int[] attack = WarsongPropsManager.Instance.attackValues;
			// One level-up adds a truncated 30 percent of the base attack to id 1 and 20 percent
			// to id 4. With a base of 10 that gives 13 and 12. Slot 2 was never opened and stays
			// at level 1.
			WarsongUI.Instance.PropsLevelUp();
			Assert.Equal("2", sword.Find("LevelLabel").GetComponent<UILabel>().text);
			Assert.Equal((attack[1] + (int)(attack[1] * 0.3f)).ToString(), sword.Find("AttackLabel").GetComponent<UILabel>().text);
			Assert.Equal((attack[4] + (int)(attack[4] * 0.2f)).ToString(), altar.Find("AttackLabel").GetComponent<UILabel>().text);
			Assert.Equal("1", Slot(2).GetChild(1).Find("LevelLabel").GetComponent<UILabel>().text);
			// Four more calls would pass level 5, but the cap holds at 5 with both max markers
			// shown. The attack is the base plus exactly four 30 percent steps, so the extra call
			// adds nothing.
			for (int i = 0; i < 4; i++) WarsongUI.Instance.PropsLevelUp();
			Assert.Equal("5", sword.Find("LevelLabel").GetComponent<UILabel>().text);
			Assert.True(sword.Find("DaoJu_Max").gameObject.activeSelf);
			Assert.True(sword.Find("LevelMax").gameObject.activeSelf);
			Assert.Equal((attack[1] + 4 * (int)(attack[1] * 0.3f)).ToString(), sword.Find("AttackLabel").GetComponent<UILabel>().text);
		}

		[Fact]
		public void LockedPropsAreRefusedUntilTheirRoundsPass()
		{
			NewGame();
			GameObject props = OpenBox(0, 0);
			// The Skill texture plus lockedRound 2 lock the props, so dropping it on a monster
			// leaves the hp unchanged and returns the props to its slot's origin.
			props.transform.Find("Skill").GetComponent<UITexture>().enabled = true;
			props.GetComponent<WarsongProps>().lockedRound = 2;
			WarsongNPC target = Monsters.First();
			string hp = target.currHpLabel.text;
			game.Drag("Slot_0/Props", PathOf(target.gameObject));
			game.Wait(1);
			Assert.Equal(hp, target.currHpLabel.text);
			Assert.True(props.activeSelf);
			Assert.Equal(Vector3.zero, props.transform.localPosition);

			// The first round lowers lockedRound to 1 while the lock texture stays on.
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "3";
			game.Click("RoundBtn");
			Assert.Equal(1, props.GetComponent<WarsongProps>().lockedRound);
			Assert.True(props.transform.Find("Skill").GetComponent<UITexture>().enabled);
			game.Wait(5);
			int count = WarsongRole.Instance.propsCount;
			// The second round ends the lock, hides the texture and counts the props once more in
			// propsCount.
			game.Click("RoundBtn");
			Assert.False(props.transform.Find("Skill").GetComponent<UITexture>().enabled);
			Assert.Equal(count + 1, WarsongRole.Instance.propsCount);
		}

		[Fact]
		public void PoisonTicksEachRound()
		{
			NewGame();
			// With two and one rounds queued, the first round leaves hp at 75 and each count one
			// lower. The second round leaves 60, with NPC_GJ_DuShe3 switched off.
			WarsongRole.Instance.poisoning5Count = 2;
			WarsongRole.Instance.poisoning8Count = 1;
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "3";
			game.Click("RoundBtn");
			Assert.Equal("75", Hp);
			Assert.Equal(1, WarsongRole.Instance.poisoning5Count);
			Assert.Equal(0, WarsongRole.Instance.poisoning8Count);
			game.Wait(5);
			game.Click("RoundBtn");
			Assert.Equal("60", Hp);
			Assert.False(WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.activeSelf);
		}

		[Fact]
		public void HeroWalksToTheFirstGap()
		{
			NewGame();
			// All monsters are gone and the death list is seeded out of order. Positions 0 and 1
			// are listed and 2 is not, so the hero moves two steps to position 2. Entries 0 and 1
			// are used up, leaving 3 and 5 at the front.
			foreach (Transform t in Npcs) Object.Destroy(t.gameObject);
			game.Wait(0.1f);
			var cleared = WarsongNPCManager.Instance.diePosIdList;
			cleared.Clear();
			cleared.AddRange(new[] { 3, 1, 0, 5 });
			game.Click("RoundBtn");
			game.Wait(1);
			Assert.Equal(2, WarsongNPCManager.Instance.currNpcPos);
			Assert.Equal(2, WarsongMain.Instance.moveTotal);
			Assert.Equal(-260f, WarsongUI.Instance.fightBGPage.transform.localPosition.x, 1);
			Assert.Equal(new[] { 3, 5 }, cleared.Take(2));
		}

		// A monster of the given skill, armed, strikes the hero.
		WarsongNPC Strike(int id)
		{
			WarsongNPC npc = Monsters.First();
			npc.id = id;
			// State/skill arms the monster so PlayAttack uses the skill of the given id, and 2.5 s
			// lets the attack sequence finish.
			npc.transform.Find("State/skill").gameObject.SetActive(true);
			npc.PlayAttack();
			game.Wait(2.5f);
			return npc;
		}

		[Fact]
		public void MonsterSkills()
		{
			NewGame();
			for (int i = 0; i < 3; i++) OpenBox(i);
			int props = WarsongRole.Instance.propsCount;
			// Skill 0 locks every opened props: all three Skill textures turn on and propsCount
			// drops by three.
			Strike(0);
			Assert.Equal(3, Enumerable.Range(0, 3).Count(i => Slot(i).GetChild(1).Find("Skill").GetComponent<UITexture>().enabled));
			Assert.Equal(props - 3, WarsongRole.Instance.propsCount);

			WarsongNPC healer = Monsters.First();
			// Skill 1 heals the attacker from 10 of 100 to somewhere between 40 and 59.
			SetHp(healer, 10, 100);
			Strike(1);
			Assert.InRange(int.Parse(healer.currHpLabel.text), 40, 59);

			// Skill 5 sets poisoning5Count to 2.
			Strike(5);
			Assert.Equal(2, WarsongRole.Instance.poisoning5Count);

			// Skill 9 takes coins, so from 50 the hero keeps 30 to 40.
			WarsongUI.Instance.UpdateCoin(50);
			Strike(9);
			Assert.InRange(Coins, 30, 40);

			// The boss form 17 returns a hit as 7 does.
			foreach (int id in new[] { 7, 17 })
			{
				// Hp is reset on both sides so each id starts at 100. A hit of 20 on the armed
				// monster costs both sides 20 and removes its SkillEff.
				WarsongRole.Instance.currHp.text = "100";
				WarsongNPC reflector = Strike(id);
				Assert.True(reflector.transform.Find("SkillEff") != null);
				WarsongRole.Instance.currHp.text = "100";
				SetHp(reflector, 100, 100);
				reflector.PlayBeAttack(20);
				game.Wait(1);
				Assert.Equal("80", Hp);
				Assert.Equal("80", reflector.currHpLabel.text);
				Assert.True(reflector.transform.Find("SkillEff") == null, "id " + id);
			}
			NoErrors();
		}

		// The first of three attackers dies of its own hit, reflected by card 1, and leaves NpcGroup
		// while the queue holds child indices: the other two still strike, once each.
		[Fact]
		public void ReflectKillLeavesTheOtherAttackersTheirStrikes()
		{
			NewGame();
			// With updateNpcCount 1, each UpdateCreatNpc call adds one monster until at least
			// three exist.
			while (Monsters.Length < 3)
			{
				WarsongNPCManager.Instance.updateNpcCount = 1;
				WarsongNPCManager.Instance.UpdateCreatNpc();
			}
			game.Wait(1);
			WarsongNPC[] monsters = Monsters;
			for (int i = 0; i < monsters.Length; i++)
			{
				// Only the first three get counter 0 and so attack, and clearing Risk and skill
				// makes their hits plain.
				monsters[i].attackCountLabel.text = i < 3 ? "0" : "2";
				monsters[i].transform.Find("State/Risk").gameObject.SetActive(false);
				monsters[i].transform.Find("State/skill").gameObject.SetActive(false);
			}
			// One hp means monster 0's own reflected hit kills it.
			SetHp(monsters[0], 1, 50);
			// Card index 1 is given its skill texture, and MagicCard_2 is dragged onto the hero to
			// play it.
			WarsongStoreManager.Instance.cards[1].GetComponent<UITexture>().mainTexture = WarsongStoreManager.Instance.cardSkillTexs[1];
			game.Drag("CardGroup/MagicCard_2", "LeadRole");
			game.Click("RoundBtn");
			game.Wait(8);
			Assert.True(monsters[0] == null);
			// Three hits drained three fifths of the gauge (a dodged hit drains it too).
			Assert.Equal(0.4f, WarsongRole.Instance.skillBar.fillAmount, 3);
			NoErrors();
			// The round must have ended normally: Black_BG_4 is gone, the round button is back and
			// a box still opens.
			Assert.Null(game.Resolve("Black_BG_4"));
			Assert.True(WarsongUI.Instance.roundBtn.activeSelf);
			OpenBox(0);
		}

		[Fact]
		public void ShieldAbsorbsBreaksOrPassesTheRest()
		{
			NewGame();
			WarsongRole role = WarsongRole.Instance;
			// Props 5 with attack 30 gives the hero a 30-point shield.
			GameObject shield = OpenBox(0, 5);
			shield.transform.Find("AttackLabel").GetComponent<UILabel>().text = "30";
			game.Drag("Slot_0/Props", "LeadRole");
			Assert.True(role.isProtect);
			Assert.Equal("30", role.pCurrHp.text);

			// A 10-point hit takes the shield to 20 and leaves hp at 100. A further 20 breaks it
			// exactly, hiding protect, with hp still at 100.
			role.PlayBeAttacked(10, true);
			game.Wait(1);
			Assert.Equal("20", role.pCurrHp.text);
			Assert.Equal("100", Hp);
			role.PlayBeAttacked(20, true);
			game.Wait(1);
			Assert.False(role.isProtect);
			Assert.False(role.protect.activeSelf);
			Assert.Equal("100", Hp);

			// A 10-point shield against 25 passes the remaining 15 on, taking hp from 100 to 85.
			role.isProtect = true;
			role.pCurrHp.text = "10";
			role.PlayBeAttacked(25, true);
			game.Wait(1);
			Assert.False(role.isProtect);
			Assert.Equal("85", Hp);
		}

		[Fact]
		public void PropsActOnlyOnTheirTargets()
		{
			NewGame();
			WarsongNPC[] monsters = Monsters;
			// With all monsters at 200 hp, props 1 dropped on the last monster hits every monster
			// for its base attack.
			foreach (WarsongNPC n in monsters) SetHp(n, 200, 200);
			OpenBox(0, 1);
			game.Drag("Slot_0/Props", PathOf(monsters.Last().gameObject));
			game.Wait(2);
			string hit = (200 - WarsongPropsManager.Instance.attackValues[1]).ToString();
			Assert.All(monsters, n => Assert.Equal(hit, n.currHpLabel.text));

			// A monster away from the hero's position refuses props 3 and 4: its hp is unchanged
			// and both props stay in their slots.
			WarsongNPC far = monsters.First(n => n.posId != WarsongNPCManager.Instance.currNpcPos);
			OpenBox(1, 3);
			game.Drag("Slot_1/Props", PathOf(far.gameObject));
			OpenBox(2, 4);
			game.Drag("Slot_2/Props", PathOf(far.gameObject));
			game.Wait(1);
			Assert.Equal(hit, far.currHpLabel.text);
			Assert.True(Slot(1).GetChild(1).gameObject.activeSelf);
			Assert.True(Slot(2).GetChild(1).gameObject.activeSelf);

			// Props 4 dropped on the hero adds its base attack value to hp 50.
			WarsongRole.Instance.currHp.text = "50";
			game.Drag("Slot_2/Props", "LeadRole");
			Assert.Equal((50 + WarsongPropsManager.Instance.attackValues[4]).ToString(), Hp);
			NoErrors();
		}

		[Fact]
		public void ReviveNeedsAHundredCoins()
		{
			NewGame();
			// 99 coins is one short of reviving, so the game over page stays, ErrorInfo shows and
			// no coins are spent.
			WarsongUI.Instance.UpdateCoin(99);
			WarsongMain.Instance.GameOver();
			game.Wait(3);
			game.Click("ReviveBtn");
			Assert.True(WarsongUI.Instance.gameOverPage.activeSelf);
			Assert.True(Go("GameOverPage/ErrorInfo").activeSelf);
			Assert.Equal(99, Coins);
		}

		[Fact]
		public void SavedPassesStopAtEight()
		{
			NewGame();
			// At a pass count of 8, ShowNextRoundPage keeps 8 both in GameDefine and in
			// PlayerPrefs, and the label shows 8.
			OBDEVIK.GameDefine.m_PassTime = 8;
			WarsongUI.Instance.ShowNextRoundPage();
			Assert.Equal(8, OBDEVIK.GameDefine.m_PassTime);
			Assert.Equal(8, PlayerPrefs.GetInt("PassTime"));
			Assert.Equal("恭喜你通关 8 周目", Text("RoundLabel"));
		}

		[Fact]
		public void BossComesAfterTheThirdRoom()
		{
			NewGame();
			// Room 3 with moveTotal 14 and no monsters leads to room 4 with a single boss, id 10,
			// at 300 to 399 hp, and the first background hidden. Clicking the boss opens the info
			// panel with the first skill description.
			WarsongNPCManager.Instance.roomIndex = 3;
			WarsongMain.Instance.moveTotal = 14;
			foreach (Transform t in Npcs) Object.Destroy(t.gameObject);
			game.Click("RoundBtn");
			game.Wait(9);
			Assert.Equal(4, WarsongNPCManager.Instance.roomIndex);
			WarsongNPC boss = Monsters.Single();
			Assert.Equal(10, boss.id);
			Assert.InRange(int.Parse(boss.currHpLabel.text), 300, 399);
			Assert.False(WarsongUI.Instance.bgs[0].activeSelf);
			game.Click(PathOf(boss.gameObject));
			Assert.True(WarsongUI.Instance.npcInfo.activeSelf);
			Assert.Equal(WarsongStoreManager.Instance.npcSkillDes[0], Text("NPC1/icon1/Des"));
			NoErrors();
		}
	}
}
