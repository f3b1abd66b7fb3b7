/*
 * Sets up the camera this component sits on for a fixed virtual screen of ScreenSize units. In
 * orthographic mode it maps one unit to one virtual pixel, and it can move the camera so the
 * virtual screen sits below and to the right of the world origin. It then shrinks the viewport
 * rect to keep the target aspect, bordering the image on the sides or on top and bottom. In play
 * mode it can also add a child camera that clears the whole screen to black behind the bordered
 * view.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MCCameraResizer2D : MonoBehaviour
{
    public Vector2 ScreenSize = new Vector2(960, 640);
    public bool IsOrthographic = true;
    public bool IsSetScreenCenter = true;
    public bool IsCreateBackCamera = true;

    void Awake()
    {
        ResizeMainCamera();

        if (IsCreateBackCamera)
        {
            CreateBackgroundCamera();
        }
    }

    public void ResizeMainCamera()
    {
        Camera camera = GetComponent<Camera>();
        if (IsOrthographic)
        {
            camera.orthographic = true;

            if (IsSetScreenCenter)
            {
                // With a half-height orthographic size, this places the top-left of the virtual
                // screen at world (0, 0), with y growing more negative downwards.
                camera.transform.position = new Vector3(ScreenSize.x / 2, -1 * ScreenSize.y / 2, camera.transform.position.z);
            }

            camera.orthographicSize = ScreenSize.y / 2;
            
        }

        float screenAspect = (float)Screen.width / Screen.height;
        float targetAspect = ScreenSize.x / ScreenSize.y;
        float aspectScale = screenAspect / targetAspect;

        Rect rect = new Rect();
        // For example, a 1920x1080 screen against 960x640 gives 1.778 / 1.5 = 1.185, so the else
        // branch runs with inverse 0.844, x = 0.078 and width 0.844, which borders the view on the
        // left and right.
        if (aspectScale < 1.0f)
        {
            rect.x = 0;
            rect.y = (1.0f - aspectScale) / 2.0f;
            rect.width = 1.0f;
            rect.height = aspectScale;
        }
        else
        {
            float inverseAspectScale = 1.0f / aspectScale;

            rect.x = (1.0f - inverseAspectScale) / 2.0f;
            rect.y = 0;
            rect.width = inverseAspectScale;
            rect.height = 1.0f;
        }

        camera.rect = rect;
    }

    void CreateBackgroundCamera()
    {
        // The class also runs in edit mode, and this check stops that from adding cameras to the
        // scene while editing.
        if (!Application.isPlaying)
        {
            return;
        }

        if (GetComponentsInChildren<Camera>().Any(i => i.name == "BGCamera"))
        {
            return;
        }

        GameObject go = new GameObject("BGCamera", new System.Type[] { typeof(Camera) });

        Camera cam = go.GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = ScreenSize.y / 2;
        // The lowest depth makes this camera draw first, and a culling mask of 0 means it renders
        // nothing but the black clear that fills the borders.
        cam.depth = float.MinValue;
        cam.clearFlags = CameraClearFlags.Color;
        cam.backgroundColor = Color.black;
        cam.cullingMask = 0;

        go.transform.parent = this.transform;
        go.transform.localPosition = Vector3.zero;
    }
}
