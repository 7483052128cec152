/*
 * Drives the warsong scene from the level list, through choosing a role and setting its props,
 * into a fight, and checks what the UI shows at each step. Drop, Tex and Note wrap the object
 * paths, so each check reads like player input. The second test checks that a level waits for all
 * five targets, and that the chosen set is stored and drawn again.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RoleSetupTests : Play
	{
		/// <summary>
		/// from and to are the 1-based slot numbers in the names, so Drop(1, 3, 5) drags
		/// SelectProps_3's icon onto TargetProps_5 of RoleInfo_1.
		/// </summary>
		void Drop(int role, int from, int to)
		{
			game.Drag("RoleInfo_" + role + "/SelectProps_" + from + "/PropsIcon", "RoleInfo_" + role + "/TargetProps_" + to);
		}

		/// <summary>
		/// Gives null when there is no texture, tested through Unity's Object-to-bool conversion.
		/// </summary>
		string Tex(string path) { UITexture t = Go(path).GetComponent<UITexture>(); return t.mainTexture ? t.mainTexture.name : null; }
		bool Note() { return Go("SelectRolePage/NoteLabel").GetComponent<UILabel>().enabled; }

		[Fact]
		public void ChosenRoleAndPropsLeadThroughTheBoxesIntoTheFight()
		{
			Load("warsong");
			game.Click("LevelNum1");
			Assert.False(WarsongUI.Instance.levelPage.activeSelf);
			Assert.True(WarsongUI.Instance.selectRolePage.activeSelf);
			game.Click("RoleBtn_1");
			Assert.True(Go("RoleInfo_1").activeSelf);
			Assert.False(WarsongUI.Instance.selectRolePage.activeSelf);
			// Role 1 comes with two targets set; three more fill it.
			for (int k = 1; k <= 3; k++) Drop(1, k, k + 2);
			// The k = 3 drop put SelectProps_3 on TargetProps_5 (3 + 2), and its source icon is
			// switched off.
			Assert.Equal("props_2", Tex("RoleInfo_1/TargetProps_5/Icon"));
			Assert.False(Go("RoleInfo_1/SelectProps_3/PropsIcon").GetComponent<UITexture>().enabled);
			game.Click("OkBtn");
			Assert.Equal("props_0", Tex("RoleBtn_1/PropsBg_3/Icon"));
			game.Click("LvBtn_2");
			Assert.False(Note());
			game.Wait(1.2f);
			Assert.False(WarsongUI.Instance.selectRolePage.activeSelf);
			Assert.Equal(2, WarsongMain.Instance.fightLv);
			game.Wait(2.5f);
			Assert.Equal("sp_1", Tex("SkillBtn"));
			Animator mask = WarsongUI.Instance.startGamePage.GetComponent<Animator>();
			for (int b = 1; b <= 3; b++) {
				Assert.False(WarsongUI.Instance.roundBtn.activeSelf);
				game.Click("Box_" + b);
				game.Wait(0.6f);
				Assert.True(Go("daoju_" + b).GetComponent<UITexture>().enabled);
			}
			Assert.True(mask.GetCurrentAnimatorStateInfo(0).IsName("CloseMask"));
			Assert.True(WarsongUI.Instance.roundBtn.activeSelf);

			// The fight runs as the chosen role: 200 HP, its own cap and its own skill.
			game.Click("StartBtn");
			game.Wait(6);
			WarsongRole role = WarsongRole.Instance;
			Assert.Equal("200", Text("CurrHp"));
			// With poisoning8Count at 1 and every attack count at 3, ending the round must cost
			// exactly 10 HP, from 200 to 190.
			role.poisoning8Count = 1;
			foreach (WarsongNPC n in Monsters) n.attackCountLabel.text = "3";
			game.Click("RoundBtn");
			Assert.Equal("190", Text("CurrHp"));
			game.Wait(5);
			Object.Instantiate(WarsongNPCManager.Instance.collects[1]).transform.position = role.roles[0].transform.position;
			game.Wait(0.2f);
			Assert.Equal("200", Text("CurrHp"));
			// With HP forced to 100 and an empty bar, role 1's skill adds 30.
			role.currHp.text = "100";
			role.skillBar.fillAmount = 0;
			game.Click("SkillBtn");
			Assert.Equal("130", Text("CurrHp"));
			// The altar heals past role 0's 100, up to the role's own cap.
			GameObject altar = OpenBox(0, 4);
			int heal = int.Parse(altar.transform.Find("AttackLabel").GetComponent<UILabel>().text);
			game.Drag("Slot_0/Props", "LeadRole");
			Assert.Equal((130 + heal).ToString(), Text("CurrHp"));
			NoErrors();
		}

		// The level waits for all five props; they are kept by texture (a drop on a filled target swaps).
		[Fact]
		public void LevelNeedsAllFivePropsAndKeepsThemByTexture()
		{
			Load("warsong");
			game.Click("LevelNum1");
			game.Click("RoleBtn_0");
			// The drops go 1 to 5, 2 to 4, 3 to 3 and 4 to 2, which leaves target 1 empty, so the
			// level shows the note and stays on the page.
			for (int k = 1; k <= 4; k++) Drop(0, k, 6 - k);
			game.Click("OkBtn");
			game.Click("LvBtn_1");
			Assert.True(Note());
			game.Wait(1.5f);
			Assert.True(WarsongUI.Instance.selectRolePage.activeSelf);

			game.Click("RoleBtn_0");
			Drop(0, 5, 2);   // props_2 onto props_4: they swap
			Assert.Equal("props_4", Tex("RoleInfo_0/SelectProps_5/PropsIcon"));
			// Target 1 gets the props_4 that was swapped back, completing ids 4, 2, 3, 5, 0.
			// roleTargetProps is indexed [role, target - 1].
			Drop(0, 5, 1);
			game.Click("OkBtn");
			Assert.False(Note());
			game.Click("LvBtn_1");
			Assert.False(Note());
			int[] ids = { 4, 2, 3, 5, 0 };
			for (int i = 0; i < 5; i++) Assert.Equal(ids[i], WarsongData.Instance.roleTargetProps[0, i]);
			game.Wait(1.5f);
			Assert.False(WarsongUI.Instance.selectRolePage.activeSelf);

			WarsongUI.Instance.ShowSelectRolePage();
			for (int i = 0; i < 5; i++) Assert.Equal("props_" + ids[i], Tex("RoleBtn_0/PropsBg_" + (i + 1) + "/Icon"));
			NoErrors();
		}
	}
}
