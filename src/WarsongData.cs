/*
 * Static-instance holder of fixed integer tables: two rows of five role prop ids, two rows of
 * target ids that include -1, and ten NPC hp values.
 */
using UnityEngine;

public class WarsongData : MonoBehaviour {
	public static WarsongData Instance;
	public int[,] roleSelectProps = new int[,] { {0,5,3,4,2},{0,1,2,3,4} };
	public int[,] roleTargetProps = new int[,] { {-1,-1,-1,-1,-1} ,{8,9,-1,-1,-1} };
	public int[] npcHpsXX = new int[] { 1,2,3,2,2,3,3,4,5,1 };

	void Awake () {
		Instance = this;
	}
	void OnDestroy()
	{
		Instance = null;
	}
	void Start () {
	


	
	}
	

}
