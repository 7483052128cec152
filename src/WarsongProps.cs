/*
 * Holds a prop's lockedRound counter, starting at zero.
 */
using UnityEngine;


public class WarsongProps : MonoBehaviour
{
	public int lockedRound = 0;
}
