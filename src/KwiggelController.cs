using UnityEngine;
using UnityEngine.UI;

public class KwiggelController : MonoBehaviour {
    //0 = Typen
    //1 = Praten
    //2 = Arrogant
    //3 = Slapen
    //4 = Uitrekken
    //5 = Eisen (van scanner)
    //6 = Vragen
    //7 = Eng
    public int state;
    // Start is called before the first frame update
    void Start() {
        ChangeAnimationState(state);
    }

    /// <summary>
    /// The state integer is set before the switch trigger fires, so the triggered transition sees
    /// the new value.
    /// </summary>
    public void ChangeAnimationState(int state) {
        GetComponent<Animator>().SetInteger("KwiggelState",state);
        GetComponent<Animator>().SetTrigger("switch");
    }

    // Update is called once per frame
    void Update() { }
}
