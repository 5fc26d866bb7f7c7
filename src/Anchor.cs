/*
 * Keeps an object pinned to a screen corner: each frame Update builds the corner's screen point
 * plus pixel offsets, and DoMove converts it to world space through the camera and shifts the
 * object inward by half its scaled size, so its edge rather than its centre sits on the corner.
 */
using UnityEngine;

public class Anchor : MonoBehaviour {

    public Camera MainCamera;

    public float OffSetScreenX;
    /// <summary>
    /// These are added to the corner's pixel coordinates, so moving in from a right or top corner
    /// takes a negative value.
    /// </summary>
    public float OffSetScreenY;

    public AnchorState CurrentAnchor;
    private AnchorState PreviousAnchor;

    private Transform trans;
    public float ParentScale = 1;

    private void Start()
    {
        PreviousAnchor = AnchorState.None;
        trans = transform;
    }

    private void Update()
    {
        PreviousAnchor = CurrentAnchor;
        
        // For example, LeftTop with OffSetScreenY -20 on a 480-pixel-tall screen targets screen y
        // 460.
        if (CurrentAnchor == AnchorState.LeftTop)
        {
            DoMove(MainCamera, trans, OffSetScreenX, Screen.height + OffSetScreenY,ParentScale);
        }
        else if (CurrentAnchor == AnchorState.RightTop)
        {
            DoMove(MainCamera, trans,Screen.width + OffSetScreenX , Screen.height + OffSetScreenY,ParentScale);
        }
        else if (CurrentAnchor == AnchorState.LeftBottom)
        {
            DoMove(MainCamera, trans, OffSetScreenX , OffSetScreenY,ParentScale);
        }
        else if (CurrentAnchor == AnchorState.RightBottom)
        {
            DoMove(MainCamera, trans, Screen.width + OffSetScreenX , OffSetScreenY,ParentScale);
        }
    }

    /// <summary>
    /// 矫正位置
    /// </summary>
    public void DoMove(Camera mainCamera, Transform trans, float newScreenX, float newScreenY,float parentScale)
    {
        // Converting the current position first keeps its camera depth as z, so the new point maps
        // back onto the same plane.
        Vector3 oldScreenPosition = mainCamera.WorldToScreenPoint(trans.position);

        oldScreenPosition.x = newScreenX;
        oldScreenPosition.y = newScreenY;

        oldScreenPosition = mainCamera.ScreenToWorldPoint(oldScreenPosition);


        // For example, localScale.x 2 with parentScale 1 shifts the object 1 unit, to the right
        // for left corners and to the left for right corners.
        if (CurrentAnchor == AnchorState.LeftTop || CurrentAnchor == AnchorState.LeftBottom)
        {
            oldScreenPosition.x = oldScreenPosition.x + trans.localScale.x / 2 * parentScale;
        }
        else if (CurrentAnchor == AnchorState.RightTop || CurrentAnchor == AnchorState.RightBottom)
        {
            oldScreenPosition.x = oldScreenPosition.x - trans.localScale.x / 2 * parentScale;
        }


        if (CurrentAnchor == AnchorState.LeftTop || CurrentAnchor == AnchorState.RightTop)
        {
            oldScreenPosition.y = oldScreenPosition.y - trans.localScale.y / 2 * parentScale;
        }
        else if (CurrentAnchor == AnchorState.LeftBottom || CurrentAnchor == AnchorState.RightBottom)
        {
            oldScreenPosition.y = oldScreenPosition.y + trans.localScale.y / 2 * parentScale;
        }


        trans.position = oldScreenPosition;

    }

    public void ReMove()
    {
        PreviousAnchor = AnchorState.None;
    }
}
