/*
 * Types lines of text one character at a time into a TextMeshPro label by raising
 * maxVisibleCharacters on a coroutine. NextMessage fires the event matching the current line, then
 * either moves on to the next line or, after the last line, raises textMessagesFinished.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class KwiggelStartTalkScript : MonoBehaviour {
    private TextMeshProUGUI _textComponent;

    [Range(0.01f, 0.4f)]
    public float TimeBetweenLetters = 0.04f;

    public string[] KwiggelsLines;
    public UnityEvent[] LineEvents;
    public UnityEvent textMessagesFinished;
    private int _currentMessageIndex = 0;
    private PlayersComponent _playersComponent;

    private void Start() {
        _playersComponent = FindObjectOfType<PlayersComponent>();
        _textComponent = GetComponent<TextMeshProUGUI>();
        _textComponent.text = string.Empty;
        StartCoroutine("TypeText");
    }
    
    /// <summary>
    /// After the last line the index is not advanced, so each further call fires that line's event
    /// and textMessagesFinished again.
    /// </summary>
    public void NextMessage() {
        if (_currentMessageIndex < LineEvents.Length) {
            LineEvents[_currentMessageIndex].Invoke();
        }

        // Stopping by name works because the coroutine was started by its string name; this cuts
        // off a line that is still being typed.
        StopCoroutine("TypeText");
        _textComponent.text = string.Empty;
        if (_currentMessageIndex < KwiggelsLines.Length - 1) {
            _currentMessageIndex++;
            StartCoroutine("TypeText");
        } else {
            textMessagesFinished.Invoke();
        }
    }
    private IEnumerator TypeText() {
        var composedText = KwiggelsLines[_currentMessageIndex];

        // The integer Random.Range excludes its upper bound, so the name comes from index 0 to
        // Count-1.
        composedText = composedText.Replace("<RandomPlayer>", _playersComponent?.Players[Random.Range(0,_playersComponent.Players.Count)]);
        
        _textComponent.text = composedText;
        _textComponent.maxVisibleCharacters = 0;

        // The mesh is rebuilt now so that characterCount matches the new text before the reveal
        // starts.
        _textComponent.ForceMeshUpdate();

        var maxCharacters =_textComponent.textInfo.characterCount;
        var counter = 0;

        var wait = new WaitForSeconds(TimeBetweenLetters);

        // With 10 characters and a 0.04 s delay, the whole line is shown after 10 waits (0.4 s),
        // and the loop then exits.
        while (true) {
            _textComponent.maxVisibleCharacters = counter;

            if (counter >= maxCharacters) {
                break;
            }

            counter += 1;

            yield return wait;
        }
    }
}
