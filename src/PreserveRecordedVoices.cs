/*
 * Lets the player move on only once every RecordVoices object has a clip; Update enables or
 * disables NextStepButton to match. On click, each recording's clip is copied onto a new
 * AudioSource object that survives scene loads and is tagged Adjective or Noun. The KwiggelTalking
 * scene then loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreserveRecordedVoices : MonoBehaviour
{
	public Button NextStepButton;
	
	private List<AudioSource> _audioSources;
	
	private List<RecordVoices> recordings;
	
	// Start is called before the first frame update
	void Start()
	{
		recordings = FindObjectsOfType<RecordVoices>().ToList();
		
		NextStepButton.onClick.AddListener(() =>
		{
			_audioSources = FindObjectsOfType<RecordVoices>()
				.Select(voices => voices.gameObject.GetComponent<AudioSource>())
				.ToList();

			Adjective adjective = FindObjectOfType<Adjective>();
			Noun noun = FindObjectOfType<Noun>();

			for (int i = 0; i < _audioSources.Count; i++)
			{
				AudioSource source = _audioSources[i];
				GameObject audioHolder = new GameObject($"AudioClip-{i}");
				DontDestroyOnLoad(audioHolder);
				AudioSource copy = audioHolder.AddComponent<AudioSource>();

				copy.clip = source.clip;

				// The check looks at the scene's existing Adjective and Noun objects found before
				// the loop, not at the source, so every copy made in one click gets the same tag.
				// With neither object present, it throws.
				if (adjective != null && adjective.gameObject.GetComponent<AudioSource>() == null)
				{
					audioHolder.AddComponent<Adjective>();
				}
				else if(noun != null)
				{
					audioHolder.AddComponent<Noun>();
				}
				else
				{
					throw new ArgumentNullException("This scene needs a Adjective or Noun");
				}
			}

			SceneManager.LoadScene("KwiggelTalking");
		});
	}

	IEnumerator PlaySounds()
	{
		foreach (AudioSource audioSource in _audioSources)
		{
			audioSource.Play();
			yield return new WaitForSeconds(audioSource.clip.length);
		}
	}

	// Update is called once per frame
	void Update()
	{
		NextStepButton.interactable = recordings.All(recorder => recorder._audioSource.clip != null);
	}
}
