/*
 * Lazily created singleton that forwards ad, banner, native-ad and video requests to static
 * methods of a Java class on Android and does nothing on other platforms. In the Windows editor,
 * video calls answer at once. A rewarded-video request stores the calling object under a fresh id.
 * OnVideoReward or OnShortVideoReward later receive JSON carrying that id and a state, and forward
 * the state to the stored object as WatchCallBack.
 */
using UnityEngine;
using System.Collections.Generic;
using AlbeVex;

public class SdkManager : MonoBehaviour
{
    /// <summary>
    /// Names of the Java class and the static methods that SDKCall invokes on it.
    /// </summary>
    public static string ANDROID_CLASS = "org.GameJavaHelper";
    public static string AD_EVENT = "onAdEvent";
    public static string AD_CONTROL_EVENT = "onAdControlEvent";
    public static string AD_VIDEO_EVENT = "onVideoAdsEvent";
    public static string CAN_VIDEO_EVENT = "canShowVideo";
    public static string IAP_EVENT = "onIAPEvent";
    public static string IAP_PRICE = "GetIapPrice";



    static SdkManager g_sdk;
    /// <summary>
    /// Pending video callers keyed by id; each entry is removed once its result arrives.
    /// </summary>
    Dictionary<int, GameObject> m_callbacklist;

    public static SdkManager GetIns()
    {
        // The first call creates the object and keeps it across scene loads; a component placed in
        // a scene by hand does not set g_sdk.
        if (g_sdk == null)
        {
            g_sdk = new GameObject("SdkManager").AddComponent<SdkManager>();
            DontDestroyOnLoad(g_sdk);
        }
        return g_sdk;
    }

    void Awake()
    {
        m_callbacklist = new Dictionary<int, GameObject>();
        m_callbacklist.Clear();
    }

    void Start()
    {
    }

    public void WatchVedio(GameObject callobj, int type)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the Windows editor the answer comes back at once with state 1; RequireReceiver
            // logs an error if callobj has no WatchCallBack.
            callobj.SendMessage("WatchCallBack", 1, SendMessageOptions.RequireReceiver);
        }
        else
        {
            int id = GameManager.GetGameManager().GetInsID();
            // Dictionary.Add throws if this id is already pending.
            m_callbacklist.Add(id, callobj);
            SDKCall(AD_VIDEO_EVENT, new object[] { type, id });
        }

    }
    public bool HasVedio(int type)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return true;
        }
        else
        {
            // Off Android, the generic SDKCall returns default, so this is false there.
            return SDKCall<bool>(CAN_VIDEO_EVENT, new object[] { type });
        }
    }

    public void AppStart()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_AppStart });
    }

    public void LevelClear()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_LevelSuccess });
    }

    public void LevelFaild()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_LevelFaile });
    }

    public void LevelPause()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_LevelPause });
    }

    public void SdkExit()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_Exit });
    }

    public void SdkShare()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_Share });
    }

    public void SdkRate()
    {
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_Rate });
    }

    public void ShowNative(float x, float y, float width, float height)
    {
        // Multiplies x and width by cswidth and y and height by csheight, e.g. x 0.5 with cswidth
        // 1080 sends 540.
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_Native, 
            GameManager.GetGameManager().cswidth * x,
            GameManager.GetGameManager().csheight * y, 
            GameManager.GetGameManager().cswidth * width, 
            GameManager.GetGameManager().csheight * height });
    }


    public void HideNative()
    {
        // Same event as ShowNative, with a zero-sized rectangle.
        SDKCall(AD_EVENT, new object[] { (int)E_PLATFORM_EVENT.event_Native, 0, 0, 0, 0 });
    }
    public void ShowBanner(int key)
    {
        SDKCall(AD_CONTROL_EVENT, new object[] { key });
    }

    public void HideBanner()
    {
        SDKCall(AD_CONTROL_EVENT, new object[] { (int)E_BANNER.Banner_HideBanner });
        SDKCall(AD_CONTROL_EVENT, new object[] { (int)E_BANNER.Banner_HideBanner });
    }

    public void SDKCall(string funcstr, params object[] args)
    {
        // Calls happen only on Android; on other platforms this does nothing. The using block
        // disposes the Java class reference after the call.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(ANDROID_CLASS))
            {
                jc.CallStatic(funcstr, args);
            }
        }
    }
    public T SDKCall<T>(string funcstr, params object[] args)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(ANDROID_CLASS))
            {
                return jc.CallStatic<T>(funcstr, args);
            }
        }
        else
        {
            return default(T);
        }
    }

    public void OnVideoReward(string jstring)
    {
        SimpleJSON.JSONNode result = SimpleJSON.JSONNode.Parse(jstring);
        // Reads the id and state fields of the JSON; an id with no pending entry is ignored.
        int id = result["id"].AsInt;
        int state = result["state"].AsInt;
        if (m_callbacklist.ContainsKey(id))
        {
            // RequireReceiver logs an error if the object lacks WatchCallBack; an object destroyed
            // meanwhile is only dropped.
            if (m_callbacklist[id] != null)
                m_callbacklist[id].SendMessage("WatchCallBack", state, SendMessageOptions.RequireReceiver);
            m_callbacklist.Remove(id);
        }
    }
    public void OnShortVideoReward(string jstring)
    {
        SimpleJSON.JSONNode result = SimpleJSON.JSONNode.Parse(jstring);
        int id = result["id"].AsInt;
        int state = result["state"].AsInt;
        // Same handling as OnVideoReward, sharing the same pending-id table.
        if (m_callbacklist.ContainsKey(id))
        {
            if (m_callbacklist[id] != null)
                m_callbacklist[id].SendMessage("WatchCallBack", state, SendMessageOptions.RequireReceiver);
            m_callbacklist.Remove(id);
        }
    }


}
