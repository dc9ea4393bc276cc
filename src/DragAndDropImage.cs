/*
 * Makes a puzzle piece draggable. While dragged it follows the pointer directly under the canvas.
 * On release it snaps to the centre of a cell in a 4 by 4 screen grid. If that cell matches its
 * PictureSolvePosition, it moves under the solved group and loses this component, and the scene
 * switches once no unsolved piece remains. Otherwise it goes back under the unsolved group.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAndDropImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Canvas _canvas;

	private GameObject _unsolved;
	private GameObject _solved;

	// Start is called before the first frame update
	void Start()
	{
		_canvas = FindObjectOfType<Canvas>();
		// Relies on the canvas's second and third children being the solved and unsolved groups,
		// in that order.
		_solved = _canvas.transform.GetChild(1).gameObject;
		_unsolved = _canvas.transform.GetChild(2).gameObject;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		transform.position = new Vector3(eventData.position.x, eventData.position.y, 100);
		transform.SetParent(_canvas.transform);
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = new Vector3(eventData.position.x, eventData.position.y, 100);

	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Vector2 imageSize = new Vector2(Screen.width / 4f, Screen.height / 4f);
		// A pointer at (500, 300) on a 1920x1080 screen gives cell (1, 1), centred at (720, 405).
		int placedX = Mathf.FloorToInt(eventData.position.x / imageSize.x);
		int placedY = Mathf.FloorToInt(eventData.position.y / imageSize.y);

		float posX = placedX * imageSize.x + imageSize.x / 2;
		float posY = placedY * imageSize.y + imageSize.y / 2;

		PictureSolvePosition picturePosition = gameObject.GetComponent<PictureSolvePosition>();

		transform.position = new Vector3(posX, posY);

		if(placedX == picturePosition.xPosition && placedY == picturePosition.yPosition)
		{
			transform.SetParent(_solved.transform);

			if(_unsolved.transform.childCount == 0)
			{
				FindObjectOfType<SwitchSceneScript>().SwitchScene();
			}

			Destroy(this);
		}
		else
		{
			transform.SetParent(_unsolved.transform);
		}
	}
}
