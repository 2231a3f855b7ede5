/*
 * After each frame, fits this camera's viewport to the screen area between two marker transforms
 * as seen by a source camera, and scales its orthographic size to match.
 */
using UnityEngine;

[RequireComponent(typeof(Camera)), AddComponentMenu("NGUI/UI/Viewport Camera"), ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public float fullSize = 1f;
    private Camera mCam;
    public Transform topLeft;
    public Transform bottomRight;

    private void LateUpdate()
    {
        if ((this.topLeft != null) && (this.bottomRight != null))
        {
            Vector3 topLeftPoint = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
            Vector3 bottomRightPoint = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
            // Screen points become 0 to 1 fractions; for example, markers at x 200 and 600 on an
            // 800-wide screen give x 0.25 and width 0.5. Screen y grows upward, so the bottom
            // marker sets the origin.
            Rect rect = new Rect(topLeftPoint.x / Screen.width, bottomRightPoint.y / Screen.height, (bottomRightPoint.x - topLeftPoint.x) / Screen.width, (topLeftPoint.y - bottomRightPoint.y) / Screen.height);
            float size = this.fullSize * rect.height;
            if (rect != this.mCam.rect)
            {
                this.mCam.rect = rect;
            }
            if (this.mCam.orthographicSize != size)
            {
                this.mCam.orthographicSize = size;
            }
        }
    }

    private void Start()
    {
        this.mCam = base.camera;
        if (this.sourceCamera == null)
        {
            this.sourceCamera = Camera.main;
        }
    }
}
