/*
 * Each LateUpdate, this sets the camera's viewport so it covers the on-screen area between the
 * TopLeft and BottomRight markers as the main camera sees them. It copies the main camera's
 * projection mode and scales its own orthographic size so world units appear at the main camera's
 * scale. It does nothing until both markers and both cameras are present and the markers are
 * ordered correctly.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MCResizeCameraViewport2D : MonoBehaviour
{
    public Transform TopLeft;
    public Transform BottomRight;

    private Camera m_camera;
    private Camera m_mainCamera;

    void Start()
    {
        m_camera = gameObject.GetComponent<Camera>();
        m_mainCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (!IsValid)
        {
            return;
        }

        m_camera.orthographic = m_mainCamera.orthographic;

        Vector3 pointLeftTopGui = m_mainCamera.WorldToScreenPoint(TopLeft.position);
        Vector3 pointRightBottomGui = m_mainCamera.WorldToScreenPoint(BottomRight.position);

        // Screen points have their origin at the bottom left, so the rect's y and height come from
        // the bottom-right marker, and dividing by the screen size gives a 0–1 viewport rect.
        Rect rect = new Rect(pointLeftTopGui.x / Screen.width,
                              pointRightBottomGui.y / Screen.height,
                              (pointRightBottomGui.x - pointLeftTopGui.x) / Screen.width,
                              (pointLeftTopGui.y - pointRightBottomGui.y) / Screen.height);

        m_camera.rect = rect;

        // Scaling by the ratio of viewport heights keeps world units per pixel equal to the main
        // camera's, even when the main camera is itself bordered.
        m_camera.orthographicSize = m_mainCamera.orthographicSize * rect.height / m_mainCamera.rect.height;
    }

    bool IsValid
    {
        get
        {
            if (TopLeft == null || BottomRight == null || m_camera == null || m_mainCamera == null)
            {
                return false;
            }

            // TopLeft must be left of or level with BottomRight and above or level with it, or the
            // rect would get a negative size.
            return TopLeft.position.x <= BottomRight.position.x && TopLeft.position.y >= BottomRight.position.y;
        }
    }
}
