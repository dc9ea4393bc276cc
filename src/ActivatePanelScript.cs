/*
 * Sets the Animator bool "ActivatePanel" to whatever callers pass, toggling the panel animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivatePanelScript : MonoBehaviour
{
	public void ActivatePanel(bool activate)
	{
		Animator animator = GetComponent<Animator>();
		animator.SetBool("ActivatePanel", activate);
	}
}
