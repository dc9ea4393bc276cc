/*
 * Empty marker component; other scripts find Adjective objects to reach their AudioSources.
 */
using UnityEngine;

public class Adjective : MonoBehaviour
{
	
}
