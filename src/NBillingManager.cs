/*
 * Bridges purchases to a native Android billing object. Awake gets its singleton before Init sends
 * it the public key and this GameObject's name, and Load's Start calls Init only after Awake has
 * run. Requests store one caller handler and forward to the native side; the string results come
 * back through BuyItemCallback and GetItemListCallback, which parse them and invoke the stored
 * handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

public class NBillingManager : MonoBehaviour {

    /// <summary>
    /// 빌링 초기화
    /// </summary>
    #region android
    const string PUBLIC_KEY = "<GOOGLE_PLAY_LICENSE_PUBLIC_KEY>";
    AndroidJavaClass AndroidProxyClass;
    AndroidJavaObject AndroidProxy;

    void Awake()
    {
        // The using disposes only the class wrapper; the instance returned by getInstance stays in
        // AndroidProxy for later calls.
        using (AndroidProxyClass = new AndroidJavaClass("com.evmeza.lib.billing.BillingManager"))
        {
            AndroidProxy = AndroidProxyClass.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    public void Init()
    {
        AndroidProxy.Call("init",PUBLIC_KEY,name);
    }

    public bool IsInit()
    {
        return AndroidProxy.Call<bool>("isInit");
    }

    #endregion

    #region ios
    [DllImport("__Internal")]
    private static extern void billingInit(string objectName);

    [DllImport("__Internal")]
    private static extern void billingBuyItem(string productID);

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////

    private static NBillingManager instance = null;

    public static NBillingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NBillingManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public delegate void BuyItemHandler(bool success);
    public delegate void GetItemListHandler(bool success, string result);

    BuyItemHandler buyItemHandler;
    GetItemListHandler getItemListHandler;



    /// <summary>
    /// 아이템 구매
    /// </summary>
    public void BuyItem(string productID, BuyItemHandler handler)
    {
        // Clearing both handlers first means only the latest request's handler can receive a
        // result.
        RemoveHandler();
        buyItemHandler = handler;
        AndroidProxy.Call("BuyItem", productID);
    }

    void BuyItemCallback(string result)
    {
        // Only the exact string "true" counts as success; any other text, including "True", is
        // treated as failure.
        if (buyItemHandler != null)
            buyItemHandler(result.Equals("true"));
    }

    /// <summary>
    /// 상품 정보 호출
    /// </summary>
    public void GetItemList(List<string> productIDArr, GetItemListHandler handler)
    {
        RemoveHandler();
        getItemListHandler = handler;
        string result = string.Empty;
        // Each ID is followed by "|", so ["a","b"] is sent as "a|b|" with a trailing separator.
        for (int i = 0; i < productIDArr.Count; i++)
            result += productIDArr[i] + "|";
        AndroidProxy.Call("getSkuDataList", result);
    }
    void GetItemListCallback(string result)
    {
        // The first segment is the success flag, but the full raw string, flag included, is passed
        // to the handler.
        string[] resultArr = result.Split('|');
        bool success = resultArr[0].Equals("true");

        if (getItemListHandler != null)
            getItemListHandler(success, result);
    }

    public void RemoveHandler()
    {
        // GetItemList and BuyItem both call this, so starting either request drops a pending
        // handler from the other.
        buyItemHandler = null;
        getItemListHandler = null;
    }
}
