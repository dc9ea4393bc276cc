/*
 * Spins a UI element about its z-axis. With a RotationSpeed of 1 it turns 30 degrees per second,
 * and the angle keeps accumulating.
 */
using UnityEngine;

public class RotateUIElement : MonoBehaviour
{
    private RectTransform MyRect;

    public float RotationSpeed;

    private float currentRotation;

    private void Awake() {
        MyRect = GetComponent<RectTransform>();
    }
    // Update is called once per frame
    void Update()
    {
        currentRotation += Time.deltaTime * 30 * RotationSpeed;
        MyRect.localEulerAngles = new Vector3(0, 0, currentRotation);
    }
}
