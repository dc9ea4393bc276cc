using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads SceneToSwitchTo; called from button and script events.
/// </summary>
public class SwitchSceneScript : MonoBehaviour
{
	public string SceneToSwitchTo;

	public void SwitchScene()
	{
		SceneManager.LoadScene(SceneToSwitchTo);
	}
}
