using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrambleText : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        // Each instance picks its own 3 or 4 second duration and its own start delay, then loops
        // forever.
        GetComponent<Text>()
            .DOText("01010110101100101010101010101",
                Random.Range(3, 5),
                richTextEnabled: false,
                scrambleMode: ScrambleMode.Numerals)
            .SetLoops(-1).SetDelay(Random.Range(0f, 5f))
            .SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update() { }
}
