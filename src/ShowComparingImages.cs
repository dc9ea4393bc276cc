/*
 * On start, copies each RawImage's texture into a new half-screen RawImage. The new images go into
 * the first Canvas found, are anchored at its centre and are spread horizontally by the order the
 * originals were found in.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShowComparingImages : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var images = FindObjectsOfType<RawImage>();
        var canvas = FindObjectOfType<Canvas>();
        images.ToList().ForEach(image =>
        {
            var index = images.ToList().IndexOf(image);
            // The order maps to a number of quarter-screen widths: 0 becomes -1 and 1 stays 1, and
            // 2 or more becomes 10. On a 1920-pixel-wide screen this gives x offsets of -480, 480
            // and 4800.
            index = index == 0 ? -1 : index;
            index = index > 1 ? 10 : index;


            var go = new GameObject();
            var newImage = go.AddComponent<RawImage>();
            go.transform.SetParent(canvas.transform);
            newImage.texture = image.texture;
            var trans = go.GetComponent<RectTransform>();
            trans.sizeDelta = new Vector2(Screen.width / 2f, Screen.height / 2f);

            trans.anchorMin = new Vector2(0.5f, 0.5f);
            trans.anchorMax = new Vector2(0.5f, 0.5f);

            trans.anchoredPosition = new Vector2(Screen.width / 4f * index, 0);
        });
    }

    // Update is called once per frame
    void Update() {
        
    }
}
