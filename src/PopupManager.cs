/*
 * Tracks open popups and routes the Escape key: the popup added most recently gets ClosePopup
 * first, and with no popup in the list the key goes to the registered prefab's Escape handler.
 * Callers register popups with AddPopup and RemovePopup, SetPrefab names the fallback target, and
 * Clear drops both. It also shows or hides a loading indicator and activates one popup object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    private static PopupManager instance = null;
    /// <summary>
    /// Finds the scene instance on first use and caches it; with none in the scene it logs an error
    /// and returns null.
    /// </summary>
    public static PopupManager I
    {
        get {
            if (instance == null) {
                instance = FindObjectOfType<PopupManager>();
                if (instance == null) {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
			}
			return instance;
        }
    }

    private List<POPUP> _popupList = new List<POPUP>();

    public GameObject _popupPrefab;
    private PREFAB _prefab;
    public Indicator _indicator;

    /// <summary>
    /// 팝업 리스트에 팝업 추가
    /// </summary>
    /// <param name="popup">팝업 클래스</param>
    public void AddPopup(POPUP popup)
    {
        _popupList.Add(popup);
    }

    public void RemovePopup(POPUP popup)
    {
        _popupList.Remove(popup);
    }

    public void Clear()
    {
        _popupList.Clear();
        _prefab = null;
    }

    public void SetPrefab(PREFAB prefab)
    {
        _prefab = prefab;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_popupList.Count > 0)
            {
                // Only the last entry is closed, so the order of AddPopup calls decides which
                // popup Escape dismisses; whether it then leaves the list depends on ClosePopup.
                _popupList[_popupList.Count - 1].ClosePopup();
            }
            else
            {
                PrefabEscape();
            }
        }
    }

    public void SetIndicator(bool state)
    {
        if (state)
        {
            _indicator.View();
        }
        else
        {
            _indicator.Hide();
        }
    }

    public GameObject LoadPopup()
    {
        _popupPrefab.SetActive(true);
        // The same object is activated and returned on every call; nothing here makes a copy.
        return _popupPrefab;
    }

    void PrefabEscape()
    {
        if (_prefab != null)
        {
            _prefab.Escape();
        }
    }
}
