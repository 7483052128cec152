/*
 * Runs the warsong scene's main jobs end to end: start, continue and restart, opening boxes,
 * hitting monsters with props, round ends, skills, game over, a beaten boss, sound and room
 * changes. Most tests start with NewGame and then set state directly, such as HP through SetHp,
 * attack counts or PlayerPrefs entries, so each outcome has fixed numbers. Saved progress lives in
 * PlayerPrefs, so values set before Load are seen by the next load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// One test a Warsong job, driven through the host's input.
	public class WarsongJobTests : Play
	{
		[Fact]
		public void NewGameContinueAndRestart()
		{
			Load("warsong");
			// With no saved pass there is no continue button. 6 s after start there are three
			// monsters, a full hand, the round button and 0 coins.
			Assert.True(game.Resolve("ContinueGameBtn") == null);
			game.Click("StartBtn");
			game.Wait(6);
			Assert.True(WarsongMain.Instance.startGame);
			Assert.True(game.Resolve("BoxBtn:19") != null);
			Assert.True(game.Resolve("Props") == null);
			Assert.Equal(3, Npcs.childCount);
			Assert.All(WarsongStoreManager.Instance.cards, c => Assert.True(c.GetComponent<UITexture>().enabled));
			Assert.True(WarsongUI.Instance.roundBtn.activeSelf);
			Assert.True(game.Resolve("PreBoss") == null);
			Assert.Equal("0", Text("CoinLabel"));

			PlayerPrefs.SetInt("PassTime", 2);
			PlayerPrefs.SetInt("GameCoin", 40);
			// PassTime 2 and GameCoin 40 give a continue label for pass 3, a bossIndex of 10 + 2,
			// 40 coins, and an attack of 12 + 2 for prop 0.
			Load("warsong");
			Assert.True(game.Resolve("StartBtn") == null);
			Assert.Equal("3周目", Text("ContinueGameBtn/PassTime"));
			game.Click("ContinueGameBtn");
			Assert.Equal(12, WarsongNPCManager.Instance.bossIndex);
			Assert.Equal("40", Text("CoinLabel"));
			game.Wait(6);
			Assert.Equal(12 + 2, WarsongPropsManager.Instance.attackValues[0]);

			Load("warsong");
			// Restart deletes PassTime and resets bossIndex to 10.
			game.Click("RestartGameBtn");
			Assert.False(PlayerPrefs.HasKey("PassTime"));
			Assert.Equal(10, WarsongNPCManager.Instance.bossIndex);
			NoErrors();
		}

		[Fact]
		public void OpenBoxShowsPropAndAttack()
		{
			NewGame();
			game.Click("Slot_7/BoxBtn");
			// Slot child 1 is the prop and child 0 is the box button; opening swaps which one is
			// active.
			Transform props = Slot(7).GetChild(1);
			Assert.True(props.gameObject.activeSelf);
			Assert.False(Slot(7).GetChild(0).gameObject.activeSelf);
			// The id is the number after the underscore in the texture name, so props_4 gives 4,
			// and it indexes attackValues.
			int id = int.Parse(props.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
			Assert.Equal(WarsongPropsManager.Instance.attackValues[id].ToString(), props.Find("AttackLabel").GetComponent<UILabel>().text);
			Assert.Equal("1", props.Find("LevelLabel").GetComponent<UILabel>().text);
			// One open takes the count from 3 to 2.
			Assert.Equal("2", Text("BoxCountLabel"));
			Assert.Equal(1, WarsongRole.Instance.propsCount);
			// The next round allows three opens again.
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "3";
			game.Click("RoundBtn");
			game.Wait(5);
			Assert.Equal("3", Text("BoxCountLabel"));
			NoErrors();
		}

		[Fact]
		public void SwordHitsAndKillsAMonster()
		{
			NewGame();
			WarsongNPC target = MonsterAt(2) ?? MonsterAt(1) ?? MonsterAt(0);
			SetHp(target, 100, 100);
			GameObject sword = OpenBox(0, 0);
			game.Drag("Slot_0/Props", PathOf(target.gameObject));
			game.Wait(2);
			// From 100 HP, one hit leaves 100 - attackValues[0].
			Assert.Equal((100 - WarsongPropsManager.Instance.attackValues[0]).ToString(), target.currHpLabel.text);
			// The used slot closes again with a new prop under it.
			Assert.True(Slot(0).GetChild(0).gameObject.activeSelf);
			Assert.False(sword.activeSelf);

			SetHp(target, 5, 100);
			OpenBox(1, 0);
			int kills = WarsongMain.Instance.m_KillCount;
			game.Drag("Slot_1/Props", PathOf(target.gameObject));
			game.Wait(2);
			// target == null uses Unity's destroyed-object equality. The C# object still exists,
			// so its posId can be read and must be in diePosIdList.
			Assert.True(target == null);
			Assert.Equal(kills + 1, WarsongMain.Instance.m_KillCount);
			Assert.InRange(Coins, 10, 14);
			Assert.Equal("1", WarsongUI.Instance.comboLabel.text);
			Assert.Contains(target.posId, WarsongNPCManager.Instance.diePosIdList);
			NoErrors();
		}
	
		[Fact]
		public void EndRoundWalksOverClearedSlotsAndMonstersStrike()
		{
			NewGame();
			WarsongNPC first = MonsterAt(0);
			// A monster at position 0 is killed first, so the round walks over a cleared slot.
			if (first != null)
			{
				SetHp(first, 1, 50);
				OpenBox(0, 0);
				game.Drag("Slot_0/Props", PathOf(first.gameObject));
				game.Wait(2.5f);
			}
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "0";
			int children = Npcs.childCount;
			game.Click("RoundBtn");
			// While they strike under the mask, the round button stays away.
			game.Wait(2);
			Assert.NotNull(game.Resolve("Black_BG_4"));
			Assert.False(WarsongUI.Instance.roundBtn.activeSelf);
			game.Wait(8);
			Assert.True(WarsongNPCManager.Instance.currNpcPos >= 1);
			Assert.Equal(WarsongNPCManager.Instance.currNpcPos, WarsongMain.Instance.moveTotal);
			// The strip moves -130 per step, so moveTotal 2 gives x = -260, checked to one decimal
			// place.
			Assert.Equal(-130f * WarsongMain.Instance.moveTotal, WarsongUI.Instance.fightBGPage.transform.localPosition.x, 1);
			Assert.True(int.Parse(Hp) < 100);
			Assert.True(Npcs.childCount >= children);
			Assert.True(WarsongUI.Instance.roundBtn.activeSelf);
			NoErrors();
		}

		[Fact]
		public void ClickedMonsterShowsItsInfoForThreeSeconds()
		{
			NewGame();
			WarsongNPC npc = MonsterAt(1) ?? MonsterAt(2);
			// A second click 2 s after the first keeps the panel for 3 s from that click.
			game.Click(PathOf(npc.gameObject));
			game.Wait(2);
			game.Click(PathOf(npc.gameObject));
			// The clicks come at 0 s and 2 s. At 4.9 s the panel is still up, which a 3 s timer
			// from the first click would fail, and by 5.1 s it is gone.
			game.Wait(2.9f);
			Assert.True(WarsongUI.Instance.npcInfo.activeSelf);
			Assert.Equal(WarsongStoreManager.Instance.npcSkillInfos[npc.id], Text("NPC1/icon1/Title"));
			Assert.Equal(npc.attackValue.ToString(), Text("NPC1/icon2/Des"));
			game.Wait(0.2f);
			Assert.False(WarsongUI.Instance.npcInfo.activeSelf);
			NoErrors();
		}

		[Fact]
		public void SkillRefillsAnEmptyGauge()
		{
			NewGame();
			WarsongRole role = WarsongRole.Instance;
			// A click on a full gauge leaves it at 1.
			game.Click("SkillBtn");
			Assert.Equal(1f, role.skillBar.fillAmount);
			// Role 0's gauge (CD 5) is empty after exactly five hits.
			for (int hit = 0; hit < 5; hit++) { role.PlayBeAttacked(1, true); game.Wait(1); }
			Assert.Equal(0f, role.skillBar.fillAmount);
			game.Click("SkillBtn");
			Assert.Equal(1f, role.skillBar.fillAmount);
			// SetRole switches role in place. Role 1's skill heals 30 from 100, and role 2's skill
			// multiplies the slot-0 prop's attack by 1.33, truncated, so 20 gives 26.
			role.SetRole(1);
			role.currHp.text = "100";
			role.skillBar.fillAmount = 0;
			game.Click("SkillBtn");
			Assert.Equal("130", Hp);
			Assert.Equal(1f, role.skillBar.fillAmount);
			GameObject sword = OpenBox(0, 3);
			role.SetRole(2);
			role.skillBar.fillAmount = 0;
			game.Click("SkillBtn");
			Assert.Equal(((int)(WarsongPropsManager.Instance.attackValues[3] * 1.33f)).ToString(), sword.transform.Find("AttackLabel").GetComponent<UILabel>().text);
			// The boost marker is not the lock: the boosted prop still goes onto the monster in front.
			WarsongNPC front = Monsters[0];
			// Setting posId to currNpcPos makes this monster the one in front.
			front.posId = WarsongNPCManager.Instance.currNpcPos;
			game.Drag("Slot_0/Props", PathOf(front.gameObject));
			game.Wait(1);
			Assert.True(Slot(0).GetChild(0).gameObject.activeSelf);
			NoErrors();
		}

		[Fact]
		public void GameOverReviveAgainAndReplay()
		{
			NewGame();
			WarsongRole.Instance.currHp.text = "1";
			WarsongRole.Instance.PlayBeAttacked(10, true);
			game.Wait(3.5f);
			Assert.True(WarsongUI.Instance.gameOverPage.activeSelf);
			Assert.False(WarsongUI.Instance.boxGroup.gameObject.activeSelf);

			WarsongUI.Instance.UpdateCoin(150);
			// Reviving from 150 coins leaves 50, so a revive costs 100; it also restores 100 HP
			// and the board.
			game.Click("ReviveBtn");
			Assert.Equal(50, Coins);
			Assert.Equal("50", Text("CoinLabel"));
			Assert.False(WarsongUI.Instance.gameOverPage.activeSelf);
			Assert.Equal("100", Hp);
			Assert.True(game.Resolve("BoxBtn:19") != null);

			GameObject error = WarsongUI.Instance.gameOverPage.transform.Find("ErrorInfo").gameObject;
			// With 50 and then 0 coins the revive fails and shows the error. AgainBtn and
			// ReplayBtn must each clear it, zero the coins and rebuild the board with 3 opens.
			foreach (string button in new[] { "AgainBtn", "ReplayBtn" })
			{
				WarsongMain.Instance.GameOver();
				game.Wait(3);
				game.Click("ReviveBtn");
				Assert.True(error.activeSelf);
				game.Click(button);
				Assert.False(WarsongUI.Instance.gameOverPage.activeSelf);
				Assert.False(error.activeSelf, button);
				Assert.Equal(0, Coins);
				game.Wait(4);
				Assert.True(game.Resolve("BoxBtn:19") != null, button);
				Assert.Equal("3", Text("BoxCountLabel"));
			}
			NoErrors();
		}
	
		[Fact]
		public void BeatenBossLeadsToTheNextPass()
		{
			NewGame();
			WarsongUI.Instance.UpdateCoin(30);
			WarsongUI.Instance.ShowBoss();
			game.Wait(2);
			WarsongNPC boss = Monsters.Single(n => n.id == 10);
			SetHp(boss, 5, 300);
			OpenBox(0, 0);
			game.Drag("Slot_0/Props", PathOf(boss.gameObject));
			game.Wait(3);
			// Beating the boss saves PassTime 1 and the current coins as GameCoin. BtnNextRound
			// keeps those coins and moves bossIndex to 11.
			Assert.True(WarsongUI.Instance.m_NextRoundPage.activeSelf);
			Assert.Equal("恭喜你通关 1 周目", Text("RoundLabel"));
			Assert.Equal(1, PlayerPrefs.GetInt("PassTime"));
			int coins = Coins;
			Assert.Equal(coins, PlayerPrefs.GetInt("GameCoin"));

			game.Click("BtnNextRound");
			Assert.False(WarsongUI.Instance.m_NextRoundPage.activeSelf);
			Assert.Equal(11, WarsongNPCManager.Instance.bossIndex);
			Assert.Equal(coins, Coins);
			game.Wait(5);
			Assert.True(WarsongMain.Instance.startGame);
			Assert.True(game.Resolve("BoxBtn:19") != null);
			NoErrors();
		}

		[Fact]
		public void KeyASavesOneMorePass()
		{
			NewGame();
			// Key A raises m_PassTime to 1 and saves it with 12 coins and 37 kills, the values the
			// test expects right after NewGame.
			game.Key("A");
			Assert.Equal(1, OBDEVIK.GameDefine.m_PassTime);
			Assert.Equal(1, PlayerPrefs.GetInt("PassTime"));
			Assert.Equal(12, PlayerPrefs.GetInt("GameCoin"));
			Assert.Equal(37, PlayerPrefs.GetInt("KillCount"));
			Assert.Contains("PassTime:1", game.Log);
		}

		[Fact]
		public void OneSoundChannelAndSelfRemovingEffectSpeakers()
		{
			NewGame();
			// The box open and the skill-then-monster click both play on the one SoundSpeaker
			// source, and the later clip replaces the earlier one.
			AudioSource channel = Go("SoundSpeaker").GetComponent<AudioSource>();
			Assert.Equal("bgm_1", Go("BGMusicSpeaker").GetComponent<AudioSource>().clip.name);
			game.Click("Slot_0/BoxBtn");
			Assert.Equal("role_7", channel.clip.name);
			Assert.True(channel.isPlaying);
			game.Click("SkillBtn");
			game.Click(PathOf(Monsters[0].gameObject));
			Assert.Equal("role_6", channel.clip.name);

			// Each effect sound gets its own EffectSoundSpeaker root, which removes itself: two
			// exist at 0.1 s, one at 0.6 s and none at 0.8 s.
			WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.npcClips[3]);
			WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.npcClips[4], 0.2f);
			game.Wait(0.1f);
			Assert.Equal(2, Engine.Roots.Count(r => r.name.StartsWith("EffectSoundSpeaker")));
			game.Wait(0.5f);
			Assert.Single(Engine.Roots, r => r.name.StartsWith("EffectSoundSpeaker"));
			game.Wait(0.2f);
			Assert.DoesNotContain(Engine.Roots, r => r.name.StartsWith("EffectSoundSpeaker"));
		}

		[Fact]
		public void RoomChangePlacesTheTilesAndHiddenTilesPause()
		{
			NewGame();
			GameObject[] bgs = WarsongUI.Instance.bgs;
			Assert.False(bgs[0].activeSelf);
			Transform strip = WarsongUI.Instance.fightBGPage.transform;
			// bgs[1]'s WarsongBgMove must follow the strip: on at x = -904, off at 0, and on
			// again.
			foreach (float x in new[] { -904f, 0f, -904f })
			{
				strip.localPosition = new Vector3(x, 0, 0);
				game.Wait(0.1f);
				Assert.Equal(x != 0, bgs[1].GetComponent<WarsongBgMove>().enabled);
			}

			// moveTotal 14 makes this round end change the room: roomIndex becomes 2, moveTotal
			// becomes 0, and the tiles are laid 904 apart starting from -18.
			WarsongMain.Instance.moveTotal = 14;
			game.Click("RoundBtn");
			game.Wait(8);
			Assert.Equal(2, WarsongNPCManager.Instance.roomIndex);
			Assert.Equal(0, WarsongMain.Instance.moveTotal);
			Assert.True(bgs[0].activeSelf);
			Assert.Equal(new[] { -18f, 886f, 1790f }, bgs.Select(b => b.transform.localPosition.x));
			Assert.Equal("bgExit_0", bgs[1].GetComponent<SpriteRenderer>().sprite.name);
			Assert.Contains(bgs[0].GetComponent<SpriteRenderer>().sprite.name, new[] { "bgExit_2", "bgExit_4" });
			Assert.Equal(-150f, WarsongRole.Instance.roles[0].transform.localPosition.x);
			Assert.True(bgs[0].GetComponent<WarsongBgMove>().enabled);
			NoErrors();
		}
	}
}
