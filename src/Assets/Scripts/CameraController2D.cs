/*
 * At Awake, classifies the screen as phone or tablet from its aspect ratio and frames the camera
 * to match, then publishes the visible area as static fields that other scripts such as
 * LocateInEdge2D read. An orthographic camera gets one of two half-heights, and a perspective
 * camera takes the inspector's phone or tablet position and rotation. The static extents are
 * filled only for an orthographic camera while PixelWidth is still zero, so once set they keep
 * their first values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraController2D : MonoBehaviour
{
    public static float PixelWidth;
    public static float PixelHeight;

    public static Vector2 Left;
    public static Vector2 Right;
    public static Vector2 Top;
    public static Vector2 Bottom;

    public static Vector2 TopLeft;
    public static Vector2 TopRight;
    public static Vector2 BottomLeft;
    public static Vector2 BottomRight;

    public static bool IsPhone;

    [Header("Phone Transform")]
    [Space(4)]
    public Vector3 CameraPosition_Phone;
    public Vector3 CameraRotation_Phone;

    [Space(4)]
    [Header("Tablet Transform")]
    public Vector3 CameraPosition_Tablet;
    public Vector3 CameraRotation_Tablet;

    [Header("Camera Setup")]
    [Space(4)]
    public int PixelsPerUnit = 100;
    public bool IsLandscape = true;

    private void Awake()
    {
        SetupCamera();
        SetupStaticVariables();
    }

    private void SetupCamera()
    {
        // Height over width is compared with 2/3, or 3/2 in portrait: a 1920x1080 landscape screen
        // gives 0.5625, a phone, while 2048x1536 gives 0.75, a tablet.
        float screenProportion = 2.0f / 3.0f;

        if (!IsLandscape)
        {
            screenProportion = 3.0f / 2.0f;
        }
        float aspectRatio = (float)Screen.height / Screen.width;
        IsPhone = aspectRatio <= screenProportion;

        if (GetComponent<Camera>().orthographic)
        {
            // Size 6.4 defined by the artist
            float customOrthographicSize;

            if (aspectRatio > screenProportion)
            {
                customOrthographicSize = 7.68f;
            }
            else
            {
                customOrthographicSize = 6.4f;
                IsPhone = true;
            }
           
            GetComponent<Camera>().orthographicSize = customOrthographicSize;
        }
        else
        {
            if (aspectRatio > screenProportion)
            {
                transform.localPosition = CameraPosition_Tablet;
                transform.localRotation = Quaternion.Euler(CameraRotation_Tablet);
            }
            else
            {
                transform.localPosition = CameraPosition_Phone;
                transform.localRotation = Quaternion.Euler(CameraRotation_Phone);
            }
        }
    }

    private void SetupStaticVariables()
    {
        if (PixelWidth == 0 && GetComponent<Camera>().orthographic)
        {
            // calculate de world unit with of the camera
            PixelWidth = Screen.width * GetComponent<Camera>().orthographicSize * PixelsPerUnit * 2f / Screen.height;
            PixelHeight = GetComponent<Camera>().orthographicSize * PixelsPerUnit * 2;

            Left = new Vector2(-PixelWidth / PixelsPerUnit / 2, 0);
            Right = new Vector2(PixelWidth / PixelsPerUnit / 2, 0);
            Top = new Vector2(0f, PixelHeight / PixelsPerUnit / 2);
            Bottom = new Vector2(0f, -PixelHeight / PixelsPerUnit / 2);

            TopLeft = Left + Top;
            TopRight = Right + Top;
            BottomLeft = Left + Bottom;
            BottomRight = Right + Bottom;
        }
    }
}
