using UnityEngine;

/// <summary>
/// Viewport camera allows you to make it mimic another camera. This is an incredibly useful tool,
/// as it allows you to, for example, create a full-screen background in a UI that always takes
/// up as much space as possible on the screen, regardless of actual pixel resolution.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    /// <summary>
    /// Set the initial parameters.
    /// </summary>

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Update the camera's parameters.
    /// </summary>

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 lowerRight = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Normalized viewport rect, origin bottom-left. For example, corners at screen
            // (100,500) and (300,200) on 800x600 give x 0.125, y 0.333, width 0.25, height 0.5.
            Rect rect = new Rect(
                topLeftPos.x / Screen.width,
                lowerRight.y / Screen.height,
                (lowerRight.x - topLeftPos.x) / Screen.width,
                (topLeftPos.y - lowerRight.y) / Screen.height);

            // Scaling by the region's share of screen height keeps world units per pixel equal to
            // a full-screen camera of size fullSize.
            float size = fullSize * rect.height;

            // Each property is assigned only when it changed.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
