/*
 * Picks three different RawImages in the scene at random and shows copies of their textures, each
 * half the screen size, in the first Canvas: two side by side in the upper half and one centred in
 * the lower half.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BestOfSelector : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		RawImage[] rawImages = FindObjectsOfType<RawImage>();
		Canvas canvas = FindObjectOfType<Canvas>();
		List<RawImage> addedImages = new List<RawImage>(3);
		for(int i = 0; i < 3; i++)
		{
			int index = Random.Range(0, rawImages.Length);

			while(addedImages.Contains(rawImages[index]))
			{
				index = Random.Range(0, rawImages.Length);
			}

			addedImages.Add(rawImages[index]);
			
			RawImage image = rawImages[index];
			GameObject copy = new GameObject();
			RawImage copyImage = copy.AddComponent<RawImage>();

			var negativeLeft = i - 1 == -1 ? 1 : i;
			
			copy.transform.SetParent(canvas.transform);
			copyImage.texture = image.texture;
			RectTransform copyTransform = copy.GetComponent<RectTransform>();
			copyTransform.sizeDelta = new Vector2(Screen.width / 2f, Screen.height / 2f);
			copyTransform.anchorMin = new Vector2(.5f, .5f);
			copyTransform.anchorMax = new Vector2(.5f, .5f);
			// With screen width W and height H, i = 1 gives (W/4, H/4). For i = 2, integer i / 2
			// is 1 and negativeLeft is 2, giving (0, H/4 - H/2) = (0, -H/4). The i = 0 position is
			// replaced just below.
			copyTransform.anchoredPosition = new Vector2(i % 2 * Screen.width / 4f, Screen.height / 4f + i / 2 * -(negativeLeft * Screen.height / 4f));

			if(i == 0)
			{
				copyTransform.anchoredPosition = new Vector2(-Screen.width / 4f, Screen.height / 4f + i / 2 * -(negativeLeft * Screen.height / 4f));
			}

		}
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
