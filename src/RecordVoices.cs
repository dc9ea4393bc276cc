/*
 * Records a three-second microphone clip into an AudioSource that is added at start, and offers a
 * button to play it back. The record button shows the recording sprite until the three seconds are
 * up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RecordVoices : MonoBehaviour
{
	public AudioSource _audioSource;

	public Button RecordButton;
	public Button ReplayButton;
	public Sprite RecordingTexture;
	public Sprite NotRecordingTexture;

	// Start is called before the first frame update
	void Start()
	{
		_audioSource = gameObject.AddComponent<AudioSource>();
		RecordButton.onClick.AddListener(RecordVoice);
		ReplayButton.onClick.AddListener(() => { _audioSource.Play(); });
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void RecordVoice()
	{
		// Ends any recording running on the default device, so a new press restarts the recording.
		Microphone.End(null);
		_audioSource.clip = Microphone.Start(null, false, 3, 44100);
		RecordButton.gameObject.GetComponent<Image>().sprite = RecordingTexture;

		StartCoroutine("ChangeRecordButton");
	}

	IEnumerator ChangeRecordButton()
	{
		yield return new WaitForSeconds(3);
		
		RecordButton.gameObject.GetComponent<Image>().sprite = NotRecordingTexture;
	}
}
