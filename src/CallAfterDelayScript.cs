using UnityEngine;
using UnityEngine.Events;

public class CallAfterDelayScript : MonoBehaviour {
    public UnityEvent ToCallAfterDelay;
    public float Delay;
    public bool InvokeOnStart;
    // Start is called before the first frame update
    void Start() {
        if (InvokeOnStart) {
            // Invoke looks the method up by name, so renaming CallAfterDelay silently stops the
            // event firing.
            Invoke("CallAfterDelay", Delay);
        }
    }
    public void InvokeDelayedMethods() {
        Invoke("CallAfterDelay", Delay);
    }
    void CallAfterDelay() {
        ToCallAfterDelay.Invoke();
    }
    // Update is called once per frame
    void Update() { }
}
