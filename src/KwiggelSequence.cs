using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a first experiment using Scriptable Objects.
/// Use the editor menu: Create -> Kwiggel ->Kwiggel Sequence
/// </summary>
[CreateAssetMenu(fileName = "KwiggelSequence", menuName = "Kwiggel/KwiggelSequence")]
public class KwiggelSequence : ScriptableObject
{
	public string SceneToSwitchTo;
	
	public KwiggelSequence FollowUp;

	public List<TalkingSequence> Sequences = new List<TalkingSequence>();
	
	/// <summary>
	/// Shortcut indexer into Sequences.
	/// </summary>
	public TalkingSequence this[int index] => Sequences[index];

}
