/*
 * In debug builds only, this adds a copy of the Button prefab under the first Canvas found,
 * centres it, and wires its click to load the KwiggelTalking scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AddDebugSkipButton : MonoBehaviour
{
	public GameObject Button;
	
	// Start is called before the first frame update
	void Start()
	{
		if(Debug.isDebugBuild)
		{
			GameObject canvas = FindObjectOfType<Canvas>().gameObject;
			GameObject button = Instantiate(Button);
			button.transform.SetParent(canvas.transform);
			Button b = button.GetComponent<Button>();
			b.onClick.AddListener(() =>
			{
				SceneManager.LoadScene("KwiggelTalking");
			});
			RectTransform buttonTransform = button.GetComponent<RectTransform>();
			// Both anchors sit at the canvas centre and the offset is zero, so the button lands
			// exactly in the middle.
			buttonTransform.anchorMin = new Vector2(.5f, .5f);
			buttonTransform.anchorMax = new Vector2(.5f, .5f);
			buttonTransform.anchoredPosition = new Vector2(0,0);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
