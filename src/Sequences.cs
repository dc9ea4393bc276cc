/*
 * Plays a DOTween sequence on target: it rises while rotating, then flattens, with a relative X
 * move spanning the whole sequence, looped four times back and forth.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
	public Transform target;

	// Use this for initialization
	void Start()
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(target.DOMoveY(2, 1));
		mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		mySequence.Append(target.DOScaleY(.2f, 1));
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
		mySequence.SetLoops(4, LoopType.Yoyo);
	}
}
