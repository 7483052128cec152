// The Warsong scene: the card battler's NGUI pages, fight strip, box grid, store, role setup, effects, sounds and prefabs,
// built in code with blank placeholder art. Layout (UI Root local = screen pixels, screen x -480..480, y -320..320):
//   fight strip y 150..330: hero collider x -430..-330, monster slot p at x p*130-230 (minus 130 per step walked);
//   box grid 4 rows x 5 (x -475..15, y -245..145); right column: SkillBtn, StoreBtn, RoundBtn, hand cards (y -250);
//   title buttons over the empty strip at launch; pages that can show beside the fight are placed apart, off screen:
//   role setup left (x around -1400), store right (x around 1300, y -500), game over y -700, next round y -1000.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using static Host.SceneParts;

namespace Host {
	/// <summary>
	/// Builds the whole Warsong battle scene from code under one inactive root. Placeholder
	/// textures, clips, skeleton assets and sprites come first, then the UI hierarchy page by page.
	/// Next comes an inactive holder of monster, pickup and effect prefabs, and finally one Warsong
	/// object whose manager components receive every reference by field assignment. The root is
	/// switched on only at the very end, after all fields are filled. Positions are chosen so that
	/// pages which can be open together don't overlap on screen, and so that hit-testing reaches
	/// the intended widget. Names and child orders matter, since the game code looks many objects
	/// up by name or child index.
	/// </summary>
	public static class WarsongScene {
		static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }   // 0.5 s
		static SkeletonDataAsset Asset(string name) {
			// Named so that Look's skeleton= field shows which asset a skeleton uses.
			var a = ScriptableObject.CreateInstance<SkeletonDataAsset>();
			a.name = name;
			return a;
		}
		/// <summary>
		/// Fills slot i with make(i) in index order, so factories that add objects create them in
		/// that same order.
		/// </summary>
		static T[] Arr<T>(int n, Func<int, T> make) {
			var a = new T[n];
			for (int i = 0; i < n; i++) a[i] = make(i);
			return a;
		}

