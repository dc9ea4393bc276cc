/*
 * Shared hacking progress: the current value and the next target.
 */
using UnityEngine;

public class HackingProcess : MonoBehaviour
{
	public float NextHackingProgress;
	public float CurrentHackingProgress;
}
