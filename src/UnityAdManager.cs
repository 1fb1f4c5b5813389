/*
 * Wraps Unity Ads rewarded video: Init starts the SDK, IsReady checks the rewardedVideo placement,
 * and ShowAD plays it and passes the result to the caller's handler. While one ad is showing, a
 * second request shows a toast with text 51 instead.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdManager : MonoBehaviour {
    private static UnityAdManager instance = null;
    public static UnityAdManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<UnityAdManager>();
                if (instance == null) {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public delegate void ShowADHandler(ShowResult action);
    private ShowADHandler showADHandler;

    bool _isShowAd = false;
    /// <summary>
    /// 유니티 광고 사용을 초기화합니다
    /// </summary>
    public void Init() {
        Advertisement.Initialize("UNITY_GAME_ID");
    }

    /// <summary>
    /// 광고 준비 여부 확인
    /// </summary>
    /// <returns> 준비현황 </returns>
    public bool IsReady() {
        return Advertisement.IsReady("rewardedVideo");
    }

    /// <summary>
    /// 광고 실행
    /// </summary>
    /// <param name="handler"> 광고 실행후 콜백 </param>
    public void ShowAD(ShowADHandler handler) {
        // The flag stays set from the Show call until the result callback arrives.
        if (_isShowAd) {
            ToastManager.I.ViewToast(TextInfo.I.GetText(51), new Vector3(0, 0f, -50), 1);
            return;
        }
        _isShowAd = true;
        showADHandler = handler;
        Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = OnShowResult });
    }

    void OnShowResult(ShowResult result) {
        _isShowAd = false;
        // Only the latest handler is kept, and it gets whatever result the SDK reports, whether
        // finished, skipped or failed.
        showADHandler(result);
    }
}
