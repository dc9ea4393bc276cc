/*
 * Empty marker component that tags objects whose AudioSource holds a noun sound.
 */
using UnityEngine;

public class Noun : MonoBehaviour
{
	
}
