/*
 * Routes NGUI input for the game's buttons by GameObject name. Start attaches click handlers to
 * the btns, roleSelectBtns and storeBtns arrays, and press handlers to cardBtns and propsBtns, so
 * card and prop info shows while held and hides on release. Each handler switches on the button
 * name and calls into other singletons such as WarsongUI, WarsongMain, WarsongStoreManager and
 * WarsongSound. The store keeps the last selected card number in index, and BuyBtn prices and buys
 * that card. The start buttons either wipe or restore PlayerPrefs progress before calling
 * StartGame.
 */
using UnityEngine;

using System;

public class WarsongOnClick : MonoBehaviour
{
	public static WarsongOnClick Instance;

	public GameObject[] btns;
	public GameObject[] roleSelectBtns;
	public GameObject[] storeBtns;
	public GameObject[] cardBtns;
	public GameObject[] propsBtns;
	/// <summary>
	/// Card chosen in the store; a MagicCard_N click sets it, and it starts at 0, so buying before
	/// any selection targets card 0.
	/// </summary>
	private int index = 0;

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	void Start ()
	{
		foreach (GameObject obj in btns) {
			// Assignment with = replaces any earlier onClick delegate on the listener instead of
			// adding to it.
			UIEventListener.Get (obj).onClick = ButtonClick;
		}

		foreach (GameObject obj in roleSelectBtns) {
			UIEventListener.Get (obj).onClick = RoleSelectBtnClick;
		}

		foreach (GameObject obj in storeBtns) {
			UIEventListener.Get (obj).onClick = StoreBtnClick;
		}

		foreach (GameObject obj in cardBtns) {
			UIEventListener.Get (obj).onPress = CardButtonPress;
		}

		foreach (GameObject obj in propsBtns) {
			UIEventListener.Get (obj).onPress = PropsButtonPress;
		}
	}

	void RoleSelectBtnClick (GameObject button)
	{
		switch (button.name) {
		case "RoleBtn_0":
			WarsongUI.Instance.ShowSetRoleInfo (0);
			break;
		case "RoleBtn_1":
			WarsongUI.Instance.ShowSetRoleInfo (1);
			break;
		}
	}

	void StoreBtnClick (GameObject button)
	{
		string name = button.name;
		WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
		switch (name) {
		case "BuyBtn":
			// Buying needs enough coin and a free card slot, and costs the card's price.
			if (WarsongUI.Instance.coinCount >= WarsongStoreManager.Instance.cardPrices [index] && WarsongStoreManager.Instance.cardPosCount > 0) {
				WarsongUI.Instance.coinCount -= WarsongStoreManager.Instance.cardPrices [index];
				WarsongUI.Instance.UpdateCoin (0);
				WarsongStoreManager.Instance.cardPosCount -= 1;
				WarsongStoreManager.Instance.UpdateCard (index);
			} else {
				// When both checks fail, the full-slot message wins over the coin message.
				if (WarsongStoreManager.Instance.cardPosCount == 0) {
					WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").GetComponent<UILabel> ().text = "卡槽已满";
					WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").gameObject.SetActive (true);
				} else {
					WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").GetComponent<UILabel> ().text = "金币不足";
					WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").gameObject.SetActive (true);
				}
			}
			break;
		case "StoreBtn":
			button.transform.parent.GetComponent<Animator> ().Play ("StorePage");
			WarsongUI.Instance.ShowCardInfo (0, true, 1);
			WarsongUI.Instance.boxGroup.gameObject.SetActive (false);
			break;
		case "CloseBtn":
			WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").GetComponent<UILabel> ().text = string.Empty;
			WarsongUI.Instance.fightPage.transform.Find ("StorePage/ErrorInfo").gameObject.SetActive (false);
			button.transform.parent.parent.GetComponent<Animator> ().Play ("StoreClose");
			WarsongUI.Instance.boxGroup.gameObject.SetActive (true);
			break;
		}
		// Checked after the switch for any name: MagicCard_3 splits to "3", so index becomes 3. A
		// name without a number after the underscore throws.
		if (name.Contains ("MagicCard_")) {
			index = int.Parse (name.Split ('_') [1]);
			WarsongUI.Instance.ShowCardInfo (index, true, 1);
		}
	}

