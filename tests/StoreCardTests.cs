using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class StoreCardTests : Play
	{
		readonly ITestOutputHelper o;
		public StoreCardTests(ITestOutputHelper o) { this.o = o; }

		void Card(int slot, int id) { WarsongStoreManager.Instance.cards[slot - 1].GetComponent<UITexture>().mainTexture = WarsongStoreManager.Instance.cardSkillTexs[id]; }

		[Fact]
		public void Explore()
		{
			Load("warsong");
			game.Click("StartBtn");
			game.Wait(6);
			Card(1, 0); Card(2, 1); Card(3, 8); Card(4, 9);
			game.Drag("CardGroup/MagicCard_1", "Monster_7");
			game.Drag("CardGroup/MagicCard_2", "LeadRole");
			game.Click("Slot_0/BoxBtn");
			game.Wait(1);
			game.Drag("CardGroup/MagicCard_3", "Slot_0/Props");
			game.Wait(2);
			o.WriteLine("pos " + WarsongStoreManager.Instance.cardPosCount);
			o.WriteLine(game.Look("CardGroup"));
			o.WriteLine(game.Look("NpcGroup"));
			o.WriteLine(game.Look("Slot_0"));
			o.WriteLine(game.Look("RoleHud"));
			WarsongUI.Instance.ShowBoss();
			game.Wait(2);
			o.WriteLine(game.Look("NpcGroup"));
			foreach (var l in game.Log) o.WriteLine(l);
		}
	}
}
