/*
 * Toggles a zoomed frame and the transparent panel behind it on and off together, and hides its
 * own object at start when BonzaMode is the selected mode.
 */
using UnityEngine;
using EnumHelpers;

public class FrameZoom : MonoBehaviour {
    public GameObject ZoomedFrame;
    public GameObject transparentPanel;
    // Use this for initialization
    void Start()
    {
        if (GameManager.instance.selectedMode == GameplayModes.BonzaMode)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ZoomFrame()
    {
        transparentPanel.SetActive(true);
        ZoomedFrame.SetActive(true);
    }

    public void ExitZoom()
    {
        transparentPanel.SetActive(false);
        ZoomedFrame.SetActive(false);
    }
}
