/*
 * Calls public methods of the UI, hero and monster singletons directly on a freshly started game
 * and checks what they change: background scrolling and the level counter, role list snapping,
 * random box ids, props info textures, hero setup and skins, monster spawning, boss setup and the
 * move to the next level. Each test begins with NewGame and ends by calling NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Public calls that no script makes, called on the running scene.
	public class WarsongPublicCallTests : Play
	{
		[Fact]
		public void UiCalls()
		{
			NewGame();
			WarsongUI ui = WarsongUI.Instance;
			GameObject[] bgs = ui.bgs;
			WarsongNPCManager.Instance.currNpcLevel = 1;
			// Starting from currNpcLevel 1, MoveBg is expected to put the first background at -18
			// + 2712 = 2694, give every background the bgExit_0 sprite and raise the level to 2.
			ui.MoveBg();
			Assert.True(bgs[0].activeSelf);
			Assert.Equal(-18f + 2712f, bgs[0].transform.localPosition.x);
			Assert.All(bgs, b => Assert.Equal("bgExit_0", b.GetComponent<SpriteRenderer>().sprite.name));
			Assert.Equal(2, WarsongNPCManager.Instance.currNpcLevel);

			UIScrollView scroll = ui.selectRolePage.GetComponentInChildren<UIScrollView>(true);
			scroll.transform.localPosition = new Vector3(-300, 0, 0);
			// Releasing RoleBtn_1 with the scroll view at -300 should select index 1 and snap the
			// view to -469. The panel's clip offset moves by the opposite amount, 469, so the
			// visible area stays aligned.
			ui.CheckRoleDragPos("RoleBtn_1", scroll);
			Assert.Equal(1, ui.currSelectRoleIndex);
			Assert.Equal(-469f, scroll.transform.localPosition.x);
			Assert.Equal(new Vector2(469, 0), scroll.GetComponent<UIPanel>().clipOffset);

			// UpdateBoxIdX is random, so 200 draws are sampled, and every id must fall in 0 to 7
			// with 5 left out.
			Assert.All(Enumerable.Range(0, 200).Select(_ => ui.UpdateBoxIdX()), id => Assert.Contains(id, new[] { 0, 1, 2, 3, 4, 6, 7 }));

			// Id 4 loads the texture named propsInfo_4, and hiding the info clears the texture to
			// null.
			ui.ShowPropsInfo(true, 4);
			Assert.Equal("propsInfo_4", ui.propsInfoTex.mainTexture.name);
			ui.ShowPropsInfo(false, 0);
			Assert.Null(ui.propsInfoTex.mainTexture);

			// Role type 1 is expected to switch on the SP_QiShi effect under the effect root.
			WarsongEffectManager.Instance.ShowRoleSPEff(1);
			Assert.True(WarsongEffectManager.Instance.effectRoot.transform.Find("SP_QiShi").gameObject.activeSelf);
			NoErrors();
		}

		[Fact]
		public void RoleCalls()
		{
			NewGame();
			WarsongRole role = WarsongRole.Instance;
			// Role type 2 starts at 150 hit points on both labels and uses the spine animation of
			// LeadRole_2 under RoleGameObject.
			role.SetRole(2);
			Assert.Equal(2, role.roleType);
			Assert.Equal("150", Hp);
			Assert.Equal("/ 150", role.maxHp.text);
			Assert.Same(Go("RoleGameObject/LeadRole_2").GetComponent<Spine.Unity.SkeletonAnimation>(), role.roleSA);
			role.SetRoleSkin("gold");
			Assert.Equal("gold", role.roleSA.skeleton.Skin.Name);
			NoErrors();
		}

		[Fact]
		public void NpcCalls()
		{
			NewGame();
			// UpdateNpc adds one to three monsters, and the count field and the children under
			// Npcs must grow by the same amount.
			int count = WarsongNPCManager.Instance.currNpcCount, children = Npcs.childCount;
			WarsongNPCManager.Instance.UpdateNpc();
			int added = WarsongNPCManager.Instance.currNpcCount - count;
			Assert.InRange(added, 1, 3);
			Assert.Equal(children + added, Npcs.childCount);
			WarsongNPC pooled = WarsongNPC.Instance;
			Assert.Equal(0, pooled.posId);

			// NPCInit(true) makes the pooled monster at position 0 a boss with 30 hit points,
			// playing Idle; the max label carries a leading space.
			pooled.NPCInit(true);
			Assert.True(pooled.isBoss);
			Assert.Equal("30", pooled.currHpLabel.text);
			Assert.Equal(" 30", pooled.maxHpLabel.text);
			Assert.Equal("Idle", pooled.npcSA.state.GetCurrent(0).Animation.Name);
			Assert.InRange(pooled.UpdateAttackType(), 1, 3);
			// At level 4, with hp dropped to 9, the attack type becomes 4 instead of the usual 1
			// to 3.
			WarsongMain.Instance.currLevel = 4;
			pooled.currHpLabel.text = "9";
			Assert.Equal(4, pooled.UpdateAttackType());

			// With a boss as the last woken monster, NextLevelGame only levels the props up.
			OpenBox(0, 2);
			// In the boss case the hp group and the round button hide, and after 2.1 s the props
			// opened in slot 0 is at level 2.
			WarsongMain.Instance.NextLevelGame();
			Assert.False(pooled.npcHpGroup.activeSelf);
			Assert.False(WarsongUI.Instance.roundBtn.activeSelf);
			game.Wait(2.1f);
			Assert.Equal("2", Slot(0).GetChild(1).Find("LevelLabel").GetComponent<UILabel>().text);
			pooled.isBoss = false;
			// In the non-boss case, after 4.1 s the round button returns, MoveBG is back at x 0
			// and the opened box count is reset to 0.
			WarsongMain.Instance.NextLevelGame();
			game.Wait(4.1f);
			Assert.True(WarsongUI.Instance.roundBtn.activeSelf);
			Assert.Equal(0f, WarsongUI.Instance.fightBGPage.transform.Find("MoveBG").localPosition.x);
			Assert.Equal(0, WarsongMain.Instance.currOpenBoxCount);
			NoErrors();
		}
	}
}
