using System.IO;
using UnityEngine;

public class CameraController : MonoBehaviour {
    private WebCamTexture _cameraTexture;
    private Texture2D _snapshot;
    // Start is called before the first frame update
    void Start()
    {
        _cameraTexture = new WebCamTexture();

        ResetCameraView();
        _cameraTexture.Play();
    }

    void OnDestroy() {
        _cameraTexture.Stop();
    }

    /// <summary>
    /// Points the material back at the live camera feed, replacing any frozen snapshot.
    /// </summary>
    public void ResetCameraView() {
        GetComponent<Renderer>().material.mainTexture = _cameraTexture;
    }
    // Update is called once per frame
    void Update() { }
    public void TakeScreenshot() {
        // Copies the current frame into a new texture so the shown image stays still; the previous
        // copy is released.
        Destroy(_snapshot);
        var tex = _snapshot = new Texture2D(_cameraTexture.width, _cameraTexture.height);
        tex.SetPixels(_cameraTexture.GetPixels());
        tex.Apply();

        GetComponent<Renderer>().material.mainTexture = tex;

        File.WriteAllBytes("../../test.png", tex.EncodeToPNG());
    }
}
