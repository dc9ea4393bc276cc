using TMPro;
using UnityEngine;

public class Register : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	/// <summary>
	/// Adds every TMP input field's text to the players list, empty ones included. Nothing is
	/// cleared first, so repeated calls add duplicates.
	/// </summary>
	public void AddNamesToPlayers()
	{
		var playersComponent = FindObjectOfType<PlayersComponent>();
		TMP_InputField[] names = FindObjectsOfType<TMP_InputField>();

		foreach (TMP_InputField input in names)
		{
			playersComponent.Players.Add(input.text);
		}
	}
}
