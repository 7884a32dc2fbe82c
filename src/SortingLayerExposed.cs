using UnityEngine;

/// <summary>
/// SortingLayer佔位符(PlaceHandler)，用來顯示sorting layer的下拉選項
/// 附著在任何GameObject上，以使用SpriteRenderer的SortingLayerPropertyDrawer
/// </summary>
public class SortingLayerExposed : MonoBehaviour
{
    
}
