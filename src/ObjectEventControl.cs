using UnityEngine;

/// <summary>
/// 透過EventHadnler的形式讓不同的物件可以交換一些訊息,
/// 例如: 某個SetupWindow需要通知別的SetupWindow說ABC資料被更新了, 那就可以透中這個類別來紀錄及觸發相應的階段
/// </summary>
public class ObjectEventControl : MonoBehaviour
{
    private static ObjectEventControl sInstance;

    /// <summary>
    /// 取得此Singleton, 若沒有則自行產生
    /// </summary>
    public static ObjectEventControl Instance
    {
        get 
        {
            // Created lazily on first access and not marked to survive scene loads. Once it is
            // destroyed, OnDestroy clears the reference, and the next access makes a fresh
            // instance with no subscribers.
            if (sInstance == null)
            {
                GameObject gObj = new GameObject("ObjectEventControl");
                sInstance = gObj.AddComponent<ObjectEventControl>();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// 更新事件委派
    /// </summary>
    public event System.Action<object, object> OnUpdataEvent;

    /// <summary>
    /// 刪除事件委派
    /// </summary>
    public event System.Action<object, object> OnDeleteEvent;

    /// <summary>
    /// 建立事件委派
    /// </summary>
    public event System.Action<object, object> OnCreateEvent;

    /// <summary>
    /// 觸發資料更新代理
    /// </summary>
    /// <param name="inSource">觸發物件</param>
    /// <param name="inData">傳遞資料</param>
    public void FireDataUpdateEvent(object inSource, object inData)
    {
        // Handlers run synchronously in subscription order. With no subscribers the event is null,
        // hence the check; the create and delete events work the same way.
        if (OnUpdataEvent != null)
        {
            OnUpdataEvent(inSource, inData);
        }
    }

    /// <summary> 
    /// 觸發資料建立代理 
    /// </summary> 
    /// <param name="inSource">觸發物件</param> 
    /// <param name="inData">傳遞資料</param> 
    public void FireDataCreateEvent(object inSource, object inData)
    {
        if (OnCreateEvent != null)
        {
            OnCreateEvent(inSource, inData);
        }
    }

    /// <summary> 
    /// 觸發資料刪除代理 
    /// </summary> 
    /// <param name="inSource">觸發物件</param> 
    /// <param name="inData">傳遞資料</param> 
    public void FireDataDeleteEvent(object inSource, object inData)
    {
        if (OnDeleteEvent != null)
        {
            OnDeleteEvent(inSource, inData);
        }
    }

	// Use this for initialization
	void Start () 
    {
	    
	}
	
    void OnDestroy()
    {
        sInstance = null;
    }
}
