/*
 * Runs a Kwiggel dialogue. It picks the sequence to play, then types each message into the TalkBox
 * text letter by letter while setting Kwiggel's animation. NextMessage fires the current message's
 * event, stops the typing, and moves to the next message. After the last message it raises the
 * hacking target and loads the sequence's scene, handing the follow-up sequence over through a new
 * TextSceneToLoad object. A HackingProcess is found or created and kept across scene loads.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public KwiggelSequence InitialSequence;

	private KwiggelSequence Sequence;
	private TextMeshProUGUI _textBox;
	private PlayersComponent _playersComponent;
	private KwiggelController _kwiggelController;
	private int _currentMessageIndex;
	private HackingProcess _hackingProcess;
	
	[Range(.01f, .4f)]
	// The time Kwiggel waits between each letter
	public float TimeBetweenLetters = .04f;


	// Start is called before the first frame update
	void Start()
	{
		LoadSequence();
		_textBox = GameObject.FindGameObjectWithTag("TalkBox").GetComponent<TextMeshProUGUI>();
		_playersComponent = FindObjectOfType<PlayersComponent>();
		_kwiggelController = FindObjectOfType<KwiggelController>();
		_hackingProcess = FindObjectOfType<HackingProcess>();
		
		
		if(_hackingProcess == null)
		{
			_hackingProcess = new GameObject("HackingProgress").AddComponent<HackingProcess>();
		}

		// This keeps hacking progress alive from scene to scene; the object is only created when
		// no earlier scene left one behind.
		DontDestroyOnLoad(_hackingProcess);

		if(Debug.isDebugBuild)
		{
			Debug.Log($"${Sequence.name}::{_currentMessageIndex + 1}");
		}
		
		
		
		StartCoroutine("TypeText");
	}

	private void LoadSequence()
	{
		if(Sequence != null)
		{
			return;
		}
		
		TextSceneToLoad textSceneToLoad = FindObjectOfType<TextSceneToLoad>();

		// A TextSceneToLoad left by the previous scene takes priority over InitialSequence. It is
		// destroyed once read, so a later search cannot pick it up again.
		if(textSceneToLoad != null)
		{
			Sequence = textSceneToLoad.NextSequence;
			Destroy(textSceneToLoad.gameObject);
		}
		else
		{
			Sequence = InitialSequence;
		}
	}

	public void NextMessage()
	{
		Sequence[_currentMessageIndex].MessageEvent.Invoke();

		StopCoroutine("TypeText");
		_textBox.text = string.Empty;

		if(_currentMessageIndex < Sequence.Sequences.Count - 1)
		{
			_currentMessageIndex++;

			if(Debug.isDebugBuild)
			{
				Debug.Log($"${Sequence.name}::{_currentMessageIndex + 1}");
			}
			
			StartCoroutine("TypeText");
		}
		else
		{
			_hackingProcess.NextHackingProgress += 3.84615384615385f;

			// Created just before the load; its Awake keeps it alive across the load.
			TextSceneToLoad toLoad = new GameObject().AddComponent<TextSceneToLoad>();
			toLoad.NextSequence = Sequence.FollowUp;
			SceneManager.LoadScene(Sequence.SceneToSwitchTo);
		}
	}

	private IEnumerator TypeText()
	{
		var currentSequence = Sequence[_currentMessageIndex];
		string composedText = currentSequence.Message;
		composedText = composedText.Replace("<RandomPlayer>", _playersComponent?.Players[Random.Range(0, _playersComponent.Players.Count)]);
		composedText = composedText.Replace("<Player1>", _playersComponent?.Players[0]);
		composedText = composedText.Replace("<Player2>", _playersComponent?.Players[1]);
		composedText = composedText.Replace("<Player3>", _playersComponent?.Players[2]);
		composedText = composedText.Replace("<Player4>", _playersComponent?.Players[3]);
		_textBox.text = composedText;
		_textBox.maxVisibleCharacters = 0;
		// The mesh update makes textInfo count the characters of the new text before the reveal
		// loop relies on that count.
		_textBox.ForceMeshUpdate();
		var maxCharacters = _textBox.textInfo.characterCount;
		int counter = 0;
		var wait = new WaitForSeconds(TimeBetweenLetters);

		_kwiggelController.ChangeAnimationState((int) currentSequence.Animation);
		
		while (true)
		{
			// One more character is revealed per wait, from 0 up to the full count. Setting the
			// count before the check means the whole text is shown when the loop ends.
			_textBox.maxVisibleCharacters = counter;

			if (counter >= maxCharacters)
			{
				break;
			}

			counter++;
			
			yield return wait;
		}

	}
}
