/*
 * Runs the round loop of a turn-based card-and-prop battle and holds its shared counters (opened
 * boxes, steps walked, combo, kills, scarecrow countdown), which the UI, NPC, role and prop
 * managers read and write through the static Instance. Left clicks raycast into the scene to show
 * a monster's info panel. ShootSetProps handles a dropped prop icon, prop or magic card and routes
 * it to a monster, the hero or a prop slot; magic cards then dispatch through CardSkill. At round
 * end StopAttackNpc ticks poison, the scarecrow timer and prop locks, then CheckRoleMove walks the
 * hero over the leading run of cleared positions. After 14 steps it rebuilds the room and moves to
 * the next room or the boss preview. ReSetGame restores everything for a fresh run, while
 * ReviveGame only clears the game-over state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

/// <summary>
/// Scene-level controller whose public fields double as global round state for the other Warsong
/// managers.
/// </summary>
public class WarsongMain : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy. Every other script reaches this component
    /// through it, so only one instance should be alive; a later Awake replaces the reference.
    /// </summary>
    public static WarsongMain Instance;

    public GameObject nextGame;

    public Animator CameraShake;


    /// <summary>
    /// Boxes opened this round. OpenBox accepts a box only while this is below 3, and IEGameOver
    /// sets it to 4 so no box can be opened after defeat. ReviveGame, IENextLevel, card 7 and
    /// ReSetGame put it back to 0.
    /// </summary>
    public int currOpenBoxCount = 0;

    /// <summary>
    /// Cleared to 0 by IENextLevel and card 7.
    /// </summary>
    public int currAttackCount = 0;

    [HideInInspector]
    public int fightLv;

    public int currLevel;

    public int collectCount = 0;

    /// <summary>
    /// Id of the monster turned into a scarecrow by card 3. CheckScarecrow uses it to index
    /// npcDataAssets and give the monster back its own skeleton asset.
    /// </summary>
    public int changeNpcId;
    /// <summary>
    /// Round ends left before the scarecrow reverts. Card 3 sets it to 3, and CheckScarecrow
    /// decrements it once per round end.
    /// </summary>
    public int changeCount;
    /// <summary>
    /// The monster currently shown as a scarecrow, or null once it has been restored.
    /// </summary>
    GameObject ScarecrowNpc;

    /// <summary>
    /// Shared raycast result, overwritten by CheckClickNpc and every branch of ShootSetProps.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// Set at the start of IEGameOver and cleared by ReSetGame and ReviveGame.
    /// </summary>
    public bool gameOver;

    public int totalCoin = 0;

    public int m_KillCount = 0;

    public bool m_CanClickRoundOver;

    public bool startGame;

    /// <summary>
    /// Steps walked in the current room. CheckRoleMove ends the room once it reaches 14. NPC
    /// effects use pos*130 - moveTotal*130 as their x because the fight background has already
    /// scrolled 130 units left for each step.
    /// </summary>
    public int moveTotal = 0;

    /// <summary>
    /// Cumulative steps. Only ReSetGame zeroes it; room changes leave it alone.
    /// </summary>
    public int totalStep;

    public bool enableOpenBox = true;
    public int moveBgPos = 0;

    int level;


    /// <summary>
    /// Zeroed at the start of every CheckRoleMove and by ReSetGame.
    /// </summary>
    public int comboCount = 0;

    void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        // A left click only inspects monsters; prop and card drops arrive through ShootSetProps
        // instead.
        if (Input.GetMouseButtonDown(0))
        {
            CheckClickNpc();
        }

        if (Input.GetMouseButtonDown(1))
        {
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            OBDEVIK.GameDefine.m_PassTime++;

            Debug.Log("PassTime:" + OBDEVIK.GameDefine.m_PassTime);

            PlayerPrefs.SetInt("PassTime", OBDEVIK.GameDefine.m_PassTime);

            PlayerPrefs.SetInt("GameCoin", Instance.totalCoin += 12);
            PlayerPrefs.SetInt("KillCount", m_KillCount += 37);
        }

    }

    void CheckClickNpc()
    {
        // The ray comes from the NGUI camera that handled the current input, so it hits the same
        // colliders the UI uses for drag targets.
        if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            // Monsters are recognised purely by their GameObject name containing "Monster_".
            if (hit.collider.gameObject.name.Contains("Monster_"))
            {
                WarsongSound.Instance.PlaySound(WarsongSound.Instance.roleClips[6]);
                WarsongNPC npc = hit.collider.gameObject.GetComponent<WarsongNPC>();

                // Opens the info panel for this monster; HideNpcInfo closes it with the false
                // flag.
                WarsongUI.Instance.ShowNpcInfo(npc, true);

                // The info panel hides itself 3 s after the last click.
                CancelInvoke("HideNpcInfo");
                Invoke("HideNpcInfo", 3f);
            }
        }
    }

    /// <summary>
    /// Called once per round end from StopAttackNpc. With changeCount set to 3 by card 3, the first
    /// three calls bring it to 2, 1 and 0, and the fourth call restores the monster. After that,
    /// changeCount is 0 and ScarecrowNpc is null, so later calls do nothing. A destroyed monster
    /// compares equal to null under Unity's object equality, so it is skipped.
    /// </summary>
    void CheckScarecrow()
    {
        if (changeCount > 0)
        {
            changeCount -= 1;
        }
        else
        {
            if (ScarecrowNpc != null)
            {
                // Clearing isScarecrow comes before the skeleton swap. Initialize(true) rebuilds
                // the animation so the restored asset takes effect straight away.
                ScarecrowNpc.GetComponent<WarsongNPC>().isScarecrow = false;
                ScarecrowNpc.GetComponent<WarsongNPC>().npcSA.skeletonDataAsset = WarsongNPCManager.Instance.npcDataAssets[changeNpcId];
                ScarecrowNpc.GetComponent<WarsongNPC>().npcSA.Initialize(true);
                ScarecrowNpc = null;
            }
        }
    }

    void HideNpcInfo()
    {
        WarsongUI.Instance.ShowNpcInfo(0, false);
    }

    /// <summary>
    /// Plays the "Start" animation and slides both cameras to local y 0 over 2 s. It also hides the
    /// four start-menu controls and recomputes every prop's attack. OnStartGame is scheduled for 2
    /// s later, so WarsongUI.OnStart runs only when the camera tween has finished.
    /// </summary>
    public void StartGame()
    {

        var parent = GameObject.Find("Start").transform;

        parent.GetComponent<Animator>().Play("Start");
        GameObject.Find("Camera_BG").transform.DOLocalMoveY(0, 2);
        GameObject.Find("Camera").transform.DOLocalMoveY(0, 2);
        parent.Find("StartBtn").gameObject.SetActive(false);
        parent.Find("ContinueGameBtn").gameObject.SetActive(false);
        parent.Find("RestartGameBtn").gameObject.SetActive(false);
        parent.Find("Lv").gameObject.SetActive(false);

        //重置基础攻击力
        for (int i = 0; i < WarsongPropsManager.Instance.baseAttackValue.Length; i++)
        {
            // Each run starts from base attack plus the stored pass count; for example, base 20
            // with m_PassTime 3 gives 23. attackValues must be at least as long as
            // baseAttackValue.
            WarsongPropsManager.Instance.attackValues[i] = WarsongPropsManager.Instance.baseAttackValue[i] + OBDEVIK.GameDefine.m_PassTime;
        }


        Invoke("OnStartGame", 2f);
    }

    void OnStartGame()
    {

        WarsongUI.Instance.OnStart();
    }

    public void GameOver()
    {
        StartCoroutine(IEGameOver());
    }

    /// <summary>
    /// The game-over page appears 2.5 s after defeat, so the defeat sound and animations can finish
    /// first. Pushing currOpenBoxCount to 4 and hiding boxGroup stops further box opening. Both
    /// poison effects are switched off because StopAttackNpc will no longer tick them.
    /// </summary>
    public IEnumerator IEGameOver()
    {
        gameOver = true;
        WarsongSound.Instance.PlaySound(WarsongSound.Instance.roleClips[8]);
        yield return new WaitForSeconds(2.5f);
        WarsongUI.Instance.startGamePage.transform.parent.Find("Black_BG_4").gameObject.SetActive(false);
        WarsongUI.Instance.gameOverPage.SetActive(true);
        currOpenBoxCount = 4;
        WarsongUI.Instance.boxGroup.gameObject.SetActive(false);
        WarsongRole.Instance.roleAttack = false;
        WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(false);
        WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(false);

    }

    /// <summary>
    /// Full restart: it rewinds the background, round flags, scarecrow state, box counters, walking
    /// counters and NPC spawn trackers. It then reloads the saved kill count, destroys every
    /// spawned monster, reinitialises hero 0 and rebuilds the boss preview, store cards and props.
    /// The boss index grows with the pass count; for example, m_PassTime 2 gives bossIndex 12.
    /// </summary>
    public void ReSetGame()
    {
        WarsongUI.Instance.fightBGPage.transform.localPosition = Vector3.zero;
        WarsongMain.Instance.startGame = false;
        WarsongEffectManager.Instance.ShowEff("MFK_FanShan", false);

        // Removes the reflect (card 1) and card 4 status icons together with their effects.
        WarsongUI.Instance.roleCardStates[0].SetActive(false);
        WarsongUI.Instance.roleCardStates[1].SetActive(false);
        WarsongEffectManager.Instance.ShowEff("MFK_XiXie2", false);

        gameOver = false;
        changeNpcId = 0;
        changeCount = 0;
        WarsongMain.Instance.currOpenBoxCount = 0;
        WarsongUI.Instance.boxCount = 0;

        WarsongUI.Instance.UpdateBoxCount(3);
        WarsongUI.Instance.UpdateOpenBoxCount(0);

        moveTotal = 0;
        totalStep = 0;

        // Runs start in room 1. CheckRoleMove increments this on each room exit and shows the boss
        // when leaving room 3.
        WarsongNPCManager.Instance.roomIndex = 1;
        WarsongNPCManager.Instance.bossIndex = 10 + OBDEVIK.GameDefine.m_PassTime;

        // These values match the reset CheckRoleMove performs between rooms: no cleared positions,
        // the walk cursor at 0, and an updateNpcCount of 3.
        WarsongNPCManager.Instance.currNpcPos = 0;
        WarsongNPCManager.Instance.waitNpcPos = 0;
        WarsongNPCManager.Instance.updateNpcCount = 3;
        WarsongNPCManager.Instance.diePosIdList.Clear();

        WarsongNPCManager.Instance.currNpcLevel = 1;


        WarsongMain.Instance.comboCount = 0;
        WarsongNPCManager.Instance.dieCount = 0;

        // When no kill count has been saved yet, the counter starts at 0; both kill labels then
        // show the same value.
        if (PlayerPrefs.HasKey("KillCount"))
        {
            m_KillCount = PlayerPrefs.GetInt("KillCount");
        }
        else
        {
            m_KillCount = 0;
        }
        WarsongUI.Instance.npcDieTotalLabel.text = m_KillCount.ToString();
        WarsongUI.Instance.npcDieTotalLabel2.text = m_KillCount.ToString();

        //清除所有怪
        Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");
        // Destroy is deferred until the end of the frame, so childCount and GetChild(i) stay
        // unchanged during this loop and every child is visited.
        for (int i = 0; i < npcGroup.childCount; i++)
        {
            Destroy(npcGroup.GetChild(i).gameObject);
        }

        WarsongUI.Instance.gameOverPage.SetActive(false);


        WarsongRole.Instance.InitRole(0);
        WarsongUI.Instance.UpdateCoin(-1);


        WarsongUI.Instance.ShowPreviewBoss(WarsongNPCManager.Instance.bossIndex);
        WarsongStoreManager.Instance.InitCard();
        WarsongUI.Instance.InitProps();

    }

    /// <summary>
    /// Continues a lost run in place. Unlike ReSetGame, it keeps the room, NPCs, steps and coins,
    /// and only reopens box picking and reinitialises hero 0.
    /// </summary>
    public void ReviveGame()
    {
        gameOver = false;

        WarsongUI.Instance.startGamePage.transform.parent.Find("Black_BG_4").gameObject.SetActive(false);
        WarsongUI.Instance.gameOverPage.SetActive(false);

        WarsongUI.Instance.UpdateOpenBoxCount(0);
        WarsongMain.Instance.currOpenBoxCount = 0;

        WarsongRole.Instance.InitRole(0);
    }

    /// <summary>
    /// Hides the NPC HP bar and round button before the level transition; IENextLevel shows the
    /// round button again unless the current NPC is a boss.
    /// </summary>
    public void NextLevelGame()
    {
        WarsongNPC.Instance.npcHpGroup.SetActive(false);
        WarsongUI.Instance.roundBtn.SetActive(false);
        StartCoroutine(IENextLevel());
    }

    /// <summary>
    /// Opens one box, but only after the game has started, when WarsongUI still allows a box, and
    /// while fewer than 3 have been opened this round. The box's parent is the slot; its "Props"
    /// child is revealed at level 1 and shows the attack value for its prop type.
    /// </summary>
    public void OpenBox(GameObject box)
    {
        if (!startGame)
        {
            return;
        }

        if (!WarsongUI.Instance.CheckBoxCount())
        {
            return;
        }


        if (currOpenBoxCount < 3)
        {
            WarsongSound.Instance.PlaySound(WarsongSound.Instance.roleClips[7]);
            // Spends one box from the UI counter and gives the hero one more usable prop.
            WarsongUI.Instance.UpdateBoxCount(-1);
            WarsongRole.Instance.propsCount += 1;

            box.SetActive(false);
            WarsongEffectManager.Instance.ShowOpenBoxEff(box.transform.parent.position);
       
            currOpenBoxCount += 1;


            WarsongUI.Instance.UpdateOpenBoxCount(currOpenBoxCount);

            // A reused slot may still show effects from an earlier prop: MFK_ZengYi comes from
            // PropsChange, and MFK_CuiLian and DaoJu_Max come from card 8. They are cleared before
            // the slot is shown.
            box.transform.parent.Find("Props/DaoJu_Max").gameObject.SetActive(false);
            box.transform.parent.Find("Props/MFK_ZengYi").gameObject.SetActive(false);
            box.transform.parent.Find("Props/MFK_CuiLian").gameObject.SetActive(false);
            box.transform.parent.Find("Props").gameObject.SetActive(true);
            box.transform.parent.Find("Props/LevelLabel").GetComponent<UILabel>().text = "1";
            // The prop type is the second underscore-separated field of the texture name, so a
            // texture named like "X_2" gives attackId 2 and the label shows attackValues[2]. A
            // name with no underscore or a non-numeric field throws here.
            int attackId = int.Parse(box.transform.parent.Find("Props").GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
            box.transform.parent.Find("Props/AttackLabel").GetComponent<UILabel>().text = WarsongPropsManager.Instance.attackValues[attackId].ToString();
            // Disabling SkillBG shows the prop without a lock overlay. StopAttackNpc treats an
            // enabled texture on the slot prop's fifth child as locked.
            box.transform.parent.Find("Props/SkillBG").GetComponent<UITexture>().enabled = false;



        }

    }



    /// <summary>
    /// End-of-round bookkeeping. It counts down the scarecrow card, applies damage-over-time, and
    /// unlocks props whose lock has expired, then starts the hero walk. The round button is forced
    /// to appear after 15 s unless StopShowRoundBtn cancels it first.
    /// </summary>
    public void StopAttackNpc()
    {

        CheckScarecrow();
        // Each round end while the counter is positive costs 15 HP and re-enables the effect by
        // switching it off and on in one frame. A count of 2 costs 30 HP over two rounds, and the
        // effect is hidden on the third round.
        if (WarsongRole.Instance.poisoning5Count > 0)
        {
            WarsongRole.Instance.poisoning5Count -= 1;
            WarsongRole.Instance.AddHp(-15);
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(false);
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(true);
        }
        else
        {
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_XueLang3").gameObject.SetActive(false);
        }
        // Same tick as above for the second poison, at 10 HP per round.
        if (WarsongRole.Instance.poisoning8Count > 0)
        {
            WarsongRole.Instance.poisoning8Count -= 1;
            WarsongRole.Instance.AddHp(-10);
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(false);
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(true);
        }
        else
        {
            WarsongEffectManager.Instance.effectRoot.transform.Find("NPC_GJ_DuShe3").gameObject.SetActive(false);
        }


        // boxGroup must have at least 20 children, each with a prop at child index 1 that has at
        // least five children, or GetChild throws.
        Transform boxGroup = WarsongUI.Instance.boxGroup.transform;

        // Only locked slots count down. When lockedRound reaches 0, the lock overlay is hidden and
        // the hero gains one usable prop, so lockedRound 2 unlocks after two round ends.
        for (int i = 0; i < 20; i++)
        {
            if (boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled)
            {

                boxGroup.GetChild(i).GetChild(1).GetComponent<WarsongProps>().lockedRound -= 1;
                if (boxGroup.GetChild(i).GetChild(1).GetComponent<WarsongProps>().lockedRound == 0)
                {
                    boxGroup.GetChild(i).GetChild(1).GetChild(4).GetComponent<UITexture>().enabled = false;
                    WarsongRole.Instance.propsCount += 1;
                }
            }
        }


        // The walk runs as a coroutine so this method returns at once. The 15 s ShowRoundBtn call
        // acts as a fallback in case nothing else shows the round button.
        StartCoroutine(CheckRoleMove());
        Invoke("ShowRoundBtn", 15);
    }


    /// <summary>
    /// Cancels only the pending fallback from StopAttackNpc; a button that is already visible stays
    /// visible.
    /// </summary>
    public void StopShowRoundBtn()
    {
        CancelInvoke("ShowRoundBtn");
    }

    void ShowRoundBtn()
    {
        // The activeSelf check avoids re-activating a button that is already shown.
        if (!WarsongUI.Instance.roundBtn.activeSelf)
            WarsongUI.Instance.roundBtn.SetActive(true);
    }

    /// <summary>
    /// Moves the hero forward over consecutive cleared positions, lets the remaining NPCs attack,
    /// and then spawns new NPCs or, after 14 steps, plays the room exit and builds the next room.
    /// </summary>
    IEnumerator CheckRoleMove()
    {
        comboCount = 0;
        int moveCount = 0;



        //计算需要行走的距离
        var remaining = WarsongNPCManager.Instance.diePosIdList.Count;

        if (remaining != 0)
        {
            // Sorting puts the nearest cleared position first, so the walk consumes a contiguous
            // run starting at currNpcPos. For example, with currNpcPos 2 and a list {5, 2, 3}, the
            // list sorts to {2, 3, 5}. Positions 2 and 3 are consumed, currNpcPos becomes 4, and
            // position 5 is left blocked behind the gap, giving moveCount 2.
            WarsongNPCManager.Instance.diePosIdList.Sort();


            while (remaining > 0)
            {
                if (WarsongNPCManager.Instance.diePosIdList[0] == WarsongNPCManager.Instance.currNpcPos)
                {
                    WarsongNPCManager.Instance.currNpcPos++;
                    // Each step forward allows one more NPC to be spawned, so updateNpcCount grows
                    // with moveCount.
                    WarsongNPCManager.Instance.updateNpcCount++;
                    WarsongNPCManager.Instance.diePosIdList.RemoveAt(0);
                    moveCount += 1;
                    remaining--;
                }
                else
                {
                    remaining = 0;
                }
            }


           

            // When the list is empty, this block is skipped: no run animation or scroll plays, and
            // the NPCs attack immediately.
            WarsongRole.Instance.PlayRun(moveCount);
            moveTotal += moveCount;
            totalStep += moveCount;
            // The fight background scrolls 130 units left per step, taking 0.2 s per step. The
            // wait below matches the tween, so 3 steps move 390 units in 0.6 s before the NPCs
            // act.
            WarsongUI.Instance.fightBGPage.transform.DOLocalMoveX(WarsongUI.Instance.fightBGPage.transform.localPosition.x - 130 * moveCount, moveCount * 0.2f);
            yield return new WaitForSeconds(moveCount * 0.2f);
        }

        // The NPCs attack only after the walk has finished.
        WarsongNPCManager.Instance.UpdateNpcAttack();
        yield return new WaitForSeconds(0.2f);

        if (moveTotal < 14)
        {
            // Inside a room, new NPCs are spawned only for rooms 1 to 3; once the boss preview has
            // raised roomIndex to 4, no regular spawns happen here.
            if (WarsongNPCManager.Instance.roomIndex <= 3)
            {
                WarsongNPCManager.Instance.UpdateCreatNpc();
            }
        }
        else
        {
            //播放动画

            yield return new WaitForSeconds(1);
            // Room exit: the hero walks in 1.6 s to x 240, with a y of 212 or 340 depending on
            // which background pair is showing.
            if (WarsongUI.Instance.bgIndex == 0)
            {
                WarsongRole.Instance.roles[0].transform.DOLocalMoveX(240, 1.6f);
                WarsongRole.Instance.roles[0].transform.DOLocalMoveY(212, 1.6f);
            }
            else
            {
                WarsongRole.Instance.roles[0].transform.DOLocalMoveX(240, 1.6f);
                WarsongRole.Instance.roles[0].transform.DOLocalMoveY(340, 1.6f);
            }

            WarsongRole.Instance.PlayRun(8);
            yield return new WaitForSeconds(2);
            // The boxes are hidden and the store page's grandparent is switched off for 1.5 s
            // while the Start_BG transition plays, so neither shows over the scene change.
            WarsongUI.Instance.boxGroup.gameObject.SetActive(false);
            WarsongUI.Instance.startGamePage.GetComponent<Animator>().Play("Start_BG");
            moveTotal = 0;

            WarsongUI.Instance.storePage.transform.parent.parent.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            WarsongUI.Instance.storePage.transform.parent.parent.gameObject.SetActive(true);
            WarsongUI.Instance.boxGroup.gameObject.SetActive(true);



            moveBgPos = 0;
            WarsongNPCManager.Instance.currNpcLevel = 1;
            // Tweens with 0 duration snap the hero back to the room entrance at (-150, 274).
            WarsongRole.Instance.roles[0].transform.DOLocalMoveX(-150, 0f);
            WarsongRole.Instance.roles[0].transform.DOLocalMoveY(274, 0f);


            WarsongUI.Instance.fightBGPage.transform.localPosition = Vector3.zero;

            // The three background pieces are 904 units apart (-18, 886, 1790) and form one
            // continuous strip for the new room.
            WarsongUI.Instance.bgs[0].transform.DOLocalMoveX(-18, 0f);
            WarsongUI.Instance.bgs[1].transform.DOLocalMoveX(886, 0f);
            WarsongUI.Instance.bgs[2].transform.DOLocalMoveX(1790, 0f);
            WarsongUI.Instance.fightBGPage.transform.Find("Boss_SceneBG_Move").gameObject.SetActive(false);

            WarsongUI.Instance.bgs[0].SetActive(true);


            // The first piece gets the exit art that matches the old bgIndex (bgExits[2] or [4]),
            // and the middle piece gets bgExits[0]. The third piece is then chosen from a new
            // random bgIndex: Range(0, 2) on integers returns only 0 or 1, giving bgExits[1] or
            // [3].
            if (WarsongUI.Instance.bgIndex == 0)
            {
                WarsongUI.Instance.bgs[0].GetComponent<SpriteRenderer>().sprite = WarsongResManager.Instance.bgExits[2];
            }
            else
            {
                WarsongUI.Instance.bgs[0].GetComponent<SpriteRenderer>().sprite = WarsongResManager.Instance.bgExits[4];
            }


            WarsongUI.Instance.bgs[1].GetComponent<SpriteRenderer>().sprite = WarsongResManager.Instance.bgExits[0];


            WarsongUI.Instance.bgIndex = UnityEngine.Random.Range(0, 2);
            if (WarsongUI.Instance.bgIndex == 0)
            {
                WarsongUI.Instance.bgs[2].GetComponent<SpriteRenderer>().sprite = WarsongResManager.Instance.bgExits[1];
            }
            else
            {
                WarsongUI.Instance.bgs[2].GetComponent<SpriteRenderer>().sprite = WarsongResManager.Instance.bgExits[3];
            }


            // The NPC trackers go back to the same values ReSetGame uses, so each room starts its
            // walk from position 0.
            WarsongNPCManager.Instance.currNpcPos = 0;
            WarsongNPCManager.Instance.waitNpcPos = 0;
            WarsongNPCManager.Instance.updateNpcCount = 3;
            WarsongNPCManager.Instance.diePosIdList.Clear();
            WarsongUI.Instance.roundBtn.SetActive(true);

            // Room order from a reset: leaving room 1 spawns NPCs and sets roomIndex to 2, leaving
            // room 2 sets it to 3, and leaving room 3 skips spawning, sets it to 4 and shows the
            // boss preview in place of the first background.
            if (WarsongNPCManager.Instance.roomIndex == 3)
            {
                //播放boss预告
                WarsongNPCManager.Instance.roomIndex++;
                WarsongUI.Instance.bgs[0].SetActive(false);
                WarsongUI.Instance.ShowBoss();
            }
            else
            {
                WarsongNPCManager.Instance.UpdateCreatNpc();
                WarsongNPCManager.Instance.roomIndex++;
            }

        }
    }

    public void NextLevel()
    {
    }

    /// <summary>
    /// After 2 s, props level up. Against a boss the coroutine stops there, so counters and the
    /// round button stay as they are. Otherwise MoveBG slides 980 units left over 2 s with one run
    /// step, then snaps back, and the round counters and round button are reset for the next wave.
    /// </summary>
    public IEnumerator IENextLevel()
    {
        yield return new WaitForSeconds(2);

        WarsongUI.Instance.PropsLevelUp();

        if (WarsongNPC.Instance.isBoss)
        {
            yield break;
        }
        WarsongUI.Instance.fightBGPage.transform.Find("MoveBG").DOLocalMoveX(-980, 2);
        WarsongRole.Instance.PlayRun(1);
        yield return new WaitForSeconds(2);
        WarsongUI.Instance.fightBGPage.transform.Find("MoveBG").DOLocalMoveX(0, 0);
        WarsongUI.Instance.UpdateOpenBoxCount(0);
        WarsongMain.Instance.currOpenBoxCount = 0;
        WarsongMain.Instance.currAttackCount = 0;
        WarsongUI.Instance.roundBtn.SetActive(true);
    }


    /// <summary>
    /// Plays the mask-closing animation, shows the round button and turns off the hero's attack
    /// flag so the first round starts idle.
    /// </summary>
    public void StartFight()
    {
       
        WarsongUI.Instance.startGamePage.GetComponent<Animator>().Play("CloseMask");
        WarsongUI.Instance.roundBtn.SetActive(true);
        WarsongRole.Instance.roleAttack = false;
    }

    public void ShowStartBox()
    {
        StartCoroutine(IEShowStartBox());
    }



    /// <summary>
    /// After 2 s, the fight page appears and the three start boxes drop into place at x -40, 80 and
    /// 200 (120 apart, y 318). They are staggered by 0.2 s, and only the first uses a bounce ease.
    /// The chosen hero is initialised last.
    /// </summary>
    public IEnumerator IEShowStartBox()
    {
        yield return new WaitForSeconds(2);
        WarsongUI.Instance.fightPage.SetActive(true);
        WarsongUI.Instance.startGameBoxPage.SetActive(true);
        WarsongUI.Instance.startGamePage.GetComponent<Animator>().Play("OpenMask");
        WarsongUI.Instance.startGameBoxPage.transform.GetChild(0).DOLocalMove(new Vector3(-40, 318, 0), 0.3f).SetEase(Ease.InBounce);
        yield return new WaitForSeconds(0.2f);
        WarsongUI.Instance.startGameBoxPage.transform.GetChild(1).DOLocalMove(new Vector3(80, 318, 0), 0.3f);
        yield return new WaitForSeconds(0.2f);
        WarsongUI.Instance.startGameBoxPage.transform.GetChild(2).DOLocalMove(new Vector3(200, 318, 0), 0.3f);
        WarsongRole.Instance.InitRole(WarsongUI.Instance.currSelectRoleIndex);
    }


    //射击游戏中
    public void ShootSetProps(GameObject obj)
    {
        if (obj.name == "PropsIcon")
        {
            if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.gameObject.name.Contains("_"))
                {
                    // Only colliders whose name's first underscore field is "TargetProps" accept
                    // an icon.
                    if (hit.collider.gameObject.name.Split('_')[0] == "TargetProps")
                    {
                        // A filled slot trades textures with the dragged icon. An empty slot takes
                        // the icon's texture, and the icon's texture and collider are disabled so
                        // it cannot be dragged again.
                        if (hit.collider.gameObject.transform.GetChild(0).GetComponent<UITexture>().enabled)
                        {
                            Texture temp = hit.collider.gameObject.transform.GetChild(0).GetComponent<UITexture>().mainTexture;
                            hit.collider.gameObject.transform.GetChild(0).GetComponent<UITexture>().mainTexture = obj.GetComponent<UITexture>().mainTexture;
                            obj.GetComponent<UITexture>().mainTexture = temp;
                        }
                        else
                        {
                            hit.collider.gameObject.transform.GetChild(0).GetComponent<UITexture>().enabled = true;
                            hit.collider.gameObject.transform.GetChild(0).GetComponent<UITexture>().mainTexture = obj.GetComponent<UITexture>().mainTexture;
                            obj.GetComponent<UITexture>().enabled = false;
                            obj.GetComponent<Collider>().enabled = false;
                        }
                    }

                }
            }

            obj.transform.localPosition = Vector3.zero;
        }


        if (obj.name == "Props")
        {
            if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out hit))
            {


                // Prop types 4 and 5 only take effect when dropped on the hero (LeadRole), and
                // every other type only on a monster; any other drop does nothing.
                int attackId = int.Parse(obj.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);

                if (hit.collider.gameObject.name.Contains("Monster_") && attackId != 4 && attackId != 5)
                {
                    WarsongRole.Instance.PlayAttack(obj, hit.collider.gameObject);
                }

                if (hit.collider.gameObject.name == "LeadRole")
                {
                    if (attackId == 4 || attackId == 5)
                    {
                        WarsongRole.Instance.PlayAttack(obj, hit.collider.gameObject);
                    }
                }
            }

            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<UITexture>().enabled = false;
            obj.GetComponent<UITexture>().depth = 1;
            obj.GetComponent<UITexture>().enabled = true;
        }

        if (obj.name.Contains("MagicCard_"))
        {

            // The card index N comes from the object's name and sets its home slot at x =
            // (N-1)*120 - 100, y -535; for example, N 1 sits at -100 and N 3 at 140.
            int index = int.Parse(obj.name.Split('_')[1]);
            if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                int cardType = int.Parse(obj.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
                if (hit.collider.gameObject.name.Contains("Monster_"))
                {
                    // Card types 0, 2, 3 and 9 target monsters. A monster whose id is above 9
                    // refuses them, and the card goes back to its slot at depth 10 without being
                    // spent.
                    if (cardType == 0 || cardType == 3 || cardType == 2 || cardType == 9)
                    {
                        if (hit.collider.gameObject.GetComponent<WarsongNPC>().id > 9)
                        {
                            obj.transform.localPosition = new Vector3((index - 1) * 120 - 100, -535, 0);
                            if (obj.GetComponent<UITexture>().enabled)
                            {
                                obj.GetComponent<UITexture>().enabled = false;

                                obj.GetComponent<UITexture>().depth = 10;
                                obj.GetComponent<UITexture>().enabled = true;

                            }
                            else
                            {
                                obj.GetComponent<UITexture>().depth = 10;
                            }

                            return;
                        }
                        CardSkill(cardType, hit.collider.gameObject);
                        // A cast card counts toward cardPosCount and is hidden. The shared tail
                        // below then only resets its depth, so a cast card stays invisible while a
                        // rejected one is shown again.
                        WarsongStoreManager.Instance.cardPosCount += 1;
                        obj.GetComponent<UITexture>().enabled = false;
                    }
                }

                if (hit.collider.gameObject.name == "LeadRole")
                {
                    // Card types 1, 4, 5, 6 and 7 apply only when dropped on the hero.
                    if (cardType == 4 || cardType == 5 || cardType == 6 || cardType == 7 || cardType == 1)
                    {
                        CardSkill(cardType, hit.collider.gameObject);
                        WarsongStoreManager.Instance.cardPosCount += 1;
                        obj.GetComponent<UITexture>().enabled = false;
                    }
                }

                if (hit.collider.gameObject.name == "Props")
                {
                    if (cardType == 8)
                    {
                        // Card 8 applies only to a prop whose first-child label, which holds the
                        // level, is not already "5".
                        if (hit.collider.gameObject.transform.GetChild(0).GetComponent<UILabel>().text != "5")
                        {
                            CardSkill(cardType, hit.collider.gameObject);
                            WarsongStoreManager.Instance.cardPosCount += 1;
                            obj.GetComponent<UITexture>().enabled = false;
                        }

                    }
                }
            }
            obj.transform.localPosition = new Vector3((index - 1) * 120 - 100, -535, 0);

            if (obj.GetComponent<UITexture>().enabled)
            {
                obj.GetComponent<UITexture>().enabled = false;

                obj.GetComponent<UITexture>().depth = 10;
                obj.GetComponent<UITexture>().enabled = true;

            }
            else
            {
                obj.GetComponent<UITexture>().depth = 10;
            }

        }


    }


    //这个道具出来，是挂载的遮挡里面的boxGroup，所有场上的道具先查询然后对应类型的更改属性
    void PropsChange(int type)
    {
        for (int i = 0; i < 20; i++)
        {
            if (!WarsongUI.Instance.boxGroup.GetChild(i).GetChild(0).gameObject.activeSelf)
            {
                int propsType = int.Parse(WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
                int level = int.Parse(WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(0).GetComponent<UILabel>().text);

                // Mode 3 turns type-5 props into type 3, adding 20% of the base attack per level
                // above 1. For example, with attackValues[3] 50 at level 3, this gives 50*0.2*2 =
                // 20, so the label shows 70.
                if (type == 3 && propsType == 5)
                {
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).Find("MFK_ZengYi").gameObject.SetActive(false);
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).Find("MFK_ZengYi").gameObject.SetActive(true);
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture = WarsongUI.Instance.propsTexs[3];
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text = ((int)(WarsongPropsManager.Instance.attackValues[3] * 0.2f * (level - 1)) + WarsongPropsManager.Instance.attackValues[3]).ToString();

                }
                // Mode 5 turns type-3 props into type 5, adding 10% per level above 1; with
                // attackValues[5] 40 at level 3, the label shows 40 + 8 = 48. propsType was read
                // before the first branch could change the texture, so a slot converts at most
                // once per call.
                if (type == 5 && propsType == 3)
                {
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).Find("MFK_ZengYi").gameObject.SetActive(false);
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).Find("MFK_ZengYi").gameObject.SetActive(true);
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetComponent<UITexture>().mainTexture = WarsongUI.Instance.propsTexs[5];
                    WarsongUI.Instance.boxGroup.GetChild(i).GetChild(1).GetChild(1).GetComponent<UILabel>().text = ((int)(WarsongPropsManager.Instance.attackValues[5] * 0.1f * (level - 1)) + WarsongPropsManager.Instance.attackValues[5]).ToString();
                }
            }
        }




    }

    //所有NPC位置
    IEnumerator NpcPosChange()
    {
        Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup");

        switch (npcGroup.childCount)
        {

            case 1:
                {
                    // With one NPC, it jumps to a random position in [currNpcPos, waitNpcPos); if
                    // the two are equal, Range returns currNpcPos. Its old position is marked
                    // cleared and its new one unmarked.
                    int pos = UnityEngine.Random.Range(WarsongNPCManager.Instance.currNpcPos, WarsongNPCManager.Instance.waitNpcPos);
                    int posId = npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId;
                    WarsongEffectManager.Instance.ShowNpcChangePos(pos * 130 - moveTotal * 130);
                    yield return new WaitForSeconds(1.2f);
                    npcGroup.GetChild(0).localPosition = new Vector3(pos * 130, 275, 0);
                    npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId = pos;

                    WarsongNPCManager.Instance.diePosIdList.Add(posId);

                    if (WarsongNPCManager.Instance.diePosIdList.Contains(pos))
                    {
                        WarsongNPCManager.Instance.diePosIdList.Remove(pos);
                    }
                }
                break;

            // With two objects, they swap x positions and posIds. Each object may be an NPC or a
            // collectable, and when one of them is a collectable, its list entry moves to the
            // NPC's old position because the two trade places.
            case 2:
                {
                    int posId;
                    if (npcGroup.GetChild(0).GetComponent<WarsongNPC>() != null)
                    {
                        posId = npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId;
                    }
                    else
                    {
                        posId = npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId;


                        if (WarsongNPCManager.Instance.diePosIdList.Contains(posId))
                        {
                            WarsongNPCManager.Instance.diePosIdList.Remove(posId);
                        }

                        WarsongNPCManager.Instance.diePosIdList.Add(npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId);
                    }



                    if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() == null)
                    {

                        int pos2 = npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId;


                        if (WarsongNPCManager.Instance.diePosIdList.Contains(pos2))
                        {
                            WarsongNPCManager.Instance.diePosIdList.Remove(pos2);
                        }

                        WarsongNPCManager.Instance.diePosIdList.Add(npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId);
                    }

                    // Child 0's x is stored before it is overwritten, so child 1 can take it
                    // afterwards.
                    int pos = (int)npcGroup.GetChild(0).localPosition.x;
                    WarsongEffectManager.Instance.ShowNpcChangePos(npcGroup.GetChild(0).localPosition.x - moveTotal * 130);
                    WarsongEffectManager.Instance.ShowNpcChangePos(npcGroup.GetChild(1).localPosition.x - moveTotal * 130);
                    yield return new WaitForSeconds(1.2f);
                    npcGroup.GetChild(0).localPosition = new Vector3(npcGroup.GetChild(1).localPosition.x, 275, 0);
                    npcGroup.GetChild(1).localPosition = new Vector3(pos, 275, 0);


                    if (npcGroup.GetChild(0).GetComponent<WarsongNPC>() != null)
                    {
                        if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId;


                        }
                    }
                    else
                    {
                        if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId;

                        }
                    }

                    if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                    {
                        npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId = posId;
                    }
                    else
                    {
                        npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId = posId;
                    }
                }
                break;
            case 3:
                {
                    // Collectable positions are removed from the list before the rotation and
                    // added back afterwards under their new posIds.
                    for (int i = 0; i < 3; i++)
                    {
                        if (npcGroup.GetChild(i).GetComponent<WarsongNPC>() == null)
                        {
                            int diePos = npcGroup.GetChild(i).GetComponent<WarsongCollectObj>().posId;
                            if (WarsongNPCManager.Instance.diePosIdList.Contains(diePos))
                            {
                                WarsongNPCManager.Instance.diePosIdList.Remove(diePos);
                            }
                        }
                    }

                    int posId;
                    if (npcGroup.GetChild(0).GetComponent<WarsongNPC>() != null)
                    {
                        posId = npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId;
                    }
                    else
                    {
                        posId = npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId;

                    }



                    int pos = (int)npcGroup.GetChild(0).localPosition.x;
                    WarsongEffectManager.Instance.ShowNpcChangePos(npcGroup.GetChild(0).localPosition.x - moveTotal * 130);
                    WarsongEffectManager.Instance.ShowNpcChangePos(npcGroup.GetChild(1).localPosition.x - moveTotal * 130);
                    WarsongEffectManager.Instance.ShowNpcChangePos(npcGroup.GetChild(2).localPosition.x - moveTotal * 130);

                    yield return new WaitForSeconds(1.2f);

                    // Positions rotate: child 0 takes child 2's x, child 2 takes child 1's, and
                    // child 1 takes child 0's saved x. So x 130, 260, 390 become 390, 130, 260,
                    // and posIds follow the same rotation.
                    npcGroup.GetChild(0).localPosition = new Vector3(npcGroup.GetChild(2).localPosition.x, 275, 0);

                    npcGroup.GetChild(2).localPosition = npcGroup.GetChild(1).localPosition;
                    npcGroup.GetChild(1).localPosition = new Vector3(pos, 275, 0);


                    if (npcGroup.GetChild(0).GetComponent<WarsongNPC>() != null)
                    {
                        if (npcGroup.GetChild(2).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(2).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(2).GetComponent<WarsongCollectObj>().posId;


                        }
                    }
                    else
                    {
                        if (npcGroup.GetChild(2).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(2).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(0).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(2).GetComponent<WarsongCollectObj>().posId;

                        }
                    }


                    if (npcGroup.GetChild(2).GetComponent<WarsongNPC>() != null)
                    {
                        if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(2).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(2).GetComponent<WarsongNPC>().posId = npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId;


                        }
                    }
                    else
                    {
                        if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                        {
                            npcGroup.GetChild(2).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId;
                        }
                        else
                        {
                            npcGroup.GetChild(2).GetComponent<WarsongCollectObj>().posId = npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId;

                        }
                    }


                    if (npcGroup.GetChild(1).GetComponent<WarsongNPC>() != null)
                    {
                        npcGroup.GetChild(1).GetComponent<WarsongNPC>().posId = posId;
                    }
                    else
                    {
                        npcGroup.GetChild(1).GetComponent<WarsongCollectObj>().posId = posId;
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (npcGroup.GetChild(i).GetComponent<WarsongNPC>() == null)
                        {
                            int diePos = npcGroup.GetChild(i).GetComponent<WarsongCollectObj>().posId;

                            WarsongNPCManager.Instance.diePosIdList.Add(diePos);

                        }
                    }
                }
                break;
        }

        yield break;
    }

    //选择的卡片技能
    void CardSkill(int id, GameObject obj)
    {
        WarsongSound.Instance.PlayEffectSound(WarsongSound.Instance.cardClips[id],0f);
        switch (id)
        {
            //变羊
            case 0:
                WarsongEffectManager.Instance.ShowNpcChangePos(obj.transform.localPosition.x - moveTotal * 130);
                // Sheep card: current HP shows 1, and the bar fill is 5 divided by the second
                // space-separated field of the MaxHP label; a label like "HP 50" gives a fill of
                // 0.1. The Risk and skill state icons are hidden.
                obj.transform.Find("NpcHp/CurrHP").GetComponent<UILabel>().text = "1";
                obj.transform.Find("NpcHp/HpBar").GetComponent<UITexture>().fillAmount = 5f / float.Parse(obj.transform.Find("NpcHp/MaxHP").GetComponent<UILabel>().text.Split(' ')[1]);
                obj.GetComponent<WarsongNPC>().npcSA.skeletonDataAsset = WarsongNPCManager.Instance.sheepDataAsset;

                obj.GetComponent<WarsongNPC>().isSheep = true;
                obj.GetComponent<WarsongNPC>().npcSA.Initialize(true);
                obj.transform.Find("State/Risk").gameObject.SetActive(false);
                obj.transform.Find("State/skill").gameObject.SetActive(false);
                break;
            //反伤
            case 1:
                // Reflect status icon and effect; ReSetGame switches both off again.
                WarsongUI.Instance.roleCardStates[0].SetActive(true);
                WarsongEffectManager.Instance.ShowEff("MFK_FanShan", true);

                break;
            case 2:
               
                StartCoroutine(NpcPosChange());
                break;
            case 3:
                // Scarecrow card: the monster's own id is saved in changeNpcId and changeCount is
                // set to 3, so CheckScarecrow restores it on the fourth round end after this.
                WarsongEffectManager.Instance.ShowNpcChangePos(obj.transform.localPosition.x - moveTotal * 130);
                obj.transform.Find("State/Risk").gameObject.SetActive(false);
                obj.transform.Find("State/skill").gameObject.SetActive(false);
                obj.GetComponent<WarsongNPC>().isScarecrow = true;
                obj.GetComponent<WarsongNPC>().npcSA.skeletonDataAsset = WarsongNPCManager.Instance.scarecrowDataAsset;
                obj.GetComponent<WarsongNPC>().npcSA.Initialize(true);
                changeNpcId = obj.GetComponent<WarsongNPC>().id;
                changeCount = 3;
                ScarecrowNpc = obj;
                break;
            case 4:
                // Card 4 status icon and effect; ReSetGame clears both.
                WarsongUI.Instance.roleCardStates[1].SetActive(true);
                WarsongEffectManager.Instance.ShowEff("MFK_XiXie2", true);
                break;
            case 5:
               

                PropsChange(3);
                break;
            case 6:
               
                PropsChange(5);
                break;
            case 7:
                // Resets the per-round box and attack counters, so OpenBox accepts three more
                // boxes this round.
                WarsongUI.Instance.UpdateOpenBoxCount(0);
                WarsongMain.Instance.currOpenBoxCount = 0;
                WarsongMain.Instance.currAttackCount = 0;
                break;
            case 8:
               

                // Card 8 sets a prop to level 5. Bonus attack is 30% of base per level for types
                // below 4 and 20% for types 4 and up, applied as five levels: base 40 for type 2
                // gives 40 + 60 = 100, and for type 4 gives 40 + 40 = 80.
                int attackId = int.Parse(obj.GetComponent<UITexture>().mainTexture.name.Split('_')[1]);
                float fixFloat = 0.3f;
                if (attackId >= 4)
                {
                    fixFloat = 0.2f;
                }

                int attackValue = (int)(WarsongPropsManager.Instance.attackValues[attackId] * fixFloat * 5f) + WarsongPropsManager.Instance.attackValues[attackId];

                obj.transform.Find("LevelLabel").GetComponent<UILabel>().text = "5";
                obj.transform.Find("AttackLabel").GetComponent<UILabel>().text = attackValue.ToString();

                StartCoroutine(ShowAddMaxEff(obj));
                WarsongUI.Instance.ShowLevelTex(obj.transform.Find("ClassIcon"), 5);
                break;
            case 9:

                // Parses the whole MaxHP label as an integer. For example, with max 100, a current
                // HP of 49 passes the check below (98 < 100) while 50 does not.
                int npcMaxHp = int.Parse(obj.transform.Find("NpcHp/MaxHP").GetComponent<UILabel>().text);

                int npcCurrHp = int.Parse(obj.transform.Find("NpcHp/CurrHP").GetComponent<UILabel>().text);

                // Card 9 only acts on a monster below half its max HP. It calls PlayBeAttack with
                // the full max HP as the amount.
                if (npcCurrHp * 2 < npcMaxHp)
                {
                    obj.GetComponent<WarsongNPC>().PlayBeAttack(npcMaxHp);
                    WarsongEffectManager.Instance.ShowCardAttackEff("MFK_CaiJieZhiQian", obj);
                }

                break;
        }
    }

    /// <summary>
    /// Shows the MFK_CuiLian effect for 1 s, then leaves DaoJu_Max on as a lasting max-level
    /// marker; OpenBox hides both when the slot is reused.
    /// </summary>
    IEnumerator ShowAddMaxEff(GameObject obj)
    {
        obj.transform.Find("MFK_CuiLian").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        obj.transform.Find("MFK_CuiLian").gameObject.SetActive(false);
        obj.transform.Find("DaoJu_Max").gameObject.SetActive(true);
    }
}
