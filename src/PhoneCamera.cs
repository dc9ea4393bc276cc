/*
 * Shows a live device camera feed in a RawImage, using the front- or back-facing device according
 * to frontFacing. Start orients the image for the platform and starts the feed. FlipCamera toggles
 * the facing and calls ResetView, which stops, reselects and restarts the same WebCamTexture.
 * TakeScreenshot copies one frame into a Texture2D and stops the feed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneCamera : MonoBehaviour {
    public WebCamTexture webCamCamera;

    public bool frontFacing;
    public RawImage image;
    private Texture2D _snapshot;

    void Start() {
        // On Android the image is rotated 180 degrees and scaled by -1 on every axis; in the
        // Windows editor it is only mirrored horizontally. On other platforms its transform is
        // left unchanged.
        if (Application.platform == RuntimePlatform.Android) {
            image.transform.rotation=Quaternion.Euler(0,0,180);
            image.transform.localScale = new Vector3(-1,-1,-1);
        }else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            image.transform.rotation = Quaternion.Euler(0, 0, 0f);
            image.transform.localScale = new Vector3(-1, 1, 1);
        }
        GetCurrentCamera();
        image.texture = webCamCamera;
        
        webCamCamera.Play();
    }

    void OnDestroy() {
        webCamCamera.Stop();
    }

    public void ResetView()
    {
        webCamCamera.Stop();
        GetCurrentCamera();
        // The image is pointed back at the feed because TakeScreenshot replaced it with the still.
        image.texture = webCamCamera;
        webCamCamera.Play();
    }
    public void FlipCamera() {
        frontFacing = !frontFacing;
        ResetView();
    }

    /// <summary>
    /// The texture is created only once, at screen size. The first device whose facing matches is
    /// chosen; if none matches, deviceName keeps its previous value.
    /// </summary>
    private void GetCurrentCamera() {
        if (webCamCamera == null) {
            webCamCamera = new WebCamTexture(Screen.width, Screen.height);
        }

        foreach (WebCamDevice device in WebCamTexture.devices) {
            if (!frontFacing) {
                //Back Facing
                if (device.isFrontFacing == false) {
                    webCamCamera.deviceName = device.name;
                    break;
                }
            } else { //Front Facing Camera
                if (device.isFrontFacing == true) {
                    webCamCamera.deviceName = device.name;
                    break;
                }
            }

        }
    }

    public void TakeScreenshot()
    {
        // Freezes the current frame and stops the live feed; ResetView starts it again. The previous
        // still is released.
        Destroy(_snapshot);
        // The still takes the feed's current size, and Apply uploads the copied pixels so the
        // image can show them.
        var tex = _snapshot = new Texture2D(webCamCamera.width, webCamCamera.height);
        tex.SetPixels(webCamCamera.GetPixels());
        tex.Apply();

        image.texture = tex;
        
        webCamCamera.Stop();

    }
}
