using DG.Tweening;
using UnityEngine;

/// <summary>
/// Two cubes that move back and forth forever, one through the DOMove shortcut and one through the
/// generic tween.
/// </summary>
public class Basics : MonoBehaviour
{
  public Transform cubeA;
  public Transform cubeB;

  // Use this for initialization
  void Start()
  {
    // Initialize DOTween without recyclable tweens, with safe mode, logging errors only
    DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
    // DOMove works on transforms thanks to the included ShortcutExtensions
    cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    // Does the same as the DOMove above, but through a getter and setter.
    DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
  }
}
