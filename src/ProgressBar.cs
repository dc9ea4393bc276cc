using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Sprite[] Progressbars;
    [Range(0,100)]
    public int Progress;
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() {
        // Maps 0–100 to sprite index 0–26, so Progressbars needs 27 sprites.
        GetComponent<SpriteRenderer>().sprite = Progressbars[(int)(0.26f*Progress)];

    }
}