		static Animator Anim(GameObject go, params string[] states) {
			Animator a = go.AddComponent<Animator>();
			// One clip per state name, each one second long; only the controller's clip list is
			// filled.
			a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = Arr(states.Length, i => new AnimationClip { name = states[i], length = 1 }) };
			return a;
		}

		static SkeletonAnimation Skel(GameObject go, SkeletonDataAsset asset, Material mat = null) {
			// The renderer is added before the skeleton, and its material is set only when one is
			// given, as for monsters.
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			if (mat != null) r.material = mat;
			SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
			s.skeletonDataAsset = asset;
			return s;
		}

		static ExampleDragDropItem Drag(GameObject go) {
			ExampleDragDropItem d = go.AddComponent<ExampleDragDropItem>();
			// Restriction.None lets a drag begin in any direction; prefab is a field of
			// ExampleDragDropItem and stays empty.
			d.restriction = UIDragDropItem.Restriction.None;
			d.prefab = null;
			return d;
		}

		// Every effectRoot child the code names (ShowNpcAttackEff's Split('1') gives the "...2" names).
		static readonly string[] EffectNames = {
			"ZY_HY_1", "ZY_HY_2", "ZYGJ_WL_1", "ZYGJ_WL_2", "HF_XiePing_1", "HF_XiePing_2", "ZY_HuDun_1", "ZY_HuDun_2",
			"SP_ZhuJiao", "SP_QiShi", "GWGJ_1", "GWGJ_2", "MISS", "MFK_FanShan", "MFK_XiXie2", "MFK_CaiJieZhiQian",
			"NPC_GJ_ZhiZhu1", "NPC_GJ_BianFu1", "NPC_GJ_BianFu2", "NPC_GJ_ShiTouRen1", "NPC_GJ_ShiTouRen2", "NPC_GJ_KuLou1", "NPC_GJ_KuLou2",
			"NPC_GJ_YouLing1", "NPC_GJ_YouLing2", "NPC_GJ_XueLang1", "NPC_GJ_XueLang2", "NPC_GJ_XueLang3", "NPC_GJ_ShouRen1", "NPC_GJ_ShouRen2",
			"NPC_GJ_ShiLaiMu1", "NPC_GJ_ShiLaiMu2", "NPC_GJ_DuShe1", "NPC_GJ_DuShe2", "NPC_GJ_DuShe3", "NPC_GJ_XiYiRen1", "NPC_GJ_XiYiRen2",
		};

		// Fight frame: the parent of fightBGPage and RoleGameObject, and effectRoot, sit at this UI Root position.
		const float FightX = -230, FightY = -110;

		public static GameObject Build() {
			var root = new GameObject("Warsong Scene");
			root.SetActive(false);

			// ---- assets ----
			Texture2D[] propsTexs = Arr(10, i => T("props_" + i));
			Texture2D[] propsInfoTexs = Arr(10, i => T("propsInfo_" + i));
			Texture2D[] cardTexs = Arr(10, i => T("card_" + i));
			Texture2D[] skillTexs = Arr(20, i => T("skill_" + i));
			Texture2D[] stateTexs = Arr(7, i => T("stateIcon" + i));
			Texture2D[] openBoxTexs = Arr(3, i => T("openBox_" + i));
			Texture2D[] roundBtnTexs = { T("Btn_end5") };
			Texture2D[] otherTexs = { T("other_0"), T("other_1") };   // lock overlays
			SkeletonDataAsset[] npcAssets = Arr(20, i => Asset("monster_" + i));
			var npcMt = new Material("npc");

			GameObject ui = UiRoot(root);
			Add("Camera_BG", ui);   // moved by StartGame
			GameObject shake = Add("CameraShake", ui);
			Animator shakeAnim = Anim(shake, "CameraShake");

			// ---- sound ----
			GameObject sound = Add("Sound", ui);
			Add("SoundSpeaker", sound).AddComponent<AudioSource>();
			Add("BGMusicSpeaker", sound).AddComponent<AudioSource>();
			GameObject effSpeaker = Add("EffectSoundSpeaker", sound);
			effSpeaker.AddComponent<AudioSource>();
			effSpeaker.AddComponent<WarsongEffSound>();

			// ---- fight strip: backgrounds, monsters' group, hero ----
			// The code resets fightBGPage's localPosition to zero, so the offset lives on its parent.
			GameObject fight = Add("Fight", ui, FightX, FightY);
			GameObject fightBG = Add("FightBGPage", fight);
			// Three backgrounds 904 apart on x, each with a sprite and WarsongBgMove; y 392 puts
			// them at screen y 282.
			float[] bgX = { -18, 886, 1790 };
			GameObject[] bgs = Arr(3, i => {
				GameObject bg = Add("BG_" + i, fightBG, bgX[i], 392);
				bg.AddComponent<SpriteRenderer>();
				bg.AddComponent<WarsongBgMove>();
				return bg;
			});
			Add("MoveBG", fightBG);
			// Both boss backgrounds start inactive, and the move layer is scaled 100 times.
			GameObject bossMove = Add("Boss_SceneBG_Move", fightBG, 500, 330, false);
			bossMove.transform.localScale = Vector3.one * 100;
			GameObject bossUp = Add("Boss_SceneBG_Up", fightBG, 200, 420, false);
			Add("Boss_SceneBG_Up_BG_1", bossUp);
			Add("Boss_Up", bossUp, 0, 0, false);
			Add("NpcGroup", fightBG);
			// The kill counter starts inactive at 0; its label also becomes
			// WarsongUI.npcDieTotalLabel.
			GameObject dieCount = Add("DieCount", fight, 530, 410, false);
			UILabel killLabel = L("KillLabel", dieCount, 0, 0, "0");

			GameObject roleGO = Add("RoleGameObject", fight);
			GameObject[] roles = Arr(3, i => {
				GameObject r = Add("LeadRole_" + i, roleGO, -150, 274);
				Skel(r, Asset("role_" + i));
				return r;
			});
			Box(Add("LeadRole", roles[0]), 100, 120, 0, 50);          // hero drop target: x -430..-330, y 154..274
			W("PromptIcon", roles[0], 0, 140, T("prompt"), 0, 0, false);

			// ---- start page with its mask sibling ----
			GameObject startRoot = Add("StartGame", ui);
			GameObject startGamePage = Add("StartGamePage", startRoot);
			Anim(startGamePage, "Start_BG", "OpenMask", "CloseMask");
			// The attack mask: while it is up, its screen-sized collider, in front of all others, takes every click, press and drag.
			W("Black_BG_4", startRoot, 0, 0, T("black"), 960, 640, false).GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);

			// ---- fight page ----
			GameObject fightPage = Add("FightPage", ui);
			// The title buttons sit in Start at (160,230), with StartBtn at local x -90 and
			// ContinueGameBtn at +90; continue and restart begin inactive.
			GameObject start = Add("Start", fightPage, 160, 230);
			Anim(start, "Start");
			GameObject startBtn = W("StartBtn", start, -90, 0, T("StartBtn"), 160, 60);
			GameObject continueBtn = W("ContinueGameBtn", start, 90, 0, T("ContinueGameBtn"), 160, 60, false);
			L("PassTime", continueBtn, 0, -20, "1周目");
			GameObject restartBtn = W("RestartGameBtn", start, 90, -70, T("RestartGameBtn"), 160, 60, false);
			W("Lv", start, -90, -70, T("Lv"));

			// Store: StorePage (Animator) holds StoreBtn, ErrorInfo and the always-open panel, kept apart at (1300, -500).
			GameObject storeRoot = Add("StorePage", fightPage);
			Anim(storeRoot, "StorePage", "StoreClose");
			GameObject storeBtn = W("StoreBtn", storeRoot, 400, 40, T("StoreBtn"), 120, 60);
			// This ErrorInfo starts inactive, 280 below the store panel's centre.
			L("ErrorInfo", storeRoot, 1300, -780, "", false);
			GameObject store = Add("Store", storeRoot, 1300, -500);
			GameObject storeCards = Add("StoreCards", store, 0, 0);      // WarsongUI.storePage: parent.parent is StorePage
			GameObject[] storeMagic = Arr(10, k => {
				// Two rows of five, 110 apart: card k has x (k%5-2)*110 and y 80 when k<5, else
				// -70. Card 7 is at (0,-70), which is screen (1300,-570).
				GameObject m = W("MagicCard_" + k, storeCards, (k % 5 - 2) * 110, k < 5 ? 80 : -70, cardTexs[k], 100, 130);
				L("Price", m, 0, -55, "10");
				return m;
			});
			GameObject buyBtn = W("BuyBtn", store, -100, -220, T("BuyBtn"), 140, 60);
			GameObject closeBtn = W("CloseBtn", store, 300, 220, T("CloseBtn"), 60, 60);
			// CardInfo2 starts hidden; Icon, Name and Info are its children in that order.
			GameObject cardInfo2 = Add("CardInfo2", store, -100, 230, false);
			W("Icon", cardInfo2, -100, 0, cardTexs[0]);
			L("Name", cardInfo2, 0, 20, "");
			L("Info", cardInfo2, 0, -20, "");

			// 20 box slots, rows of five: child 0 BoxBtn (child 0 = open count), child 1 Props.
			GameObject boxGroup = Add("BoxGroup", fightPage, -430, 100);
			var boxBtns = new GameObject[20];
			var props = new GameObject[20];
			for (int i = 0; i < 20; i++) {
				// Slot i sits at column i%5 and row i/5, 100 apart from BoxGroup's (-430,100), so
				// slot 7 is at (-230,0).
				GameObject slot = Add("Slot_" + i, boxGroup, (i % 5) * 100, -(i / 5) * 100);
				boxBtns[i] = W("BoxBtn", slot, 0, 0, T("box"), 90, 90);
				// OpenCount starts with the last of the three open-count textures.
				W("OpenCount", boxBtns[i], 30, 30, openBoxTexs[2]);
				GameObject p = props[i] = W("Props", slot, 0, 0, propsTexs[3], 90, 90);
				p.AddComponent<WarsongProps>();
				L("LevelLabel", p, -30, 30, "1");                       // 0
				L("AttackLabel", p, 30, -30, "10");                      // 1
				GameObject stars = Add("ClassIcon", p, 0, -40);         // 2: five stars (card 8 finds them by this name)
				// Only Star_0 starts active; the stars are 15 apart, centred on ClassIcon.
				for (int s = 0; s < 5; s++) W("Star_" + s, stars, (s - 2) * 15, 0, T("star"), 0, 0, s == 0);
				W("SkillBG", p, 0, 0, T("skillBG"), 0, 0, true, false);   // 3
				W("Skill", p, 0, 0, otherTexs[0], 0, 0, true, false);       // 4: lock overlay (CheckEnableDrop/PlayAttack Find("Skill"))
				// LevelMax is child 5 and starts inactive.
				W("LevelMax", p, 0, -40, T("levelMax"), 0, 0, false);
				// Each Props starts hidden, so only the slot's BoxBtn is walked until Props is
				// switched on.
				p.SetActive(false);
			}

			// RoundBtn starts hidden, at (400,-100) in the right column.
			GameObject roundBtn = W("RoundBtn", fightPage, 400, -100, roundBtnTexs[0], 120, 60, false);
			GameObject skillPage = Add("SkillPage", fightPage, 100, -100);
			GameObject skillBtn = W("SkillBtn", skillPage, 0, 0, T("sp_0"), 80, 80);     // child 0: skill icon
			// daoju_1 to daoju_3 sit at x 90, 140 and 190 in SkillPage, to the right of SkillBtn.
			for (int n = 1; n <= 3; n++) W("daoju_" + n, skillPage, 40 + n * 50, 0, T("daoju_" + n), 0, 0, true, false);

			// Hand cards: card N's home is ((N-1)*120-100, -535) in CardGroup, i.e. x 70, 190, 310, 430 and y -250 on screen.
			GameObject cardGroup = Add("CardGroup", fightPage, 170, 285);
			GameObject[] handCards = Arr(4, k => {
				GameObject m = W("MagicCard_" + (k + 1), cardGroup, k * 120 - 100, -535, cardTexs[k], 100, 120);
				// Hand cards get the drag handler, so starting a drag on one passes through
				// WarsongRole.CheckEnableDrop.
				Drag(m);
				return m;
			});

			// Hero HUD, counters and info panels (no colliders).
			GameObject hud = Add("RoleHud", fightPage, -300, 300);
			// The HP bar and labels are kept as components for WarsongRole below; Protect and its
			// own bar start hidden.
			UITexture hpBar = W("HpBar", hud, 0, 0, T("hpBar")).GetComponent<UITexture>();
			UILabel currHp = L("CurrHp", hud, -20, 0, "100");
			UILabel maxHp = L("MaxHp", hud, 20, 0, "/ 100");
			UITexture skillBar = W("SkillBar", hud, 0, -20, T("skillBar")).GetComponent<UITexture>();
			UILabel beAttackHp = L("BeAttackHp", hud, 80, -60, "", false);
			GameObject protect = Add("Protect", hud, 0, -40, false);
			UITexture pHpBar = W("PHpBar", protect, 0, 0, T("pHpBar")).GetComponent<UITexture>();
			UILabel pCurrHp = L("PCurrHp", protect, -20, 0, "0");
			UILabel pMaxHp = L("PMaxHp", protect, 20, 0, "/ 0");
			// The two card-state icons start hidden and become WarsongUI.roleCardStates in this
			// order.
			GameObject[] cardStates = { W("CardState_0", hud, 120, 0, T("cardState_0"), 0, 0, false), W("CardState_1", hud, 160, 0, T("cardState_1"), 0, 0, false) };
			UILabel coinLabel = L("CoinLabel", fightPage, 100, 120, "0");
			UILabel boxCountLabel = L("BoxCountLabel", fightPage, 200, 120, "3");
			UILabel comboLabel = L("ComboLabel", fightPage, 0, 140, "0", false);
			UILabel comboBanner = L("ComboBanner", fightPage, 100, 140, "");   // npcDieCountLabel: its texture child gets the combo art
			W("ComboTex", comboBanner.gameObject, 0, 0, T("combo"));
			// CardInfo and NpcInfo start hidden, at the fight page's origin.
			GameObject cardInfo = Add("CardInfo", fightPage, 0, 0, false);
			GameObject mfk1 = Add("MFK1", cardInfo);
			W("card", mfk1, 0, 40, cardTexs[0]);
			L("Label_1", mfk1, 0, -40, "");
			L("Label_2", mfk1, 0, -70, "");
			GameObject npcInfo = Add("NpcInfo", fightPage, 0, 0, false);
			GameObject npc1 = Add("NPC1", npcInfo, 60, 0);
			GameObject icon1 = W("icon1", npc1, 0, 30, skillTexs[0]);
			L("Title", icon1, 60, 0, "");
			L("Des", icon1, 60, -20, "");
			// Both icon1 and icon2 carry a child label named Des.
			L("Des", W("icon2", npc1, 0, -30, T("attackIcon")), 60, 0, "");
			// NPC_Icon holds a Monster_1 skeleton using monster asset 1, at (-100,0) in NpcInfo.
			Skel(Add("Monster_1", Add("NPC_Icon", npcInfo, -100, 0)), npcAssets[1]);
			UITexture propsInfoTex = W("PropsInfo", fightPage, 0, 0, propsInfoTexs[0], 0, 0, false).GetComponent<UITexture>();

			// Game over and next-round pages, apart from everything that stays active beside them.
			GameObject gameOver = Add("GameOverPage", fightPage, 0, -700, false);
			GameObject reviveBtn = W("ReviveBtn", gameOver, -200, 0, T("ReviveBtn"), 160, 60);
			GameObject againBtn = W("AgainBtn", gameOver, 0, 0, T("AgainBtn"), 160, 60);
			GameObject replayBtn = W("ReplayBtn", gameOver, 200, 0, T("ReplayBtn"), 160, 60);
			L("ErrorInfo", gameOver, 0, 80, "金币不足", false);
			UILabel coinLabel2 = L("CoinLabel2", gameOver, -100, 150, "0");
			UILabel killLabel2 = L("KillLabel2", gameOver, 100, 150, "0");
			GameObject nextRound = Add("NextRoundPage", fightPage, 0, -1000, false);
			W("BtnNextRound", nextRound, 0, 0, T("BtnNextRound"), 200, 70);
			L("RoundLabel", nextRound, 0, 100, "");

			// ---- role setup pages (left, off screen) ----
			GameObject levelPage = Add("LevelPage", ui, -1400, 500);
			GameObject levelNum1 = W("LevelNum1", levelPage, 0, 0, T("LevelNum1"), 200, 80);

			GameObject selectRole = Add("SelectRolePage", ui, -1400, 0, false);
			Anim(selectRole, "Open", "LvBtn_0", "LvBtn_1", "LvBtn_2");
			GameObject scroll = Add("ScrollView", selectRole);          // child 0
			scroll.AddComponent<UIPanel>();
			scroll.AddComponent<SpringPanel>();
			scroll.AddComponent<UIScrollView>();
			GameObject grid = Add("Grid", scroll);
			GameObject[] roleBtns = Arr(2, r => {
				// Role buttons are 469 apart inside Grid, and each carries five PropsBg_k slots at
				// x (k-3)*55, from -110 to 110.
				GameObject b = W("RoleBtn_" + r, grid, r * 469, 80, T("role_" + r), 300, 200);
				for (int k = 1; k <= 5; k++) W("Icon", Add("PropsBg_" + k, b, (k - 3) * 55, -60), 0, 0, null);
				return b;
			});
			GameObject lvGroup = Add("LvGroup", selectRole, 0, -150);    // child 1
			GameObject[] lvBtns = Arr(3, k => {
				GameObject b = W("LvBtn_" + k, lvGroup, (k - 1) * 200, 0, T("LvBtn_" + k), 150, 70);
				Add("Front", b);
				// Back is turned 90 degrees about y, so it is edge-on, while Front keeps no
				// rotation.
				Add("Back", b).transform.localEulerAngles = new Vector3(0, 90, 0);
				return b;
			});
			L("NoteLabel", lvGroup, 0, -60, "");
			// This label component is disabled at start, so Look shows this NoteLabel as disabled.
			L("NoteLabel", selectRole, 0, 200, "请选择全部道具").enabled = false;   // child 2

			GameObject setRoleInfo = Add("SetRoleInfoPage", ui, -1400, -600, false);
			for (int r = 0; r < 2; r++) {
				// Both RoleInfo pages start hidden and overlap at the same spot.
				GameObject info = Add("RoleInfo_" + r, setRoleInfo, 0, 0, false);   // children 0, 1
				for (int k = 1; k <= 5; k++) {
					W("Icon", W("TargetProps_" + k, info, (k - 3) * 120, 100, T("target"), 100, 100), 0, 0, null, 0, 0, true, false);
					// Each target/select pair shares x (k-3)*120, from -240 to 240. PropsIcon must
					// keep this exact name, because ExampleDragDropItem skips its drop check for
					// that name.
					Drag(W("PropsIcon", Add("SelectProps_" + k, info, (k - 3) * 120, -50), 0, 0, propsTexs[0], 100, 100));
				}
			}
			GameObject okBtn = W("OkBtn", setRoleInfo, 0, -200, T("OkBtn"), 160, 60);

			// Start boxes drop to (-40|80|200, 318); opened ones jump to y 1000.
			GameObject boxPage = Add("StartGameBoxPage", ui, -1400, 700, false);
			// Box_(k+1) starts at local (k*120-40, 618), 300 above its drop spot; Smoke and
			// BoxJingLing share those drop spots.
			GameObject[] startBoxes = Arr(3, k => W("Box_" + (k + 1), boxPage, k * 120 - 40, 618, T("startBox"), 100, 100));
			for (int k = 1; k <= 3; k++) {
				Add("Smoke_" + k, boxPage, (k - 1) * 120 - 40, 318, false);
				Add("BoxJingLing_" + k, boxPage, (k - 1) * 120 - 40, 318, false);
				// BaoZaJingLing_k shares its box's x but sits at local y -580.
				Add("BaoZaJingLing_" + k, boxPage, (k - 1) * 120 - 40, -580, false);
			}

			// ---- effects ----
			GameObject effectRoot = Add("EffectRoot", ui, FightX, FightY);
			// Every named effect starts hidden at (0,300) in the fight frame, which is screen
			// (-230,190).
			foreach (string e in EffectNames) Add(e, effectRoot, 0, 300, false);
			// MFK_XiXie sits at x -150 in the same frame as LeadRole_0, so it lines up with the
			// hero at screen x -380.
			GameObject xiXie = Add("MFK_XiXie", effectRoot, -150, 300, false);
			for (int k = 0; k < 3; k++) Add("XiXie_" + k, xiXie, 0, 0, false);
			// OpenBoxEffect hangs straight off the UI root, not the fight frame, at the origin.
			GameObject openBoxEff = Add("OpenBoxEffect", ui, 0, 0, false);

			// ---- prefabs (inactive holder) ----
			GameObject holder = Add("Prefabs", root, 0, 0, false);
			// One template per monster asset, indices 0 to 19, all sharing npcMt and state icon 0.
			GameObject[] npcs = Arr(20, i => Monster(i, holder, npcAssets[i], npcMt, stateTexs[0]));
			GameObject[] collects = { Collect("Coin", 0, holder), Collect("Heal", 1, holder) };
			string[] effNames = { "DaoJu_Max", "MFK_ZengYi", "NPC_ChangePos", "MFK_CuiLian", "CoinFly", "ReflectShield" };
			// Only CoinFly, index 4, gets a texture; the other five are empty objects in effNames
			// order.
			GameObject[] effectObjs = Arr(6, k => k == 4 ? W(effNames[k], holder, 0, 0, T("coin"), 0, 0, false) : Add(effNames[k], holder, 0, 0, false));

			// ---- managers ----
			GameObject game = Add("Warsong", ui);
			WarsongMain main = game.AddComponent<WarsongMain>();
			main.CameraShake = shakeAnim;

			WarsongUI wui = game.AddComponent<WarsongUI>();
			wui.bgs = bgs;
			wui.roleCardStates = cardStates;
			wui.skillPage = skillPage;
			wui.startGamePage = startGamePage;
			wui.startGameBoxPage = boxPage;
			wui.levelPage = levelPage;
			wui.gameOverPage = gameOver;
			wui.selectRolePage = selectRole;
			wui.setRoleInfoPage = setRoleInfo;
			wui.fightPage = fightPage;
			wui.fightBGPage = fightBG;
			wui.storePage = storeCards;
			wui.roundBtn = roundBtn;
			wui.cardInfo = cardInfo;
			wui.cardInfo2 = cardInfo2;
			wui.npcInfo = npcInfo;
			wui.propsInfoTexs = propsInfoTexs;
			wui.propsTexs = propsTexs;
			wui.propsInfoTex = propsInfoTex;
			wui.boxGroup = boxGroup.transform;
			// npcDieCountLabel is the combo banner, while npcDieTotalLabel is the kill counter
			// under DieCount.
			wui.npcDieCountLabel = comboBanner;
			wui.npcDieTotalLabel = killLabel;
			wui.npcDieTotalLabel2 = killLabel2;
			wui.comboLabel = comboLabel;
			wui.coinLabel = coinLabel;
			wui.coinLabel2 = coinLabel2;
			wui.boxCountLabel = boxCountLabel;
			wui.npcMt = npcMt;
			wui.m_NextRoundPage = nextRound;

			// The order fixes each button's index: the ten named buttons are 0 to 9, the BoxBtn of
			// slot i is 10+i, the start boxes are 30 to 32, and the level buttons 33 to 35.
			var btns = new List<GameObject> { roundBtn, skillBtn, replayBtn, levelNum1, startBtn, restartBtn, continueBtn, okBtn, reviveBtn, againBtn };
			btns.AddRange(boxBtns);
			btns.AddRange(startBoxes);
			btns.AddRange(lvBtns);
			WarsongOnClick onClick = game.AddComponent<WarsongOnClick>();
			onClick.btns = btns.ToArray();
			onClick.roleSelectBtns = roleBtns;
			var storeBtns = new List<GameObject> { storeBtn, buyBtn, closeBtn };
			storeBtns.AddRange(storeMagic);
			// Store buttons: StoreBtn is 0, BuyBtn 1, CloseBtn 2, then MagicCard_k at 3+k.
			onClick.storeBtns = storeBtns.ToArray();
			onClick.cardBtns = handCards;
			onClick.propsBtns = props;

			WarsongRole role = game.AddComponent<WarsongRole>();
			role.roles = roles;
			role.protect = protect;
			role.hPBar = hpBar;
			role.skillBar = skillBar;
			role.pHpBar = pHpBar;
			role.currHp = currHp;
			role.maxHp = maxHp;
			role.pCurrHp = pCurrHp;
			role.pMaxHp = pMaxHp;
			role.beAttackHp = beAttackHp;

			WarsongNPCManager npcMgr = game.AddComponent<WarsongNPCManager>();
			npcMgr.npcs = npcs;
			npcMgr.collects = collects;
			npcMgr.npcDataAssets = npcAssets;
			npcMgr.sheepDataAsset = Asset("sheep");
			npcMgr.scarecrowDataAsset = Asset("scarecrow");
			// Nine boss entries, p from 0 to 8, each with 100 more HP and 5 more attack. p 0 is HP
			// 300 to 400 with attack 30; p 8 is HP 1100 to 1200 with attack 70.
			for (int p = 0; p <= 8; p++) npcMgr.m_BossInfo.Add(new BossInfo { m_MinHp = 300 + 100 * p, m_MaxHp = 400 + 100 * p, m_Attack = 30 + 5 * p });

			WarsongEffectManager effMgr = game.AddComponent<WarsongEffectManager>();
			effMgr.effectObjs = effectObjs;
			effMgr.effectRoot = effectRoot;
			effMgr.openBoxEffect = openBoxEff;

			WarsongStoreManager storeMgr = game.AddComponent<WarsongStoreManager>();
			storeMgr.cardSkillTexs = cardTexs;
			storeMgr.cards = handCards;

			WarsongResManager res = game.AddComponent<WarsongResManager>();
			// Slot 0 reuses SkillBtn's own texture object, so spTexs[0] is that same instance;
			// slots 1 and 2 are new.
			res.spTexs = Arr(3, i => i == 0 ? (Texture2D)skillBtn.GetComponent<UITexture>().mainTexture : T("sp_" + i));
			// The combo art is named combo_2 and combo_3.
			res.comboTexs = Arr(2, i => T("combo_" + (i + 2)));
			res.openBoxTexs = openBoxTexs;
			res.roundBtnTexs = roundBtnTexs;
			res.skillTexs = skillTexs;
			res.stateTexs = stateTexs;
			res.otherTexs = otherTexs;
			res.bgExits = Arr(5, i => new Sprite { name = "bgExit_" + i });
			// Every background starts on bgExits[0], so Look shows sprite=bgExit_0 on each.
			foreach (GameObject bg in bgs) bg.GetComponent<SpriteRenderer>().sprite = res.bgExits[0];

			WarsongSound snd = game.AddComponent<WarsongSound>();
			snd.roleClips = Arr(10, i => Clip("role_" + i));
			// There are 21 monster clips, npc_0 to npc_20, against 20 monster templates.
			snd.npcClips = Arr(21, i => Clip("npc_" + i));
			snd.cardClips = Arr(10, i => Clip("card_" + i));
			snd.clips = Arr(2, i => Clip("bgm_" + i));

			game.AddComponent<WarsongData>();
			WarsongPropsManager propsMgr = game.AddComponent<WarsongPropsManager>();
			propsMgr.baseAttackValue = new[] { 12, 15, 25, 10, 30, 30 };

			// The root is turned on only now. Under Unity's rules, Awake and OnEnable run on
			// activation, so the managers start with every field above already set.
			root.SetActive(true);
			return root;
		}

		// A monster prefab: skeleton, renderer, collider ~100x120 px at scale 17, HP bar group, state icons, prompt.
		static GameObject Monster(int id, GameObject holder, SkeletonDataAsset asset, Material mat, Texture stateIcon) {
			GameObject m = Add("Monster_" + id, holder);
			// Scale 17 multiplies every local offset below: the HP group at 7.5 ends 127.5 parent
			// units up, State at 9 ends 153, and PromptIcon at 11 ends 187.
			m.transform.localScale = Vector3.one * 17;
			SkeletonAnimation sa = Skel(m, asset, mat);
			sa.Initialize(false);   // a prefab's skeleton is built in the editor, so the pool UpdateNpc re-arms has its state
			// A 6 by 7 box centred 3 up becomes 102 by 119 at scale 17, centred 51 up.
			Box(m, 6, 7, 0, 3);
			WarsongNPC npc = m.AddComponent<WarsongNPC>();
			npc.id = id;
			npc.npcSA = sa;
			// The HP group's labels and bar are kept on WarsongNPC; Skill4 and Skill5 flank it at
			// x -2 and 2.
			GameObject hp = npc.npcHpGroup = Add("NpcHp", m, 0, 7.5f);
			npc.currHpLabel = L("CurrHP", hp, -1, 0, "30");
			npc.maxHpLabel = L("MaxHP", hp, 1, 0, " 30");
			npc.npcHpBar = W("HpBar", hp, 0, -0.5f, null).GetComponent<UITexture>();
			npc.beAttackHpLabel = L("BeAttackHpLabel", hp, 0, 1.5f, "", false);
			W("BG", npc.beAttackHpLabel.gameObject, 0, 0, null);
			W("Skill4", hp, -2, 0.5f, null, 0, 0, true, false);
			W("Skill5", hp, 2, 0.5f, null, 0, 0, true, false);
			npc.attackCountLabel = L("AttackCount", hp, -3, -0.5f, "3");
			// State holds four hidden icons plus bout3_1, whose StateIcon child starts with the
			// given icon.
			GameObject state = Add("State", m, 0, 9);
			W("Risk", state, -1.5f, 0, stateIcon, 0, 0, false);
			W("skill", state, 0, 0, null, 0, 0, false);
			W("Attack", state, 1.5f, 0, null, 0, 0, false);
			W("Protect", state, 3, 0, null, 0, 0, false);
			W("StateIcon", Add("bout3_1", state, 0, 1.5f, false), 0, 0, stateIcon);
			W("BG_1", m, 0, 0, null);
			W("PromptIcon", m, 0, 11, null, 0, 0, false);
			return m;
		}

		static GameObject Collect(string name, int id, GameObject holder) {
			// The texture takes the lowercased name, so Coin uses coin and Heal uses heal; the
			// caller gives Coin id 0 and Heal id 1.
			GameObject go = W(name, holder, 0, 0, T(name.ToLowerInvariant()));
			go.AddComponent<WarsongCollectObj>().id = id;
			return go;
		}
	}
}
