/*
 * Keeps a list of player names, emptied on Awake, across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayersComponent : MonoBehaviour {
    public List<string> Players;
    private void Awake() {
        Players = new List<string>();
        DontDestroyOnLoad(gameObject);
    }
}
