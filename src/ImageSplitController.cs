/*
 * Turns the scene's first RawImage into a 4 by 4 jigsaw. It creates solved and unsolved group
 * objects under the Canvas, then sixteen draggable pieces. Each piece shows one quarter-by-quarter
 * tile of the texture, is a quarter of the screen in size, is scattered at random and records its
 * home cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSplitController : MonoBehaviour
{
	private RawImage _rawImage;

	// Start is called before the first frame update
	void Start()
	{
		_rawImage = FindObjectOfType<RawImage>();
		Canvas canvas = FindObjectOfType<Canvas>();
		
		GameObject solvedPieces = new GameObject("solved");
		GameObject unsolvedPieces = new GameObject("unsolved");
		
		// The solved group is parented before the unsolved one, matching the child order
		// DragAndDropImage reads them by.
		solvedPieces.transform.SetParent(canvas.transform);
		unsolvedPieces.transform.SetParent(canvas.transform);
		
		RectTransform solvedTransform = solvedPieces.AddComponent<RectTransform>();
		solvedTransform.anchoredPosition = new Vector2(0, 0);
		
		RectTransform unsolvedTransform = unsolvedPieces.AddComponent<RectTransform>();
		unsolvedTransform.anchoredPosition = new Vector2(0, 0);
		
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				GameObject image = new GameObject();
				RawImage imageObject = image.AddComponent<RawImage>();
				imageObject.texture = _rawImage.texture;
				// The uvRect picks the tile. For example, j = 1 and i = 2 show the region starting
				// at (0.25, 0.5), which is cell (1, 2) of the grid DragAndDropImage snaps pieces
				// to.
				imageObject.uvRect = new Rect(j * .25f, i * .25f, .25f, .25f);
				image.AddComponent<DragAndDropImage>();
				image.transform.SetParent(unsolvedPieces.gameObject.transform);
				image.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
				image.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);
				image.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-Screen.width / 2f, Screen.width / 2f), Random.Range(-Screen.height / 2f, Screen.height / 2f));
				Vector2 imageSize = new Vector2(Screen.width / 4f, Screen.height / 4f);
				image.GetComponent<RectTransform>().sizeDelta = imageSize;
				
				PictureSolvePosition picturePosition = image.AddComponent<PictureSolvePosition>();

				picturePosition.xPosition = j;
				picturePosition.yPosition = i;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
