/*
 * Singleton holding prop attack values; attackValues defaults to six entries, from 10 to 30.
 */
using UnityEngine;

public class WarsongPropsManager : MonoBehaviour
{
	public static WarsongPropsManager Instance;

	public int[] baseAttackValue;
	public int[] attackValues = new int[]{ 12, 15, 25, 10, 30, 30 };

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}
}
