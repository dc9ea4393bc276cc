using UnityEngine;

/// <summary>
/// Carries the sequence the next GameController plays; kept across the scene load that follows.
/// </summary>
public class TextSceneToLoad : MonoBehaviour
{
	public KwiggelSequence NextSequence;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
