/*
 * Rejects every canvas raycast on this object's graphic, so pointer events reach whatever lies
 * beneath.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    #region ICanvasRaycastFilter implementation

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return false;
    }

    #endregion
}
