using UnityEngine;

public class NVungleManager : MonoBehaviour {
    public enum VUNGLE_ACTION
    {
        NON,
        ONEND,
        ONADSTART,
        ONADUNAVAILABLE
    };

    public delegate void ShowADHandler(VUNGLE_ACTION action);

    ShowADHandler showADHandler;
    bool _isSoundMute;
    bool _isShowAd;

    #region android
    AndroidJavaClass AndroidProxyClass;
    AndroidJavaObject AndroidProxy;

    #endregion

#if !UNITY_ANDROID
    #region ios
  
    #endregion
#endif

    private static NVungleManager instance = null;

    public static NVungleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NVungleManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        using (AndroidProxyClass = new AndroidJavaClass("com.evmeza.lib.vungle.VungleManager"))
        {
            AndroidProxy = AndroidProxyClass.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    public void Init()
    {
        AndroidProxy.Call("init", "<VUNGLE_APP_ID>", name, "ShowAdCallback");
    }

    public bool IsReady()
    {
        return AndroidProxy.Call<bool>("isPlay");
    }

    public void ShowAD(ShowADHandler handler)
    {
        if (_isShowAd == true) {
            ToastManager.I.ViewToast(TextInfo.I.GetText(51), new Vector3(0, 0, -50), 1);
            return;
        } else {
            _isShowAd = true;
        }

        showADHandler = handler;
        AndroidProxy.Call("showAd");
    }

    public void ShowAdCallback(string result)
    {
        if (showADHandler == null)
            return;

        _isShowAd = false;

        if (result.Equals(VUNGLE_ACTION.ONADSTART.ToString())) {
            showADHandler(VUNGLE_ACTION.ONADSTART);
        } else if (result.Equals(VUNGLE_ACTION.ONADUNAVAILABLE.ToString())) {
            showADHandler(VUNGLE_ACTION.ONADUNAVAILABLE);
        }else if (result.Equals(VUNGLE_ACTION.ONEND.ToString())) {
            showADHandler(VUNGLE_ACTION.ONEND);
        }
        else {
            showADHandler(VUNGLE_ACTION.NON);
        }
    }
}