	void ButtonClick (GameObject button)
	{
		switch (button.name) {
		case "RoundBtn":
			WarsongUI.Instance.roundBtn.SetActive (false);
			// The button is hidden on every click, but the round only ends when its texture is
			// Btn_end5.
			if (WarsongUI.Instance.roundBtn.GetComponent<UITexture> ().mainTexture.name == "Btn_end5") {
				WarsongMain.Instance.StopShowRoundBtn ();
				WarsongMain.Instance.m_CanClickRoundOver = false;
				WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
				WarsongMain.Instance.StopAttackNpc ();
			}
			break;
		case "BoxBtn":
			WarsongMain.Instance.OpenBox (button);
			break;
		case "SkillBtn":
			WarsongRole.Instance.OnRoleSkill ();
			break;
		case "ReplayBtn":
			// ReplayBtn and AgainBtn both zero totalCoin before ReSetGame; only AgainBtn plays the
			// click sound.
			WarsongMain.Instance.totalCoin = 0;
			WarsongMain.Instance.ReSetGame ();
			button.transform.parent.Find ("ErrorInfo").gameObject.SetActive (false);
			WarsongUI.Instance.boxGroup.gameObject.SetActive (true);
			break;
		case "LevelNum1":
			WarsongUI.Instance.levelPage.SetActive (false);
			WarsongUI.Instance.ShowSelectRolePage ();
			WarsongMain.Instance.currLevel = 0;
			break;
		case "StartBtn":
			// StartBtn and RestartGameBtn do the same thing: clear all saved keys, zero the pass
			// count, put bossIndex back to 10 and zero both kill labels.
			PlayerPrefs.DeleteAll ();
			OBDEVIK.GameDefine.m_PassTime = 0;
			WarsongNPCManager.Instance.bossIndex = 10;
			WarsongUI.Instance.npcDieTotalLabel.text = "0";
			WarsongUI.Instance.npcDieTotalLabel2.text = "0";
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			WarsongMain.Instance.StartGame ();
			break;
		case "RestartGameBtn":
			PlayerPrefs.DeleteAll ();
			OBDEVIK.GameDefine.m_PassTime = 0;
			WarsongNPCManager.Instance.bossIndex = 10;
			WarsongUI.Instance.npcDieTotalLabel.text = "0";
			WarsongUI.Instance.npcDieTotalLabel2.text = "0";
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			WarsongMain.Instance.StartGame ();
			break;
		case "ContinueGameBtn":
			// GetInt returns 0 for a missing key, so bossIndex becomes 10 plus the saved passes:
			// two passes give 12.
			OBDEVIK.GameDefine.m_PassTime = PlayerPrefs.GetInt ("PassTime");
			WarsongNPCManager.Instance.bossIndex = 10 + OBDEVIK.GameDefine.m_PassTime;
			if (!PlayerPrefs.HasKey ("KillCount")) {
				// Seeds a kill count when none is saved: passes times a random 37 to 39, so two
				// passes give 74 to 78.
				PlayerPrefs.SetInt ("KillCount", OBDEVIK.GameDefine.m_PassTime * UnityEngine.Random.Range (37, 40));
			}
			WarsongMain.Instance.m_KillCount = PlayerPrefs.GetInt ("KillCount");
			WarsongUI.Instance.npcDieTotalLabel.text = WarsongMain.Instance.m_KillCount.ToString ();  
			WarsongUI.Instance.npcDieTotalLabel2.text = WarsongMain.Instance.m_KillCount.ToString ();
			WarsongMain.Instance.totalCoin = PlayerPrefs.GetInt ("GameCoin");
			WarsongUI.Instance.UpdateCoin (WarsongMain.Instance.totalCoin);
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			WarsongMain.Instance.StartGame ();
			break;
		case "Box_1":
			WarsongUI.Instance.ShowPropsCard (1);
			break;
		case "Box_2":
			WarsongUI.Instance.ShowPropsCard (2);
			break;
		case "Box_3":
			WarsongUI.Instance.ShowPropsCard (3);
			break;
		case "OkBtn":
			WarsongUI.Instance.CloseSetRoleInfo ();
			break;
		case "LvBtn_0":
			WarsongUI.Instance.SelectLevel (0);
			break;
		case "LvBtn_1":
			WarsongUI.Instance.SelectLevel (1);
			break;
		case "LvBtn_2":
			WarsongUI.Instance.SelectLevel (2);
			break;
		case "ReviveBtn":
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			// Reviving costs 100 coin. Without enough the sibling ErrorInfo is shown.
			if (WarsongUI.Instance.coinCount >= 100) {
				WarsongUI.Instance.coinCount -= 100;
				WarsongUI.Instance.UpdateCoin (0);
				WarsongMain.Instance.ReviveGame ();
				WarsongUI.Instance.boxGroup.gameObject.SetActive (true);
			} else {
				button.transform.parent.Find ("ErrorInfo").gameObject.SetActive (true);
			}
			break;
		case "AgainBtn":
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			WarsongMain.Instance.totalCoin = 0;
			WarsongMain.Instance.ReSetGame ();
			button.transform.parent.Find ("ErrorInfo").gameObject.SetActive (false);
			WarsongUI.Instance.boxGroup.gameObject.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Same name and texture parsing as PropsButtonPress, but with no sound, and it calls
	/// ShowPropsInfo with the bool first.
	/// </summary>
	void ButtonPress (GameObject button, bool isPress)
	{
		string name = button.name;
		string[] nameParts = name.Split ('_');
		string nameType = nameParts [0];
		if (nameType != "Props") {
			return;
		}
		if (isPress) {
			int idx = int.Parse (button.GetComponent<UITexture> ().mainTexture.name.Split ('_') [1]);
			WarsongUI.Instance.ShowPropsInfo (true, idx);
		} else {
			WarsongUI.Instance.ShowPropsInfo (false, 0);
		}
	}

	void CardButtonPress (GameObject button, bool isPress)
	{
		string name = button.name;
		string[] nameParts = name.Split ('_');
		string nameType = nameParts [0];
		// Only names whose part before the first underscore is MagicCard get through.
		if (nameType != "MagicCard") {
			return;
		}
		if (isPress) {
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			// The number after the first underscore in the texture name picks the card: a texture
			// named X_5 yields 5. A name without an underscore throws.
			int idx = int.Parse (button.GetComponent<UITexture> ().mainTexture.name.Split ('_') [1]);
			WarsongUI.Instance.ShowCardInfo (idx, true, 0);
		} else {
			WarsongUI.Instance.ShowCardInfo (0, false, 0);
		}
	}

	void PropsButtonPress (GameObject button, bool isPress)
	{
		string name = button.name;
		string[] nameParts = name.Split ('_');
		string nameType = nameParts [0];
		if (nameType != "Props") {
			return;
		}
		if (isPress) {
			WarsongSound.Instance.PlaySound (WarsongSound.Instance.roleClips [6]);
			int idx = int.Parse (button.GetComponent<UITexture> ().mainTexture.name.Split ('_') [1]);
			// Release always hides with index 0, whatever was shown.
			WarsongUI.Instance.ShowPropsInfo (idx, true);
		} else {
			WarsongUI.Instance.ShowPropsInfo (0, false);
		}
	}
}
