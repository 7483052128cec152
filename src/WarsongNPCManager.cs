/*
 * Runs the enemy side of each round on the fight background, and is reached through the static
 * Instance, which Awake sets and OnDestroy clears. IEUpdateNpcAttack scans the NpcGroup children,
 * queues those whose attack counter reads zero in attactList and warns the rest, then either hands
 * the round back or plays the first queued attacker. UpdateCreatNpc fills free slots from
 * waitNpcPos onward with collectibles or random NPC prefabs. UpdateNpc resets one to three of the
 * first prefabs at slot 0 and raises currNpcCount by that number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class WarsongNPCManager : MonoBehaviour
{
	public static WarsongNPCManager Instance;

	public GameObject[] npcs;
	public GameObject[] collects;
	public int dieCount;
	public int currDieCount;
	public int currNpcPos;
	public int waitNpcPos;
	public int updateNpcCount;
	public int currNpcCount = 3;
	public int currNpcLevel = 1;
	public int bossIndex = 10;
	public int roomIndex = 1;

	public int targetBgCount = 5;
	/// <summary>
	/// Child indices of NpcGroup taken at scan time for NPCs whose counter hit zero; entry 0
	/// attacks next.
	/// </summary>
	public List<int> attactList = new List<int>();
	/// <summary>
	/// Slot positions filled by collectibles in UpdateCreatNpc, each added once.
	/// </summary>
	public List<int> diePosIdList = new List<int>();
	public List<int> dieIdList = new List<int>();

	public SkeletonDataAsset sheepDataAsset;
	public SkeletonDataAsset scarecrowDataAsset;
	public SkeletonDataAsset[] npcDataAssets;

	public List<BossInfo> m_BossInfo = new List<BossInfo> ();

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	public void UpdateNpcAttack ()
	{
		StartCoroutine (IEUpdateNpcAttack ());
	}

	public IEnumerator IEUpdateNpcAttack ()
	{
		Transform npcGroup = WarsongUI.Instance.fightBGPage.transform.Find ("NpcGroup");
		for (int i = 0; i < npcGroup.childCount; i++) {
			WarsongNPC npc = npcGroup.GetChild (i).GetComponent<WarsongNPC> ();
			if (npc != null) {
				if (npc.isScarecrow)
					continue;
				// The label must hold integer text, or int.Parse throws a FormatException.
				int attackCount = int.Parse (npc.attackCountLabel.text);
				if (attackCount == 0) {
					npc.tempPosId = i;
					attactList.Add (i);
				} else {
					npc.NpcStateWarning (attackCount);
				}
			}
		}

		// No attacker: the overlay shows for 3.3 seconds, then props level up, the open-box and
		// attack counters reset to zero and the round button comes back. With attackers it stays
		// hidden until EnableRoleAttack restores the hero's turn.
		if (Instance.attactList.Count == 0) {
			WarsongUI.Instance.startGamePage.transform.parent.Find ("Black_BG_4").gameObject.SetActive (true);
			yield return new WaitForSeconds (3.3f);
			WarsongUI.Instance.startGamePage.transform.parent.Find ("Black_BG_4").gameObject.SetActive (false);
			WarsongUI.Instance.PropsLevelUp ();
			WarsongMain.Instance.currOpenBoxCount = 0;
			WarsongMain.Instance.currAttackCount = 0;
			WarsongUI.Instance.UpdateOpenBoxCount (0);
			WarsongUI.Instance.roundBtn.SetActive (true);
		} else {
			yield return new WaitForSeconds (1);
			WarsongUI.Instance.roundBtn.SetActive (false);
			WarsongRole.Instance.roleAttack = false;
			WarsongUI.Instance.startGamePage.transform.parent.Find ("Black_BG_4").gameObject.SetActive (true);
			// Only the head of the queue attacks here; any further attackers stay in attactList.
			int id = attactList [0];
			npcGroup.GetChild (id).GetComponent<WarsongNPC> ().PlayAttack ();
			Instance.attactList.RemoveAt (0);
		}
	}

	public void UpdateCreatNpc ()
	{
		// Caps the spawn count so moveTotal plus existing children stays at 14: with moveTotal 6
		// and 5 children, a request of 5 drops to 3. If the sum passes 14 the cap goes negative
		// and the loop below spawns nothing.
		if (14 - (WarsongMain.Instance.moveTotal + WarsongUI.Instance.fightBGPage.transform.Find ("NpcGroup").childCount) < updateNpcCount) {
			updateNpcCount = 14 - (WarsongMain.Instance.moveTotal + WarsongUI.Instance.fightBGPage.transform.Find ("NpcGroup").childCount);
		}

		while (updateNpcCount > 0) {
			// Range with int bounds excludes the maximum, so rnd is 0 to 19 and a collectible
			// appears 3 times in 20; within that, collects[1] is chosen 1 time in 5.
			int rnd = Random.Range (0, 20);
			if (rnd < 3) {
				GameObject collect;
				if (Random.Range (0, 5) == 0) {
					collect = collects [1];
				} else {
					collect = collects [0];
				}
				GameObject obj = GameObject.Instantiate (collect);
				obj.transform.parent = WarsongUI.Instance.fightBGPage.transform.Find ("NpcGroup");
				// Slots are 130 units apart: slot 4 sits at x = 520.
				obj.transform.localPosition = new Vector3 (waitNpcPos * 130, 280f, 0);
				obj.transform.localScale = Vector3.one;
				obj.GetComponent<WarsongCollectObj> ().posId = waitNpcPos;
				obj.GetComponent<UITexture> ().depth = 2;
				if (!Instance.diePosIdList.Contains (waitNpcPos)) {
					Instance.diePosIdList.Add (waitNpcPos);
				}
			} else {
				// Yields 0 to 9, so npcs needs at least ten entries.
				int npcIndex = UnityEngine.Random.Range (0, 10);
				GameObject npc = Instantiate (npcs [npcIndex]);
				npc.name = npcs [npcIndex].name;
				npc.SetActive (true);
				npc.GetComponent<WarsongNPC> ().DieReset (waitNpcPos);
			}
			waitNpcPos++;
			updateNpcCount--;
		}
	}

	public void UpdateNpc ()
	{
		// Yields 1, 2 or 3, so one of the three cases always runs.
		switch (Random.Range (1, 4)) {
		case 1:
			currNpcCount += 1;
			npcs [Random.Range (0, 3)].GetComponent<WarsongNPC> ().DieReset (0);
			break;
		case 2:
			currNpcCount += 2;
			npcs [0].GetComponent<WarsongNPC> ().DieReset (0);
			npcs [1].GetComponent<WarsongNPC> ().DieReset (0);
			break;
		case 3:
			currNpcCount += 3;
			npcs [0].GetComponent<WarsongNPC> ().DieReset (0);
			npcs [1].GetComponent<WarsongNPC> ().DieReset (0);
			npcs [2].GetComponent<WarsongNPC> ().DieReset (0);
			break;
		}
	}
}
