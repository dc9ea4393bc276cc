/*
 * Plays the saved voice clips as a random phrase, then returns to the KwiggelTalking scene. Start
 * collects the AudioSources on Adjective and Noun objects. PlaySounds queues every adjective once
 * in shuffled order followed by the first noun, and the Play coroutine plays them back to back,
 * waiting for each clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayVoicesRandomly : MonoBehaviour
{
	private AudioSource[] _adjectiveAudioSources;
	private AudioSource[] _nounAudioSources;
	private List<AudioSource> _soundQueue;
	
	// Start is called before the first frame update
	void Start()
	{
		_adjectiveAudioSources = FindObjectsOfType<Adjective>().Select(adjective => adjective.GetComponent<AudioSource>()).ToArray();
		_nounAudioSources = FindObjectsOfType<Noun>().Select(noun => noun.GetComponent<AudioSource>()).ToArray();
		_soundQueue = new List<AudioSource>();
	}

	public void PlaySounds()
	{
		_soundQueue.Clear();

		for (int i = 0; i < _adjectiveAudioSources.Length; i++)
		{
			int soundToAdd = Random.Range(0, _adjectiveAudioSources.Length);

			// Draws again until a source not yet queued comes up, so no adjective repeats.
			while (_soundQueue.Contains(_adjectiveAudioSources[soundToAdd]))
			{
				soundToAdd = Random.Range(0, _adjectiveAudioSources.Length);
			}
			
			_soundQueue.Add(_adjectiveAudioSources[soundToAdd]);
		}
		
		_soundQueue.Add(_nounAudioSources[0]);

		StartCoroutine("Play");
	}

	IEnumerator Play()
	{
		foreach (AudioSource source in _soundQueue)
		{
			source.Play();
			yield return new WaitForSeconds(source.clip.length);
		}

		SceneManager.LoadScene("KwiggelTalking");
	}

	// Update is called once per frame
	void Update()
	{

	}
}
