/*
 * On each GUI pass, draws ProgressPart Progress times at its native size in the top-left corner,
 * so all copies overlap.
 */
using UnityEngine;

public class ProgressBarScript : MonoBehaviour {
    public Texture2D ProgressPart;

    [Range(0,100)]
    public int Progress;
    // Start is called before the first frame update
    void Start() { }

    void OnGUI() {
        for (int i = 0; i < Progress; i++){
            GUI.DrawTexture(new Rect(new Vector2(0,0),new Vector2(ProgressPart.width,ProgressPart.height)),ProgressPart);
        }
    }
    void Update()
    {
        
    }
}
