/*
 * Sets the orientation of the image shown in a RawImage depending on the platform. On request, it
 * copies that texture into a new RawImage object that is kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreserveImage : MonoBehaviour
{
	public RawImage _rawImage;
	
	// Start is called before the first frame update
	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_rawImage.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
			_rawImage.transform.localScale = new Vector3(-1f, -1f, -1f);
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			_rawImage.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			_rawImage.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
	}

	public void createImageObject() {
		GameObject theNewTextureObject = new GameObject("preservedImage");
		RawImage image = theNewTextureObject.AddComponent<RawImage>();
		image.texture = _rawImage.texture;
		// Without this, the copy would be destroyed along with the current scene.
		DontDestroyOnLoad(theNewTextureObject);
	}
}
