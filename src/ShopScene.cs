/*
 * Drives the shop screen: it lays out the hero, ruby, gold, ticket and package sections, and
 * rebuilds them after each change. It also handles the buy, refresh and free-reward actions raised
 * by their boxes and popups. Purchases check currency with UserInfo, deduct and add amounts, save,
 * then refresh the top bar through _homeDelegate and the sections through SetInfo. Hero shop slots
 * are rerolled when their timer runs out in Update, after a rewarded ad, or for rubies. Popups
 * disable scrolling when opened, and OnPopupClose re-enables it.
 */
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopScene : BaseScene
{
    public PackageOpenPopup _packageOpenPopup;
    public ShopLevelUpPopup _shopLevelUpPopup;
    public HeroBuyPopup _heroBuyPopup;
    public GoldBuyPopup _goldBuyPopup;
    public RubyBuyPopup _rubyBuyPopup;
    public TicketBuyPopup _ticketBuyPopup;
    public PackageBuyPopup _packageBuyPopup;
    public HeroChangePopup _heroChangePopup;
    public GameObject _shopList;
    public HeroShop _heroShop;
    public RubyShop _rubyShop;
    public GoldShop _goldShop;
    public TicketShop _ticketShop;
    public PackageShop _packageShop;
    public Animation[] _openAnimation;
    /// <summary>
    /// Holds the package chosen in OnBuyPackage until BuyPackage runs, which may happen later from
    /// a confirmation popup callback.
    /// </summary>
    int _packageIndex = 0;

    void Start()
    {
        _packageOpenPopup.Init();
        SetInfo();
        // GetHeight must follow SetInfo, because TicketShop, for one, computes its row count
        // there.
        int rubyHeight = _rubyShop.GetHeight();
        int goldHeight = _goldShop.GetHeight();
        int ticketHeight = _ticketShop.GetHeight();
        // Sections are stacked downward: each starts 103 units plus 333 per row of boxes below the
        // previous one, with 81 extra under the ruby shop. E.g. a ruby shop with 2 rows puts gold
        // 103+666+81 = 850 units lower.
        _goldShop.SetPos(_rubyShop.transform.localPosition + new Vector3(0, -103 - 333 * rubyHeight - 81, 0));
        _ticketShop.SetPos(_goldShop.transform.localPosition + new Vector3(0, -103 - 333 * goldHeight, 0));
        _packageShop.SetPos(_ticketShop.transform.localPosition + new Vector3(0, -103 - 333 * ticketHeight, 0));
    }

    void SetInfo()
    {
        _heroShop.SetInfo();
        _rubyShop.SetInfo();
        _goldShop.SetInfo();
        _ticketShop.SetInfo();
        _packageShop.SetInfo();
    }

    void Update()
    {
        // check timer time
        for (int i = 0; i < UserInfo.I._shopInfo.Count; i++)
        {
            // Remaining seconds are the slot's configured period minus what GetDateSecond returns
            // for the slot's refreshTime. Both tables are indexed by the same slot number. At zero
            // or below, the slot's hero is rerolled and the hero shop and change popup are
            // redrawn.
            float time = (float)GameInfo.I._heroShopInfo[i].time.Get() - UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[i].refreshTime);
            if (time <= 0)
            {
                UserInfo.I.RefreshShopHero(i);
                _heroShop.SetInfo();
                _heroChangePopup.Refresh();
            }
        }
    }

    /// <summary>
    /// index picks a scroll offset for the shop list: 1, 2 and 3 move it to fixed heights 400, 850
    /// and 1030, and any other value resets it to 0.
    /// </summary>
    public override void OnChange(int index = 0)
    {
        SetInfo();

        if (index == 1)
			_shopList.transform.localPosition = new Vector3(0, 400, 0);
        else if (index == 2)
			_shopList.transform.localPosition = new Vector3(0, 850, 0);
		else if (index == 3)
			_shopList.transform.localPosition = new Vector3(0, 1030, 0);
		else
			_shopList.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Refreshes hero slot index by a rewarded ad. This is allowed only while the ad-time entry at
    /// 1 + index is empty; a non-empty entry shows the wait toast instead.
    /// </summary>
    void OnAdRefresh(int index)
    {
        SfxAudio.I.Play(0);
		if (!string.IsNullOrEmpty(UserInfo.I._adTime[1 + index]))
		{
            ToastManager.I.ViewToast(TextInfo.I.GetText(421), new Vector3(0, 0, -50), 1);
		}
		else
		{
			if (UnityAdManager.Instance.IsReady())
			{
				UnityAdManager.Instance.ShowAD((ShowResult action) =>
				{
					switch (action)
					{
					case ShowResult.Failed:
	                    ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);
						break;
					// Skipped is rewarded the same as Finished. The ad time is stamped, the slot
					// is rerolled and saved, and the open animation is replayed from its start by
					// calling Stop and then Play.
					case ShowResult.Finished:
					case ShowResult.Skipped:
                        _openAnimation[index].gameObject.SetActive(true);
                        _openAnimation[index].Stop();
						_openAnimation[index].Play();
	                	_heroChangePopup.ClosePopup();
	                	_homeDelegate.ScrollEnable();

						UserInfo.I._adTime[1 + index] = UserInfo.I.GetDateString();
                        UserInfo.I.RefreshShopHero(index);
                        UserInfo.Save();
                        SetInfo();

						NAnalyticsManager.Instance.Event("Advertisement", index == 0 ? "Card_Refresh" : "LevelUp_Refresh");
						break;
					}
				});
			}
			else
			{
				ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);
			}
		}
    }

    void OnRubyRefresh(int index)
    {
        SfxAudio.I.Play(0);
		TimePriceInfo info = GameInfo.I._heroShopInfo[index];
        float time = info.time.Get() - UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[index].refreshTime);
        // Price grows with time left: each refreshCount-th of the period still remaining adds one
        // unit, plus one, truncated. E.g. a 3600 s period with refreshCount 4 and 2000 s left
        // gives (int)(1 + 2000/900) = 3, times price.
        int price = (int)(1f + time / (info.time.Get() / info.refreshCount.Get())) * (int)info.price.Get();

        if (!UserInfo.I.CheckMoney(price, MONEY_TYPE.RUBY))
        {
			string msg = string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(905));
            ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));	
            return;
        }

        UserInfo.I.SetMoney(-price, MONEY_TYPE.RUBY, false);

        _homeDelegate.OnChangeTop();

        _openAnimation[index].gameObject.SetActive(true);
        _openAnimation[index].Stop();
		_openAnimation[index].Play();
	 	// Closes the change popup and re-enables scrolling, since opening that popup had disabled
	 	// it.
	 	_heroChangePopup.ClosePopup();

		_homeDelegate.ScrollEnable();                       

        UserInfo.I.RefreshShopHero(index);
        UserInfo.Save();
        SetInfo();

        SfxAudio.I.Play(32);
        NAnalyticsManager.Instance.Event("Cash", index == 0 ? "Hero_Card" : "Hero_LevelUp");
    }

    /// <summary>
    /// Shared close callback for the purchase popups: plays the close sound and restores the
    /// scrolling that was disabled when the popup opened.
    /// </summary>
    void OnPopupClose()
    {
        SfxAudio.I.Play(3);

        _homeDelegate.ScrollEnable();
    }

    void OnHeroChangePopup(int index)
    {
        SfxAudio.I.Play(2);

        // Slot 1 is refused when GetMaxHeroCount equals the full hero count. It is also refused
        // when that count is one below and the slot's hero equals GetShortHero(). Each case shows
        // its own toast.
        if (index == 1 && UserInfo.I.GetMaxHeroCount() == GameInfo.I._heroInfo.Count)
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(56), new Vector3(0, 0, -50));
            return;
        }

        if (index == 1 && UserInfo.I.GetMaxHeroCount() == GameInfo.I._heroInfo.Count - 1 && UserInfo.I._shopInfo[index].heroIndex.Get() == UserInfo.I.GetShortHero())
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(57), new Vector3(0, 0, -50));
            return;
        }

        _heroChangePopup.SetInfo(index, OnPopupClose);

		_homeDelegate.ScrollDisable();
    }

    /// <summary>
    /// This handler and the next four ignore taps that InputManager rejects. Each then disables
    /// scrolling and opens its popup with OnPopupClose as the close callback.
    /// </summary>
    void OnHeroPopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(2);

		_homeDelegate.ScrollDisable();
        _heroBuyPopup.SetInfo(index, OnPopupClose);
    }

    void OnGoldPopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(2);

		_homeDelegate.ScrollDisable();
        _goldBuyPopup.SetInfo(index, OnPopupClose);
    }

    void OnRubyPopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(2);

        _homeDelegate.ScrollDisable();
        _rubyBuyPopup.SetInfo(index, OnPopupClose);
    }

    void OnTicketPopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(2);

        _homeDelegate.ScrollDisable();
        _ticketBuyPopup.SetInfo(index, OnPopupClose);
    }

    void OnPackagePopup(int index)
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(2);

        _homeDelegate.ScrollDisable();
        _packageBuyPopup.SetInfo(index, OnPopupClose);
    }

    /// <summary>
    /// Affordability is checked first, then the index is stored for BuyPackage. A package with a
    /// bonus asks for confirmation through a generic popup when the user owns no items or when
    /// CheckItemAllS() holds, with a different message text in each case. Otherwise BuyPackage runs
    /// at once.
    /// </summary>
    void OnBuyPackage(int index)
    {
		ProductInfo info = GameInfo.I._packageInfo[index];
        int price = int.Parse(info.price.Get());
        if (!UserInfo.I.CheckMoney(price, info.moneyType))
        {
            SfxAudio.I.Play(0);
            string msg = string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(905));
            ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));          
            return;
        }

        _packageIndex = index;

        if (info.bonus.Get() != 0)
        {
            if (UserInfo.I._itemList.Count == 0)
            {
                SfxAudio.I.Play(2);
                GameObject obj = PopupManager.I.LoadPopup();
                string txt = TextInfo.I.GetText(427 + index) + " " + TextInfo.I.GetText(430);
                string msg = string.Format(TextInfo.I.GetText(438), txt);
                // BuyPackage is passed as the confirm callback, which is why _packageIndex had to
                // be stored above.
                obj.GetComponent<Popup>().Init(txt, msg, TEXT.CANCEL, 322, BuyPackage, null, 50, info.moneyType, price);
            }
            else
            {
                if (UserInfo.I.CheckItemAllS())
                {
                    SfxAudio.I.Play(2);
                    GameObject obj = PopupManager.I.LoadPopup();
                    string txt = TextInfo.I.GetText(427 + index) + " " + TextInfo.I.GetText(430);
                    string msg = string.Format(TextInfo.I.GetText(437), txt);
                    obj.GetComponent<Popup>().Init(txt, msg, TEXT.CANCEL, 322, BuyPackage, null, 50, info.moneyType, price);
                }
                else
                {
                    BuyPackage();
                }
            }
        }
        else
        {
            BuyPackage();
        }
    }

    /// <summary>
    /// Close callback of the package-open popup: it refreshes the top bar and closes the package
    /// buy popup.
    /// </summary>
    private void PackageOpenClose()
    {
        _homeDelegate.OnChangeTop();
        _packageBuyPopup.ClosePopup();
    }

    /// <summary>
    /// Plays the add-item sound and opens the package-open popup for the stored _packageIndex, with
    /// PackageOpenClose as its close callback.
    /// </summary>
    private void BuyPackage()
    {
        SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);

        _packageOpenPopup.SetInfo(_packageIndex, PackageOpenClose);
    }

    /// <summary>
    /// Slot 0 sells a hero card, priced from the gold table by how many have been bought. Slot 1
    /// sells a level-up, priced from the ruby table by the hero's level. Both stop at the slot's
    /// purchase limit value. Slot 1 also stops once the hero's level reaches the size of the card
    /// price table.
    /// </summary>
    void OnBuyHero(int index)
    {
        // GetHeroInfo can return null for a hero the user does not own, and the card branch below
        // handles that case by adding the hero.
        HeroInfo heroInfo = UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[index].heroIndex.Get());

        if (index == 1 && heroInfo.level.Get() >= GameInfo.I._cardPriceInfo.Count)
        {
            ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroInfo.index.Get())), new Vector3(0, 0, -50));
            return;
        }

        if (UserInfo.I._shopInfo[index].buyCount.Get() >= GameInfo.I._heroShopInfo[index].value.Get())
        {
            SfxAudio.I.Play(0);
            ToastManager.I.ViewToast(TextInfo.I.GetText(416), new Vector3(0, 150, -50));
            return;
        }

        ProductInfo info = null;

        if (index == 0)
            info = GameInfo.I._heroShopGoldInfo[UserInfo.I._shopInfo[index].buyCount.Get()];
        else
            info = GameInfo.I._heroShopRubyInfo[heroInfo.level.Get()];

        int price = int.Parse(info.price.Get());        
        string msg;

        if (!UserInfo.I.CheckMoney(price, info.moneyType))
        {
            SfxAudio.I.Play(0);
            msg = string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(index == 0 ? TEXT.GOLD : 905));
            ToastManager.I.ViewToast(msg, new Vector3(0, 150, -50));
            return;
        }

        if (index == 0)
        {
            // add new hero
            if (heroInfo == null)
            {
                heroInfo = UserInfo.I.AddNewHero(UserInfo.I._shopInfo[index].heroIndex.Get());
                heroInfo.newState = NEW_STATE_TYPE.NEW;
                UserInfo.I.SetRecord(UserInfo.I._heroList.Count, RECORD_TYPE.HERO_NUM);
            }
            else
            {
                // count up
                heroInfo.cardNum++;
            }
            msg = string.Format(TextInfo.I.GetText(422), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroInfo.index.Get()), 1);
            ToastManager.I.ViewToast(msg, new Vector3(0, 150, -50));
            SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);

            NAnalyticsManager.Instance.Event("Shop_Hero_Card", ((HERO_TYPE)heroInfo.index.Get()).ToString());
            _homeDelegate.OnRefreshScene(SCENE_TYPE.HERO);
        }
        else
        {
            // Slot 1 opens the level-up popup for the slot's hero. OnShopLevelUpClose then
            // refreshes the top bar and closes the buy popup.
            _shopLevelUpPopup.SetInfo(UserInfo.I._shopInfo[index].heroIndex.Get(), OnShopLevelUpClose);
            SfxAudio.I.Play(0);
        }

        // cost
        UserInfo.I._shopInfo[index].buyCount.Set(UserInfo.I._shopInfo[index].buyCount.Get() + 1);
        UserInfo.I.SetMoney(-price, info.moneyType, false);
        UserInfo.Save();

		// Only slot 0 refreshes the top bar here; for slot 1 that happens later in
		// OnShopLevelUpClose.
		if (index == 0)
	        _homeDelegate.OnChangeTop();
		_heroBuyPopup.Refresh(index);
        SetInfo();
    }

    private void OnShopLevelUpClose()
    {
        _homeDelegate.OnChangeTop();
        _heroBuyPopup.ClosePopup();
    }

    /// <summary>
    /// Real-money purchase: the amount (num plus bonus) and the currency type are read before the
    /// store call, and an indicator is shown while it runs. Currency is credited, saved and
    /// cloud-saved only when the callback reports success.
    /// </summary>
    void OnBuyRuby(int index)
    {		
        ProductInfo info = GameInfo.I._rubyInfo[index];        
		int num = int.Parse(info.num.Get()) + info.bonus.Get();
		MONEY_TYPE moneyType = (MONEY_TYPE)int.Parse(info.type.Get());

		PopupManager.I.SetIndicator(true);
        NBillingManager.Instance.BuyItem(GameInfo.I._productInfo[index].id, (bool success) =>
		{
	        PopupManager.I.SetIndicator(false);

			if (success)
			{	
	            UserInfo.I.SetMoney(num, moneyType, false);
	            UserInfo.Save();
				_homeDelegate.OnChangeTop();
	            SetInfo();

	            string msg = string.Format(TextInfo.I.GetText(417), TextInfo.I.GetText(905), num);
	            ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));
	            SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);				
				NGameCenterManager.Instance.CloudSaveGameData();

				// The analytics amount drops the first character of the price string before
				// parsing, e.g. a price string "$0.99" gives 0.99.
				double buyMoney = double.Parse(GameInfo.I._rubyInfo[index].price.Get().Remove(0, 1));
				NAnalyticsManager.Instance.BuyItem(GameInfo.I._productInfo[index].id, "Ruby" + num, "Ruby", "Shop_Ruby", buyMoney, num, "USD");			
			}
		});
    }

    /// <summary>
    /// Price is checked and deducted in info.moneyType. Then num plus bonus is added in the
    /// currency parsed from info.type, and recorded as gold gained.
    /// </summary>
    void OnBuyGold(int index)
    {
        ProductInfo info = GameInfo.I._goldInfo[index];
        int price = int.Parse(info.price.Get());
        string msg;

        if (!UserInfo.I.CheckMoney(price, info.moneyType))
        {
            SfxAudio.I.Play(0);
            msg = string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(905));
            ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));          
            return;
        }

        UserInfo.I.SetMoney(-price, info.moneyType, false);
        int num = int.Parse(info.num.Get()) + info.bonus.Get();
		MONEY_TYPE moneyType = (MONEY_TYPE)int.Parse(info.type.Get());
	    UserInfo.I.SetMoney(num, moneyType, false);
        UserInfo.I.SetRecord(num, RECORD_TYPE.GOLD_GAIN);
        UserInfo.Save();

        _homeDelegate.OnChangeTop();
        SetInfo();

        msg = string.Format(TextInfo.I.GetText(417), TextInfo.I.GetText(TEXT.GOLD), num);
        ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));
        SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);
        NAnalyticsManager.Instance.Event("Cash",  "Gold" + num);
    }

    /// <summary>
    /// Follows the same flow as OnBuyGold, without the gain record. Here num and type are parsed
    /// before the affordability check.
    /// </summary>
    void OnBuyTicket(int index)
    {
        ProductInfo info = GameInfo.I._ticketInfo[index];
        int price = int.Parse(info.price.Get());
        int num = int.Parse(info.num.Get()) + info.bonus.Get();
		MONEY_TYPE moneyType = (MONEY_TYPE)int.Parse(info.type.Get());
        string msg;

        if (!UserInfo.I.CheckMoney(price, info.moneyType))
        {
            SfxAudio.I.Play(0);
            msg = string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(905));
            ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));          
            return;
        }

        UserInfo.I.SetMoney(-price, info.moneyType, false);
	    UserInfo.I.SetMoney(num, moneyType, false);
        UserInfo.Save();

        _homeDelegate.OnChangeTop();
        SetInfo();

        msg = string.Format(TextInfo.I.GetText(417), TextInfo.I.GetText(219), num);
        ToastManager.I.ViewToast(msg, new Vector3(0, 0, -50));
        SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);
        NAnalyticsManager.Instance.Event("Cash", "Ticket" + num);
    }

    /// <summary>
    /// Grants free rubies after a rewarded ad, but only while the FREE_RUBY ad time is empty;
    /// otherwise it shows the wait toast. Only ONEND grants the reward and stamps the time.
    /// ONADUNAVAILABLE shows the failure toast, and other actions do nothing.
    /// </summary>
    void OnFreeRuby()
	{
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(0);
        if (!string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY]))
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(421), new Vector3(0, 0, -60), 1);
            return;
        }

        if (NVungleManager.Instance.IsReady())		
        {			
            NVungleManager.Instance.ShowAD((NVungleManager.VUNGLE_ACTION action) =>			
            {				
                switch (action)				
                {					
                    case NVungleManager.VUNGLE_ACTION.ONEND:					
                        UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY] = UserInfo.I.GetDateString();
                        UserInfo.I.SetMoney(GameInfo.I._baseValueInfo.freeRuby.Get(), MONEY_TYPE.RUBY, false);
                        UserInfo.Save();
                        _rubyShop.Refresh();                
                        _homeDelegate.OnChangeTop();
						NAnalyticsManager.Instance.Event("Advertisement", "Ruby");
                        break;				
                    case NVungleManager.VUNGLE_ACTION.ONADUNAVAILABLE:					
                        ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);					
                        break;
                }
            });
        }
        else        
        {            
            ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);
        }
    }

    /// <summary>
    /// Destroys the boxes created by the gold, ruby, ticket and package sections.
    /// </summary>
    public override void OnRelease()
    {
        _goldShop.Release();
        _rubyShop.Release();
        _ticketShop.Release();
        _packageShop.Release();
    }
}
