/*
 * Runs the weapon warehouse screen: a header with the next weapon's price and the owned/total
 * count, plus a scrolling list of WeaponBox rows rebuilt by OnRefresh. Button handlers open the
 * gacha, upgrade and refund popups and disable home scrolling while each is open. Buying,
 * refunding and upgrading change the money and item list in UserInfo, save, then redraw the list
 * and the top bar. Popups report back through OnPopupClose or OnCloseAndRefresh, and OnRelease
 * destroys the pooled rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class WarehouseScene : BaseScene
{
    //popup
    public GachaConfirmPopup    _gachaConfirmPopup;
    public RefundPopup          _refundPopup;
    public WeaponUpgradePopup   _weaponUpgradePopup;
    public WeaponUpPopup        _weaponUpPopup;
    public GachaPopup           _gachaPopup;

    public GameObject _weaponBoxPrefab;
    public tk2dUIScrollableArea _scrollArea;

    public Text _titleText;
    public TextMesh _msgText;
    public tk2dSlicedSprite _gachaButtonSprite;
    public Text _weaponBuyText;
    public Text _weaponPriceText;
    public Text _weaponListText;
    public Text _weaponNumText;

    public tk2dButton _buyButton;

    public GameObject _chipObj;

    /// <summary>
    /// Pool of instantiated rows reused across refreshes; entry i is the row drawn at slot i.
    /// </summary>
    List<WeaponBox> _boxList = new List<WeaponBox>();

    //------------------------------------------------------------------------------------------------
    void Start()
    {
        TextManager.I.SetText(_titleText, 40);
        TextManager.I.SetText(_msgText, 9);
        TextManager.I.SetText(_weaponBuyText, 10);
        TextManager.I.SetText(_weaponListText, 11);
        OnRefresh();
    }

    //------------------------------------------------------------------------------------------------
    public override void OnRefresh()
    {
        // Once every weapon is owned, the price shows text 116 instead of a number, the chip icon
        // hides and the buy button turns grey.
        if(UserInfo.I._itemList.Count >= GameInfo.I._weaponInfo.Count)
        {
            _weaponPriceText.transform.localPosition = new Vector3(0f, -13f, -1f);
            TextManager.I.SetText(_weaponPriceText, 116);
            _chipObj.SetActive(false);
            
            _gachaButtonSprite.SetSprite("btn_1_off");
            // White scaled by 0.847 dims both labels to grey.
            _weaponBuyText.color = _weaponPriceText.color = Color.white * 0.847f;
        }
        else
        {
            _gachaButtonSprite.SetSprite("btn_1_yellow");
            _weaponBuyText.color = Color.white;

            _weaponPriceText.transform.localPosition = new Vector3(-30.5f, -13f, -1f);

            _chipObj.SetActive(true);
            // The next weapon's price is indexed by how many are owned, so the nth purchase uses
            // _wpPriceInfo[n].
            PriceInfo wpInfo = GameInfo.I._wpPriceInfo[UserInfo.I._itemList.Count];
            int price = wpInfo.needMoney.Get();
            if (UserInfo.I.CheckMoney(price, wpInfo.moneyType))
                _weaponPriceText.color = Color.white;
            else
                _weaponPriceText.color = Color.red;

            TextManager.I.SetText(_weaponPriceText, price.ToString());
            // Keeps the chip icon just right of the centered price text.
            _chipObj.transform.localPosition = new Vector3(10f + _weaponPriceText.preferredWidth / 2f, -12f, -1f);
        }


        TextManager.I.SetText(_weaponNumText, UserInfo.I._itemList.Count + "/" + GameInfo.I._weaponInfo.Count);
        SetBox();
        CheckNotice();
    }
    //------------------------------------------------------------------------------------------------
    void CheckNotice()
    {
        // Compares against the price table length, which keeps the index below in range. The "!"
        // notice shows only when the next purchase is affordable.
        if (UserInfo.I._itemList.Count >= GameInfo.I._wpPriceInfo.Count)
        {
            _homeDelegate.SetNotice(SCENE_TYPE.WAREHOUSE, false);
            return;
        }
        PriceInfo wpInfo = GameInfo.I._wpPriceInfo[UserInfo.I._itemList.Count];
        if (UserInfo.I.CheckMoney(wpInfo.needMoney.Get(), wpInfo.moneyType))
        {
            _homeDelegate.SetNotice(SCENE_TYPE.WAREHOUSE, true, "!");
        }
        else
        {
            _homeDelegate.SetNotice(SCENE_TYPE.WAREHOUSE, false);
        }
    }

    //------------------------------------------------------------------------------------------------
    void SetBox()
    {
        int itemCount = UserInfo.I._itemList.Count;
        // At least four rows always show; slots past the owned items are drawn as empty rows.
        int boxCount = itemCount >=4 ? itemCount : 4;

        for (int i = 0; i < boxCount; i++)
        {
            WeaponBox box;
            // Boxes are reused and only added when needed; surplus boxes from a longer list are
            // hidden below.
            if(_boxList.Count > i)
            {
                box = _boxList[i];
                box.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = Instantiate(_weaponBoxPrefab);
                obj.transform.parent = _weaponBoxPrefab.transform.parent;
                obj.SetActive(true);
                box = obj.GetComponent<WeaponBox>();
                _boxList.Add(box);
            }

            // i is the slot from the top; WeaponBox turns it into an item index in reverse order.
            box.SetInfo(i, i < itemCount ? BOX_TYPE.EXIST : BOX_TYPE.NONE);
        }
        for (int i = boxCount; i < _boxList.Count; i++)
            _boxList[i].gameObject.SetActive(false);

        // Each row beyond the fourth adds 160 to the scroll length; e.g. 6 items give 160 × 2 + 40
        // = 360, and four or fewer give 40.
        _scrollArea.ContentLength = 160 * (boxCount - 4) + 40;

    }

    //------------------------------------------------------------------------------------------------
    void OnGachaConfirmPopup()
    {
        // Each handler that opens a popup is gated by InputManager.I.Check; when that check fails,
        // the tap is ignored.
        if (!InputManager.I.Check())
            return;
        SfxAudio.I.Play(SFX_TYPE.POPUP_CALL);
        
        // With every weapon owned, a toast appears in place of the confirm popup.
        if(UserInfo.I._itemList.Count >= GameInfo.I._weaponInfo.Count)
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(32), new Vector3(0f, 0f, -50f), 1f);
            return;
        }

        _gachaConfirmPopup.SetInfo(OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    //------------------------------------------------------------------------------------------------
    void OnPopupClose()
    {
        SfxAudio.I.Play(SFX_TYPE.POPUP_CLOSE);
        // Closing any popup restores scrolling and redraws both the list and the top bar, since
        // the popup may have changed money or items.
        _homeDelegate.ScrollEnable();
        OnRefresh();
        _homeDelegate.OnChangeTop();
    }

    //------------------------------------------------------------------------------------------------
    void OnCloseAndRefresh()
    {
        // Used as the close callback for the gacha result and upgrade result popups.
        OnPopupClose();
        OnRefresh();
        _homeDelegate.OnChangeTop();
    }

    //------------------------------------------------------------------------------------------------
    void OnWeaponUpgradePopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        ItemInfo info = UserInfo.I._itemList[index];
        // A weapon already at the last upgrade level gets a toast naming it instead of the upgrade
        // popup.
        if(info.level.Get() >= GameInfo.I._wpUpPriceInfo.Count)
        {
            string msg = string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(1501 + info.index.Get()));
            ToastManager.I.ViewToast(msg, new Vector3(0f, 0f, -50f), 1f);
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.POPUP_CALL);
        _weaponUpgradePopup.SetInfo(index, OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    //------------------------------------------------------------------------------------------------
    void OnRefundPopup(int index)
    {
        if (!InputManager.I.Check())
            return;
        SfxAudio.I.Play(SFX_TYPE.POPUP_CALL);
        _refundPopup.SetInfo(index, OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    //------------------------------------------------------------------------------------------------
    void OnRefund(int index)
    {
        // Same ruby cost formula as RefundPopup and WeaponBox, so the price shown matches the
        // price charged.
        ItemInfo itemInfo = UserInfo.I._itemList[index];

        int price = itemInfo.order.Get() * GameInfo.I._baseValueInfo.refundOrderPrice.Get() + 
            itemInfo.level.Get() * GameInfo.I._baseValueInfo.refundLevelPrice.Get();
        price = price == 0 ? 1 : price;

        // Without enough rubies, a generic popup offers the shop through OnShop, and nothing is
        // removed or charged.
        if(UserInfo.I.CheckMoney(price, MONEY_TYPE.RUBY) == false)
        {
            //moneyPopup
            SfxAudio.I.Play(SFX_TYPE.POPUP_CALL);
            GameObject popup = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(905));
            string msg = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(905));
            popup.GetComponent<Popup>().Init(
                title, msg, TEXT.CANCEL, 326, OnShop, null, 50f, MONEY_TYPE.NONE, 0);
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.REFUND);

        // Chips returned: the purchase price at the item's order plus every upgrade step below its
        // level, as RefundPopup displays.
        PriceInfo info = GameInfo.I._wpPriceInfo[itemInfo.order.Get()];
        int chipNum = info.needMoney.Get();
        for (int i = 0; i < itemInfo.level.Get(); i++)
        {
            chipNum += GameInfo.I._wpUpPriceInfo[i].needMoney.Get();
        }
        
        // Stores the weapon's index in _brokenItem and removes the item. It then credits chips in
        // the purchase money type, takes the rubies, and saves once at the end.
        UserInfo.I._brokenItem.Set(itemInfo.index.Get());
        UserInfo.I._itemList.Remove(itemInfo);
        UserInfo.I.SetMoney(chipNum, info.moneyType, false);
        UserInfo.I.SetMoney(-price, MONEY_TYPE.RUBY, false);
        UserInfo.Save();
        
        // The refund popup is closed directly rather than through its callback, so scrolling and
        // the top bar are restored here by hand.
        _refundPopup.ClosePopup();
        _homeDelegate.ScrollEnable();
        _homeDelegate.OnChangeTop();
        OnRefresh();
        ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(34), chipNum), new Vector3(0f, 0f, -50f), 1f);
        NAnalyticsManager.Instance.Event("Cash", "Refund");
    }

    //------------------------------------------------------------------------------------------------
    void OnShop()
    {
        _homeDelegate.ScrollEnable();
        _refundPopup.ClosePopup();
        // Switches to the shop's products tab after closing the refund popup.
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, SHOP_CATEGORY.PRODUCTS);
    }

    //------------------------------------------------------------------------------------------------
    void OnBuyWeapon()
    {
        SfxAudio.I.Play(SFX_TYPE.BUTTON);
        
        // As in OnRefresh, the nth purchase uses _wpPriceInfo[n].
        PriceInfo wpInfo = GameInfo.I._wpPriceInfo[UserInfo.I._itemList.Count];
        int price = wpInfo.needMoney.Get();
        // When the player cannot pay, a popup opens whose confirm button calls OnBattle, and the
        // gacha confirm popup stays open.
        if(!UserInfo.I.CheckMoney(price, wpInfo.moneyType))
        {
            //moneyPopup
            GameObject popup = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(26));
            popup.GetComponent<Popup>().Init(
                title, TextInfo.I.GetText(5), TEXT.CANCEL, TEXT.OK, OnBattle, null, 60f, MONEY_TYPE.NONE, 0);
            return;
        }

        _gachaConfirmPopup.ClosePopup();
        // Scrolling stays disabled because the gacha result popup opens next.
        _homeDelegate.ScrollDisable();


        UserInfo.I.SetMoney(-price, wpInfo.moneyType, false);

        // GetItemIndex supplies the weapon obtained; the new item's order is its position in the
        // owned list at purchase time.
        int weaponIndex = UserInfo.I.GetItemIndex();
        
        //make item
        ItemInfo itemInfo = new ItemInfo();
        itemInfo.order = new EncodeInt(UserInfo.I._itemList.Count);
        itemInfo.index = new EncodeInt(weaponIndex);
        itemInfo.level = new EncodeInt(0);
        itemInfo.gradeType = GameInfo.I.GetWeaponGrade(weaponIndex);
        UserInfo.I._itemList.Add(itemInfo);
        // Saved after both the money deduction and the new item, then the weapon count record and
        // a cloud save follow.
        UserInfo.Save();

        UserInfo.I.SetRecord(UserInfo.I._itemList.Count, RECORD_TYPE.WEAPON_NUM);
        NGameCenterManager.Instance.CloudSaveGameData();

        // The result popup gets the new item's list position, the last one; OnCloseAndRefresh runs
        // when it closes.
        _gachaPopup.SetInfo(UserInfo.I._itemList.Count - 1, OnCloseAndRefresh);
        OnRefresh();       
    }

    //------------------------------------------------------------------------------------------------
    void OnBattle()
    {
        // Closes both popups that can raise the money popup, whichever is open, before switching
        // to battle.
        _weaponUpgradePopup.ClosePopup();
        _gachaConfirmPopup.ClosePopup();
        _homeDelegate.ScrollEnable();
        _homeDelegate.OnViewScene(SCENE_TYPE.BATTLE, 1);
    }

    //------------------------------------------------------------------------------------------------
    void OnUpgrade(int index)
    {
        ItemInfo info = UserInfo.I._itemList[index];
        // The next level's price is looked up by the current level; WeaponUpPopup.SetInfo then
        // charges it and raises the level.
        PriceInfo upInfo = GameInfo.I._wpUpPriceInfo[info.level.Get()];
        int price = upInfo.needMoney.Get();

        SfxAudio.I.Play(SFX_TYPE.BUTTON);
        
        if(UserInfo.I.CheckMoney(price, upInfo.moneyType) == false)
        {
            //moneyPopup
            GameObject popup = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(26));
            popup.GetComponent<Popup>().Init(
                title, TextInfo.I.GetText(5), TEXT.CANCEL, TEXT.OK, OnBattle, null, 60f, MONEY_TYPE.NONE, 0);
            return;
        }

        // WeaponUpPopup takes the weapon index, not the list position.
        _weaponUpPopup.SetInfo(info.index.Get(), OnCloseAndRefresh);
        // At the last level the upgrade popup closes, and scrolling stays disabled for the result
        // popup; otherwise the upgrade popup redraws for the next level.
        if(info.level.Get() >= GameInfo.I._wpUpPriceInfo.Count)
        {
            _weaponUpgradePopup.ClosePopup();
            _homeDelegate.ScrollDisable();
        }
        else
        {
            _weaponUpgradePopup.Refresh();
        }
    }

    //------------------------------------------------------------------------------------------------
    public override void OnChange(int index = 0)
    {
        OnRefresh();
    }

    //------------------------------------------------------------------------------------------------
    public override void OnRelease()
    {
        // Destroys every pooled row and empties the pool, so SetBox instantiates fresh rows on the
        // next refresh.
        for (int i = 0; i < _boxList.Count; i++)
        {
            Destroy(_boxList[i].gameObject);
        }
        _boxList.Clear();
    }
}
