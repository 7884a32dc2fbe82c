/*
 * Sends JSON over HTTP POST and passes the parsed reply to a callback. ExtraServerSettings holds
 * an override endpoint persisted in PlayerPrefs. On Awake, WWWManager uses that override when it
 * is switched on and otherwise the NetworkSetting endpoint, and it always takes the request path
 * from NetworkSetting. Each Request wraps the caller's data with the route, PlayerId and
 * ConnectionId and sends it with the last cookie received. A coroutine waits for the reply, stores
 * any new cookie, and gives the callback either a WWWError or the parsed JsonObject. Optional
 * before and after hooks bracket the exchange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Net;
using SyreVik.Network;
using SimpleJson;
using SyreVik.Framework;

public class ExtraServerSettings {

    static bool _isOn = false;
    static string _ip = "203.0.113.10";
    static int _port = 80;

    private const string EXTRA_SETTING_IS_ON = "EXTRA_SETTING_IS_ON";
    private const string EXTRA_SETTING_IP = "EXTRA_SETTING_IP";
    private const string EXTRA_SETTING_PORT = "EXTRA_SETTING_PORT";

    /// <summary>
    /// Getters always reread PlayerPrefs and refresh the static cache, while setters update the
    /// cache and write it to PlayerPrefs.
    /// </summary>
    public static bool IsOn {
        get {
            return GetIsSettingOn();
        }
        set {
            _isOn = value;
            PlayerPrefs.SetInt(EXTRA_SETTING_IS_ON, (value)?1:0);
        }
    }

    public static string IP {
        get {
            return GetIp();
        }
        set {
            _ip = value;
            PlayerPrefs.SetString(EXTRA_SETTING_IP, value);
        }
    }

    public static int Port {
        get {
            return GetPort();
        }
        set {
            _port = value;
            PlayerPrefs.SetInt(EXTRA_SETTING_PORT, value);
        }
    }

    private static string GetIp() {
        // The built-in default is returned when no value has been stored under this key.
        _ip = PlayerPrefs.GetString(EXTRA_SETTING_IP, "203.0.113.10");
        return _ip;
    }

    private static int GetPort() {
        _port = PlayerPrefs.GetInt(EXTRA_SETTING_PORT, 80);
        return _port;
    }

    private static bool GetIsSettingOn() {
        int ret = PlayerPrefs.GetInt(EXTRA_SETTING_IS_ON, 0);
        _isOn = ret > 0;
        return _isOn;
    }

    /// <summary>
    /// Writes the cached values back through the setters, persisting whatever the fields last held.
    /// </summary>
    public static void SaveSetting() {
        IsOn = _isOn;
        IP = _ip;
        Port = _port;
    }
}


/// <summary>
/// Pairs an error code with a message; ToString joins them with an underscore, for example
/// "E0001_timeout".
/// </summary>
public class WWWError{

    public string ID;
    public string Message;

    public static string WWW_ERROR = "E0001";

    public WWWError(string inID, string inMessage) {
        this.ID = inID;
        this.Message = inMessage;
    }

    public override string ToString() {
        return ID + "_" + Message;
    }
}

public class WWWManager : SyreVik.Framework.GameFramework
{
    public string m_IP = "203.0.113.20";
    public int m_Port = 8080;
    public string m_Path = "Router/RouterHandler.ashx";

    /// <summary>
    /// Holds the last Set-Cookie value from a successful response and resends it as the Cookie
    /// header on every later request. It stays empty until a cookie arrives.
    /// </summary>
    private string CookieString = "";

    public string PlayerId = "";
    public string ConnectionId = "";

    System.Action _beforeRequest;
    System.Action _afterResponse;

    /// <summary>
    /// Each registration replaces the previous hook, so only one before hook and one after hook are
    /// kept.
    /// </summary>
    public void RegisterBeforeRequest(System.Action inAction) {
        _beforeRequest = inAction;
    }

    public void RegisterAfterResponse(System.Action inAction) {
        _afterResponse = inAction;
    }

    void Awake()
    {

        if (ExtraServerSettings.IsOn) {
            UpdateSetting(ExtraServerSettings.IP, ExtraServerSettings.Port);
        }
        else {
            UpdateSetting(NetworkSetting.Instance.ServerIP, NetworkSetting.Instance.Port);
        }

        m_Path = NetworkSetting.Instance.CallPath;
    }

    void UpdateSetting(string inIp, int inPort) {
        this.m_IP = inIp;
        this.m_Port = inPort;
    }

    /// <summary>
    /// 請求遊戲server資訊(ip port)
    /// </summary>
    public void Request(string inRoute, SimpleJson.JsonObject inData, Action<WWWError, SimpleJson.JsonObject> inCallback, bool inShowLoading = true)
    {
        // Uses the endpoint chosen in Awake, with the port converted to text for the URL.
        Request(m_IP, m_Port.ToString(), inRoute, inData, inCallback, inShowLoading);
    }

    public void Request(IPEndPoint inIP, string inRoute, SimpleJson.JsonObject inData, Action<WWWError, SimpleJson.JsonObject> inCallback, bool inShowLoading = true)
    {
        Request(inIP.Address.ToString(), inIP.Port.ToString(), inRoute, inData, inCallback, inShowLoading);
    }

    public void Request(string inIP, string inPort, string inRoute, SimpleJson.JsonObject inData, Action<WWWError, SimpleJson.JsonObject> inCallback, bool inShowLoading = true)
    {
        // The before hook runs only when inShowLoading is true, but WaitForRequest runs the after
        // hook regardless of that flag.
        if (_beforeRequest != null && inShowLoading) {
            _beforeRequest();
        }

        string _url = "http://" + inIP + ":" + inPort + "/" + m_Path;
        Debug.Log("Request:" + _url);

        // The body has the form {"data": inData, "route": inRoute, "PlayerId": ...,
        // "ConnectionId": ...}.
        JsonObject jsonObj = new JsonObject();
        jsonObj["data"] = inData;
        jsonObj["route"] = inRoute;

        jsonObj["PlayerId"] = PlayerId;
        jsonObj["ConnectionId"] = ConnectionId;

        WWWForm form = new WWWForm();
        Dictionary<string, string> formData = new Dictionary<string, string>();
        foreach (string k in form.headers.Keys) {
            formData[k] = form.headers[k].ToString();
        }

        if (this.CookieString != "") {
            formData.Add("Cookie", this.CookieString);
        }

        // Supplying a body makes WWW send a POST carrying the UTF-8 JSON text and these headers.
        WWW www = new WWW(_url, System.Text.Encoding.UTF8.GetBytes(jsonObj.ToString()), formData);

        StartCoroutine(WaitForRequest(www, inCallback));
    }

    IEnumerator WaitForRequest(WWW www, Action<WWWError, SimpleJson.JsonObject> inCallback)
    {

        yield return www;

        // check for errors
        if (www.error != null)
        {
            Debug.LogError("WWW Error: " + www.error);
            // Transport or HTTP errors reach the callback with code E0001 and a null object, and
            // the after hook then runs below.
            inCallback(new WWWError(WWWError.WWW_ERROR, www.error), null);
        }
        else
        {
            if(www.text.Length < 1000)
                Debug.Log("WWW Ok!: " + www.text);

            // The cookie is taken only from responses without an error, looked up under the
            // upper-case header name.
            if (www.responseHeaders.ContainsKey("SET-COOKIE")) {
                print("cookie received");
                this.CookieString = www.responseHeaders["SET-COOKIE"];
            }

            //Text
            JsonObject ret = null;
            try {
                // The as cast yields null for valid JSON that is not an object, and the callback
                // then receives (null, null).
                ret = SimpleJson.SimpleJson.DeserializeObject(www.text) as JsonObject;
            }
            catch(Exception e) {
                // Non-JSON text shaped like "code;message" becomes an error with that code and
                // message, for example "E0102;bad route" gives ID E0102. Any other text is wrapped
                // under E0001.
                string[] split = www.text.Split(';');
                WWWError wError;
                if (split.Length == 2) {
                    wError = new WWWError(split[0], split[1]);
                }
                else {
                    wError = new WWWError(WWWError.WWW_ERROR, www.text);
                }

                Debug.LogWarning("parser www.text exception:" + e + "\n" + wError.ToString());
                inCallback(wError, null);
                if (_afterResponse != null) {
                    _afterResponse();
                }

                // yield break skips the shared after-hook call below, so the hook is invoked just
                // above, which still runs it once.
                yield break;
            }

            inCallback(null, ret);
        }

        if (_afterResponse != null) {
            _afterResponse();
        }

    }

 

}
