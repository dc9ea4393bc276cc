/*
 * Serializable data for one dialogue step: a message edited in a multi-line inspector field, an
 * animation choice and an event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class TalkingSequence  {
    public enum KwiggelAnimations
    {
        Typing,
        Talking,
        Arrogant,
        Sleeping,
        Stretch,
        Demand,
        Ask,
        Evil
    }

    
    [TextArea]
    public string Message;
    public KwiggelAnimations Animation;

    public UnityEvent MessageEvent;

}
