using UnityEngine;

public class NSystemManager : MonoBehaviour {
    #region android
    AndroidJavaClass AndroidProxyClass;
    AndroidJavaObject AndroidProxy;
    #endregion

#if !UNITY_ANDROID
    #region ios
  
    #endregion
#endif
    private static NSystemManager instance = null;

    void Awake()
    {
        using (AndroidProxyClass = new AndroidJavaClass("com.evmeza.lib.system.SystemManager"))
        {
            AndroidProxy = AndroidProxyClass.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    public static NSystemManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NSystemManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public bool Checkrooting()
    {
        return AndroidProxy.Call<bool>("checkRooting");
    }

    public void SendMail(string address, string subject, string msg)
    {
        Application.OpenURL(address + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(msg));
    }
}
