/*
 * Spins the assigned rect clockwise at 200 degrees per second, scaled by frame time so that speed
 * does not depend on frame rate.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour
{
    public RectTransform rectComponent;

    float rotateSpeed = -200f;
    // Update is called once per frame
    void Update()
    {
        rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
