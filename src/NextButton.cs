using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wires this button to GameController.NextMessage; a GameController must exist in the scene.
/// </summary>
public class NextButton : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		Button button = GetComponent<Button>();

		GameController controller = FindObjectOfType<GameController>();
		
		button.onClick.AddListener(controller.NextMessage);
	}
}
