/*
 * Tests the store and the four-card hand after NewGame. Card writes a card id into a hand slot by
 * swapping its texture, and Play drags that slot onto a target. A played card disables its slot,
 * and a later buy fills that slot again. Hand slots are 1-based, as in the MagicCard_<slot> names,
 * while cards is 0-based.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoreCardTests : Play
	{
		WarsongStoreManager Store => WarsongStoreManager.Instance;

		UITexture Hand(int slot) { return Store.cards[slot - 1].GetComponent<UITexture>(); }
		void Card(int slot, int id) { Hand(slot).mainTexture = Store.cardSkillTexs[id]; }
		void SetCoins(int n) { WarsongUI.Instance.coinCount = n; WarsongUI.Instance.UpdateCoin(0); }
		void Play(int slot, string target) { game.Drag("CardGroup/MagicCard_" + slot, target); }

		// The first monster on the strip, as a path the driver resolves.
		string Monster()
		{
			return Monsters.Length > 0 ? PathOf(Monsters[0].gameObject) : null;
		}

		[Fact]
		public void StoreShowsACardAndBuysItIntoTheFreedSlot()
		{
			NewGame();
			// Playing card 1 on the hero frees slot 2 for the card that is bought next.
			Card(2, 1);
			Play(2, "LeadRole");
			Assert.False(Hand(2).enabled);
			SetCoins(25);
			game.Click("StoreBtn");
			Assert.False(WarsongUI.Instance.boxGroup.gameObject.activeSelf);
			Assert.Equal(Store.cardSkillNames[0], Text("CardInfo2/Name"));
			game.Click("StoreCards/MagicCard_5");
			Assert.Equal("绝对攻击", Text("CardInfo2/Name"));
			Assert.Equal(Store.cardSkillInfos[5], Text("CardInfo2/Info"));
			game.Click("BuyBtn");
			// Expected coins are 25 minus card 5's price, checked in both the count and the label.
			int left = 25 - Store.cardPrices[5];
			Assert.Equal(left, Coins);
			Assert.Equal(left.ToString(), Text("CoinLabel"));
			Assert.True(Hand(2).enabled);
			Assert.Equal("card_5", Hand(2).mainTexture.name);
			Assert.True(Hand(1).enabled && Hand(3).enabled && Hand(4).enabled);
			game.Click("CloseBtn");
			Assert.True(WarsongUI.Instance.boxGroup.gameObject.activeSelf);
			NoErrors();
		}

		// Slot-full wins over missing coins; a refused buy costs nothing; an emptied slot is freed once.
		[Fact]
		public void BuyIsRefusedForAFullHandThenForTooFewCoins()
		{
			NewGame();
			game.Click("StoreBtn");
			game.Click("StoreCards/MagicCard_3");
			// A fresh hand has no free slot, so the first buy fails on that before coins are
			// considered.
			game.Click("BuyBtn");
			Assert.Equal("卡槽已满", Text("StorePage/ErrorInfo"));
			game.Click("CloseBtn");
			Assert.Null(game.Resolve("StorePage/ErrorInfo"));

			Card(1, 1);
			Play(1, "LeadRole");
			// One coin short with slot 1 free: the coin error shows, coins stay at price - 1, and
			// slot 1 stays empty.
			SetCoins(Store.cardPrices[3] - 1);
			game.Click("StoreBtn");
			game.Click("StoreCards/MagicCard_3");
			game.Click("BuyBtn");
			Assert.Equal("金币不足", Text("StorePage/ErrorInfo"));
			Assert.Equal(Store.cardPrices[3] - 1, Coins);
			Assert.False(Hand(1).enabled);
			game.Click("CloseBtn");

			// The emptied slot holds no card: playing it again must not free a second slot.
			Play(1, "LeadRole");
			// With 2 × price coins, the first buy fills slot 1 and the second is refused as full,
			// which leaves one price. If the replay had freed a second slot, both buys would pass
			// and leave 0.
			SetCoins(2 * Store.cardPrices[3]);
			game.Click("StoreBtn");
			game.Click("StoreCards/MagicCard_3");
			game.Click("BuyBtn");
			game.Click("BuyBtn");
			Assert.Equal(Store.cardPrices[3], Coins);
			Assert.Equal("卡槽已满", Text("StorePage/ErrorInfo"));
		}

		[Fact]
		public void CardsActOnAMonsterTheHeroAndAProp()
		{
			NewGame();
			Card(1, 2); Card(2, 0); Card(3, 5); Card(4, 8);
			string m = Monster();
			Transform monster = Go(m).transform;
			float x = monster.localPosition.x;
			// Card 2 leaves the monster still at 0.5 s and has moved it by 1.5 s.
			Play(1, m);
			game.Wait(0.5f);
			Assert.Equal(x, monster.localPosition.x);
			game.Wait(1);
			Assert.NotEqual(x, monster.localPosition.x);

			Play(2, m);
			Assert.Equal("1", monster.GetComponent<WarsongNPC>().currHpLabel.text);
			Assert.True(monster.GetComponent<WarsongNPC>().isSheep);

			UITexture prop = OpenBox(0, 5).GetComponent<UITexture>();
			// Card 5 on the hero turns the slot-0 prop into props_3. Card 8 on that prop takes it
			// to level 5 with LevelMax and hides the star row.
			Play(3, "LeadRole");
			Assert.Equal("props_3", prop.mainTexture.name);
			Play(4, "Slot_0/Props");
			Assert.Equal("5", Text("Slot_0/Props/LevelLabel"));
			Assert.True(game.Resolve("Slot_0/Props/LevelMax") != null);
			Assert.False(Slot(0).GetChild(1).GetChild(2).gameObject.activeSelf);   // the star row

			Assert.Equal(4, Store.cardPosCount);
			for (int s = 1; s <= 4; s++) Assert.False(Hand(s).enabled);
			NoErrors();
		}

		[Fact]
		public void BossesRefuseSheepSwapScarecrowAndJudgement()
		{
			NewGame();
			WarsongUI.Instance.ShowBoss();
			game.Wait(2);
			WarsongNPC boss = Go("NpcGroup/Monster_10").GetComponent<WarsongNPC>();
			SetHp(boss, 100, 300);   // below half, so card 9 would kill it
			Vector3 at = boss.transform.localPosition;
			// Cards 0, 2, 3 and 9 are each refused: the card stays enabled and snaps home, and the
			// boss keeps its HP, form and place. No slot is freed.
			int[] ids = { 0, 2, 3, 9 };
			for (int s = 1; s <= 4; s++) {
				Card(s, ids[s - 1]);
				Vector3 home = Store.cards[s - 1].transform.localPosition;
				Play(s, "NpcGroup/Monster_10");
				Assert.True(Hand(s).enabled);
				Assert.Equal(home, Store.cards[s - 1].transform.localPosition);
			}
			game.Wait(2);
			Assert.Equal("100", boss.currHpLabel.text);
			Assert.False(boss.isSheep || boss.isScarecrow);
			Assert.Equal(at, boss.transform.localPosition);
			Assert.Equal(0, Store.cardPosCount);
			NoErrors();
		}

		[Fact]
		public void JudgementKillsOnlyAMonsterBelowHalf()
		{
			NewGame();
			Card(1, 9); Card(2, 9);
			string m = Monster();
			WarsongNPC npc = Go(m).GetComponent<WarsongNPC>();
			// 31 of 62 is exactly half and survives card 9, while 30 of 62 is below half and dies.
			// npc == null relies on Unity's destroyed-object equality.
			SetHp(npc, 31, 62);
			Play(1, m);
			game.Wait(2);
			Assert.Equal("31", npc.currHpLabel.text);
			SetHp(npc, 30, 62);
			Play(2, m);
			game.Wait(2);
			Assert.True(npc == null);
			Assert.Equal(1, WarsongMain.Instance.m_KillCount);
			Assert.True(Coins >= 10);
			NoErrors();
		}

		[Fact]
		public void ScarecrowTurnsBackOnTheFourthRound()
		{
			NewGame();
			Card(1, 3);
			string m = Monster();
			WarsongNPC npc = Go(m).GetComponent<WarsongNPC>();
			Play(1, m);
			Assert.True(npc.isScarecrow);
			Assert.Equal("scarecrow", npc.npcSA.skeletonDataAsset.name);
			// The check comes before each click, so the monster is still a scarecrow when the
			// fourth round starts and turns back only after it ends.
			for (int round = 1; round <= 4; round++) {
				Assert.True(npc.isScarecrow);
				game.Click("RoundBtn");
				game.Wait(8);
			}
			Assert.False(npc.isScarecrow);
			Assert.Equal("monster_" + npc.id, npc.npcSA.skeletonDataAsset.name);
			NoErrors();
		}

		[Fact]
		public void HoldingACardOrAPropShowsItsInfo()
		{
			NewGame();
			Card(3, 6);
			// Info panels last only while the card or prop is held.
			game.Press("CardGroup/MagicCard_3");
			Assert.Equal(Store.cardSkillNames[6], Text("CardInfo/MFK1/Label_1"));
			game.Release();
			Assert.False(WarsongUI.Instance.cardInfo.activeSelf);

			OpenBox(0, 1);
			game.Press("Slot_0/Props");
			Assert.True(WarsongUI.Instance.propsInfoTex.gameObject.activeSelf);
			Assert.Equal("propsInfo_1", WarsongUI.Instance.propsInfoTex.mainTexture.name);
			game.Release();
			Assert.False(WarsongUI.Instance.propsInfoTex.gameObject.activeSelf);
			NoErrors();
		}
	}
}
