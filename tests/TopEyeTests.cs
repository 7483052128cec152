/*
 * Plays the topeye cup game: start level 1, wait 10 s for the swaps, then lift a cup and check the
 * log, the level and the pages.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TopEyeTests : Play
	{
		// The cup over the coin once the swaps are done: cups snap back to their slots (0 centre, 1 right, 2 left).
		string CupOverCoin(bool right)
		{
			float x = TopEye.Instance.coin.transform.localPosition.x;
			// A coin x over 45 is slot 1 and under -45 is slot 2. A wrong pick is the next slot
			// round, so x = -60 gives Cup3 as right and Cup1 as wrong.
			int slot = x > 45 ? 1 : x < -45 ? 2 : 0;
			return "Cup" + ((right ? slot : (slot + 1) % 3) + 1);
		}

		[Fact]
		public void RightCupRaisesTheLevel()
		{
			Load("topeye");
			game.Click("LevelBtn1");
			Assert.True(Go("CupPage").activeSelf);
			game.Wait(10);
			Assert.True(TopEye.Instance.coin.activeSelf);
			Assert.True(TopEye.Instance.enableClickCup);
			game.Click(CupOverCoin(true));
			game.Wait(2);
			Assert.Contains("选择正确", game.Log);
			game.Wait(5);
			Assert.Equal("2", TopEyeUI.Instance.levelLabel.GetComponent<UILabel>().text);
			NoErrors();
		}

		[Fact]
		public void WrongCupEndsTheGameThenRestartAndBack()
		{
			Load("topeye");
			game.Click("LevelBtn1");
			game.Wait(10);
			game.Click(CupOverCoin(false));
			game.Wait(2);
			Assert.Contains("选择错误", game.Log);
			Assert.True(TopEyeUI.Instance.gameOverPage.activeSelf);
			// Only one cup may be lifted per round.
			game.Click(CupOverCoin(true));
			game.Wait(2);
			Assert.DoesNotContain("选择正确", game.Log);

			game.Click("ReStartBtn");
			Assert.False(TopEyeUI.Instance.gameOverPage.activeSelf);
			Assert.Equal(1, TopEye.Instance.level);
			game.Wait(10);
			Assert.True(TopEye.Instance.enableClickCup);
			// After the restart, a second ReStartBtn click must find no such button.
			game.Click("ReStartBtn");
			Assert.True(game.Resolve("ReStartBtn") == null);

			game.Click(CupOverCoin(false));
			game.Wait(2);
			game.Click("BackBtn");
			Assert.True(TopEyeUI.Instance.startPage.activeSelf);
			Assert.False(TopEyeUI.Instance.cupPage.activeSelf);
			NoErrors();
		}
	}
}
