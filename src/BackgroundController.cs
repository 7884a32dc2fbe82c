/*
 * Tiles copies of one background sprite across the camera's width and scrolls them sideways. Start
 * measures the screen width and the tile spacing in world units, reparents the original sprite,
 * and clones enough copies to cover the screen plus one. Update then wraps Offset * Rate into a
 * single tile width and lays every tile out from the screen's left edge, shifted by that
 * remainder, so the row loops seamlessly. Offset is written from outside, for example by
 * Background each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundController : MonoBehaviour
{
    [Tooltip("背景Sprite")]
    public SpriteRenderer Background;
    // 畫面偏移量
    public float Offset;
    [Tooltip("背景的移動速率(相對於Background.Speed)")]
    public float Rate;
    [Tooltip("背景物件的拼貼間隔(相對於背景Sprite的寬度)")]
    public float Frequency;
    [Tooltip("參考的Camera(用來取得Screen size)")]
    public Camera TargetCamera;
    private int _spriteCount;
    private List<SpriteRenderer> _spriteList; // 被控制移動的背景複本清單
    private float _screenWidth;  // 畫面寬度
    private float _spriteWidth;  // 背景Sprite的實際寬度(依照Frequency折算)
    
    private Vector3 _leftPoint;  // 左下角
    private Vector3 _rightPoint; // 右下角

    // Use this for initialization
    void Start () 
    {
        // init
        _spriteList = new List<SpriteRenderer>();
        
        _leftPoint = TargetCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        _rightPoint = TargetCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));

        _screenWidth = _rightPoint.x - _leftPoint.x;
        // Tile spacing is the sprite's bounds width times its x scale, divided by Frequency. For
        // example, a 4-unit sprite at scale 1 with Frequency 2 gives a spacing of 2, and a 10-unit
        // screen then needs ceil(10/2)+1 = 6 tiles.
        _spriteWidth = Background.sprite.bounds.max.x - Background.sprite.bounds.min.x;
        
        //加上ScaleSize
        _spriteWidth *= Background.transform.localScale.x;
        // 依照Frequency折算
        _spriteWidth *= 1.0f / Frequency;
        // 計算需產生的複本數量
        _spriteCount = Mathf.CeilToInt(_screenWidth / _spriteWidth) + 1;

        // set new SpriteRenderer
        Background.transform.SetParent(transform, false);
        Background.transform.localPosition = Vector3.zero;
        Background.name = "bg_" + 0;
        _spriteList.Add(Background);
        
        for (int i = 0; i < _spriteCount - 1; i++)
        {
            // 產生背景複本
            GameObject bgObj = GameObject.Instantiate(Background.gameObject);
            if (bgObj != null)
            {
                SpriteRenderer spriteRenderer = bgObj.GetComponent<SpriteRenderer>();
                spriteRenderer.transform.SetParent(transform, false);
				// Each copy is placed one spacing further right by world position; Update later
				// overwrites x through localPosition.
				spriteRenderer.transform.position = Background.transform.position + new Vector3((i + 1) * _spriteWidth, 0, 0);
                // 更新名稱
                spriteRenderer.name = "bg_" + (i + 1);
                
                _spriteList.Add(spriteRenderer);
            }
            else
            {
                Debug.Log("SpriteRenderer Obj is null");
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
		// 根據"畫面偏移量"和"背景速率"來取的背景偏移
		float offsetP = (Offset * Rate) % _spriteWidth;
        // C# % keeps the dividend's sign, so a negative offset yields a negative remainder. Adding
        // one width maps it into [0, width); for example, -1 with a width of 4 becomes 3.
        if (offsetP < 0)
        {
            offsetP += _spriteWidth;
        }
        
        for (int i = 0; i < _spriteList.Count; i++)
        {
            var sprite = _spriteList[i];
            float posX = 0;
            
            // 更新背景Position
            Vector3 pos = sprite.transform.localPosition;
            // Tile i's centre sits half a width plus i widths right of the left screen edge, then
            // moves left by the wrapped offset. When the offset reaches a full width it wraps to 0
            // and all tiles jump back together, which looks unchanged because they are identical.
            posX = _leftPoint.x + (_spriteWidth / 2.0f) + (i * _spriteWidth) - offsetP;
            pos.x = posX;
            sprite.transform.localPosition = pos;
        }
	}
}
