using UnityEngine;
using System.Runtime.InteropServices;

public class NGameCenterManager : MonoBehaviour {

    #region android
    AndroidJavaClass AndroidProxyClass;
    AndroidJavaObject AndroidProxy;
    #endregion
#if !UNITY_ANDROID
    #region ios
    [DllImport("__Internal")]
    static extern void initGameCenter(string objectName);

    [DllImport("__Internal")]
    static extern bool isLoginGameCenter();
    [DllImport("__Internal")]
    static extern void loginGameCenter(string loginCallback, string objectName);
    [DllImport("__Internal")]
    static extern void getUserInfo(string getUserInfoCallback, string objectName);

    [DllImport("__Internal")]
    static extern void showLeaderBoardUI();
    [DllImport("__Internal")]
    static extern void showAchievementUI();

    [DllImport("__Internal")]
    static extern void achievementUnLock(string id);
    [DllImport("__Internal")]
    static extern void submitScore(string id, long score);

    [DllImport("__Internal")]
    static extern void checkICloud(string checkICloudCallback, string objectName);

    [DllImport("__Internal")]
    static extern void deleteGamedataBy(string id);
    [DllImport("__Internal")]
    static extern void saveGameData(string data, string id);
    [DllImport("__Internal")]
    static extern void loadGameData(string loadSnapshotCallback, string objectName);
    #endregion
#endif

    public delegate void LoginHandler(bool success);
    public delegate void GetUserInfoHandler(string id, string name);
    public delegate void LoadSnapshotHandler(string data);
    public delegate void CheckICloudHandler(bool success);

    LoginHandler loginHandler;
    GetUserInfoHandler getUserInfoHandler;
    LoadSnapshotHandler loadSnapshotHandler;
    CheckICloudHandler checkICloudHandler;
    ////////////////////////////////////////////////////////////////////////////////////
    void Awake()
    {
        using (AndroidProxyClass = new AndroidJavaClass("com.evmeza.lib.gamecenter.GoogleGamesManager"))
        {
            AndroidProxy = AndroidProxyClass.CallStatic<AndroidJavaObject>("getInstance");
        }
    }
    private static NGameCenterManager instance = null;

    public static NGameCenterManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<NGameCenterManager>();
                if (instance == null) {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public void Init()
    {
        Debug.Log("unity_gameCenter_objectName" + name);
        AndroidProxy.Call("init", name);
    }

    public bool IsInit()
    {
        return AndroidProxy.Call<bool>("isInit");
    }

    public void Login(LoginHandler handler)
    {
        RemoveHandler();
        loginHandler = handler;
        AndroidProxy.Call("login", "LoginCallback");
    }

    void LoginCallback(string result)
    {
        if (loginHandler != null)
            loginHandler(result.Equals("true"));
    }

    public void GetUserInfo(GetUserInfoHandler handler)
    {
        RemoveHandler();
        getUserInfoHandler = handler;
        AndroidProxy.Call("getUserInfo", "GetUserInfoCallback");
    }

    void GetUserInfoCallback(string result)
    {
        string[] resultArr = result.Split('|');
        string id = resultArr[0];
        string name = resultArr[1];

        if (getUserInfoHandler != null)
            getUserInfoHandler(id, name);
    }

    public bool IsLogin()
    {
        return AndroidProxy.Call<bool>("isLogin");
    }

    public void ShowLeaderBoardUI()
    {
        AndroidProxy.Call("showLeaderBoardUI");
    }
    public void ShowSelctLeaderBoardUI(string id)
    {
        AndroidProxy.Call("showSelctLeaderBoardUI", id);
    }

    public void ShowAchievementUI()
    {
        AndroidProxy.Call("showAchievementUI");
    }

    public void SubmitScore(string id, long score)
    {
        AndroidProxy.Call("submitScore", id, score);
    }

    public void AchievementUnLock(string id)
    {
        AndroidProxy.Call("achievementUnLock", id);
    }

    public void CheckICloud(CheckICloudHandler handler)
    {
        RemoveHandler();
        checkICloudHandler = handler;
        checkICloudHandler(true);
    }

    void CheckICloudCallback(string result)
    {
        if (checkICloudHandler != null)
            checkICloudHandler(result.Equals("true"));
    }

    public void CloudDeleteGamedata()
    {
        AndroidProxy.Call("saveSnapshot", string.Empty);
    }

    public void CloudSaveGameData()
    {
        string data = O2Util.Encrypt("GAMEDATA", UserInfo.GetJson() + "|" + TimeInfo.GetJson());
        if (IsInit() && IsLogin()) {
            AndroidProxy.Call("saveSnapshot", data);
        }
    }

    public void CloudLoadGameData(LoadSnapshotHandler handler)
    {
        RemoveHandler();
        loadSnapshotHandler = handler;
        AndroidProxy.Call("loadSnapshot", "LoadSnapshotCallback");
    }

    void LoadSnapshotCallback(string data)
    {
        if (loadSnapshotHandler != null)
            loadSnapshotHandler(data);
    }

    public void RemoveHandler()
    {
        loadSnapshotHandler = null;
        loginHandler = null;
        checkICloudHandler = null;
    }
}
