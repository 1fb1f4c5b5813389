/*
 * Drives the hero management screen. Start hands this scene to the deck and collection views.
 * Every frame, Update clears injuries whose recovery time has passed and treats a tap on the
 * scrollable area as leaving equip mode or cancelling selections. The button handlers check level,
 * card, medal and money costs before opening the level-up, skill-up, skill-upgrade, set or
 * recovery popups, and close callbacks refresh what the popup changed. OnRefresh and CheckNotice
 * redraw both views and recount the pending upgrades shown on the hero notice badge, while
 * _isEquip pairs OnEquip with OnEquipRelease.
 */
using UnityEngine;

public class HeroScene : BaseScene, HeroSceneDelegate
{
	public SkillUpgradePopup _skillUpgradePopup;
	public RecoveryPopup _recoveryPopup;
	public HeroInfoPopup _infoPopup;
	public LevelUpPopup _levelUpPopup;
	public SkillUpPopup _skillUpPopup;
    public HeroSetPopup _heroSetPopup;
    public Deck _deck;
	public Collection _collection;

	/// <summary>
	/// Passed by ref to GameSetting.I.CheckCollision in Update; its contents are not read anywhere
	/// in this class.
	/// </summary>
	private RaycastHit _hit;
	
	/// <summary>
	/// True from OnEquip until OnEquipRelease while the deck is in its SetScared state; Update
	/// reads it to decide what a tap on empty space does.
	/// </summary>
	private bool _isEquip;

	void Start()
	{
		// Both views need this scene as their delegate before OnRefresh asks them to draw.
		_deck.Init(this);
		_collection.Init(this);

		OnRefresh();
	}

	/// <summary>
	/// Turns every hero still flagged NEW into VIEW so new markers disappear once the scene is
	/// entered; UserInfo is not saved here.
	/// </summary>
	private void CheckNewState()
	{
		for(int i=0; i<UserInfo.I._heroList.Count; i++)
		{
			if(UserInfo.I._heroList[i].newState == NEW_STATE_TYPE.NEW)
			{
				UserInfo.I._heroList[i].newState = NEW_STATE_TYPE.VIEW;
			}
		}
	}

	void Update()
	{
		// Injury timers are polled every frame, so a hero recovers while the scene is open without
		// any input.
		CheckInjury();

		// A press that hits the ScrollableArea collider counts as a tap on empty space: it ends
		// equip mode if active, otherwise it clears selections in both views.
		if(Input.GetMouseButtonDown(0) && GameSetting.I.CheckCollision(ref _hit, "ScrollableArea"))
		{
			if(_isEquip)
			{
				OnEquipRelease();
			}
			else
			{
				OnCancel();
			}
		}
	}

	private void CheckInjury()
	{
		for(int i=0; i<UserInfo.I._heroList.Count; i++)
		{
			CheckInjuryTime(UserInfo.I._heroList[i]);
		}
	}

	/// <summary>
	/// An empty injuryTime means the hero is not injured. Otherwise the recovery time for the
	/// hero's level comes from _recoveryInfo. Once the seconds GetDateSecond reports for injuryTime
	/// reach it, the injury is cleared and saved, both views play the recovery effect, and this
	/// scene and the patrol scene refresh. Example: with a level time of 600, a value of 610 clears
	/// it, but 590 does not.
	/// </summary>
	private void CheckInjuryTime(HeroInfo info)
	{
		if(string.IsNullOrEmpty(info.injuryTime))
		{
			return;
		}

		float time = GameInfo.I._recoveryInfo[info.level.Get()].time.Get();

		if(UserInfo.I.GetDateSecond(info.injuryTime) >= time)
		{
			info.injuryTime = string.Empty;
			UserInfo.Save();
			
			SfxAudio.I.Play(6);
			_deck.ViewRecoveryEffect(info.index.Get());
			_collection.ViewRecoveryEffect(info.index.Get());

			OnRefresh();
			_homeDelegate.OnRefreshScene(SCENE_TYPE.PATROL);
		}
	}

	/// <summary>
	/// Central redraw after any hero change: badge count, deck, collection and info popup. It also
	/// closes the recovery popup, which may be open over the heroes it describes.
	/// </summary>
	public override void OnRefresh()
	{
		CheckNotice();

		_deck.SetInfo();
		_collection.SetInfo();

		_infoPopup.Refresh();

		_recoveryPopup.ClosePopup();
	}

	/// <summary>
	/// Counts each hero that can afford its next level in cards, each hero whose medals cover its
	/// next skill level, and each team set whose heroes all exceed the set level.
	/// </summary>
	private void CheckNotice()
	{
		int count = 0;

		for(int i=0; i<UserInfo.I._heroList.Count; i++)
		{
			// Heroes already at the last card price entry are skipped, which also keeps the table
			// index in range.
			if(UserInfo.I._heroList[i].level.Get() < GameInfo.I._cardPriceInfo.Count)
			{
				int needCard = GameInfo.I._cardPriceInfo[UserInfo.I._heroList[i].level.Get()].needCard.Get();
				// Same cost rule as OnLevelUp: the weapon ability percent scales needCard, then
				// the result is truncated. Example: needCard 20 with ability -10 gives 20 + 20 *
				// -10 / 100 = 18.
				int requireCard = (int)(needCard + needCard * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST) / 100f);

				if(UserInfo.I._heroList[i].cardNum.Get() >= requireCard)
				{
					count++;
				}
			}

			if(UserInfo.I._heroList[i].skillLevel.Get() < GameInfo.I._skillPriceInfo.Count)
			{
				if(UserInfo.I._heroList[i].medalNum.Get() >= GameInfo.I._skillPriceInfo[UserInfo.I._heroList[i].skillLevel.Get()].needMedal.Get())
				{
					count++;
				}
			}
		}

		// Mirrors HeroSet.SetAchievement. A set counts when every hero in the team is owned with a
		// level above setLevel and the set level is below _cardPriceInfo.Count.
		for(int i=0; i<GameInfo.I._teamInfo.Count; i++)
		{
			TeamInfo teamInfo = GameInfo.I._teamInfo[i];

			int setLevel = UserInfo.I._setLevel[i].Get();
			bool isAchieve = true;

			for(int k=0; k<teamInfo.heroIndex.Count; k++)
			{
				if(setLevel == GameInfo.I._cardPriceInfo.Count)
				{
					isAchieve = false;
				}

				HeroInfo heroInfo = UserInfo.I.GetHeroInfo(teamInfo.heroIndex[k].Get());

				if(heroInfo == null)
				{
					isAchieve = false;
				}
				else if(heroInfo.level.Get() <= setLevel)
				{
					isAchieve = false;
				}
			}

			if(isAchieve)
			{
				count++;
			}
		}

		// With nothing pending the badge is hidden; otherwise the count becomes its label.
		if(count == 0)
		{
			_homeDelegate.SetNotice(SCENE_TYPE.HERO, false, null);
		}
		else
		{
			_homeDelegate.SetNotice(SCENE_TYPE.HERO, true, count.ToString());
		}
	}

	public void OnCancel()
	{
		_deck.OnCancel();
		_collection.OnCancel();
	}

	/// <summary>
	/// Selections are cleared first; closing the info popup runs OnPopupClose, which re-enables
	/// scrolling and refreshes the scene.
	/// </summary>
	public void OnInfo(int index)
	{
		SfxAudio.I.Play(2);
		
		OnCancel();
		_infoPopup.SetInfo(index, OnPopupClose);
		_homeDelegate.ScrollDisable();
	}

	/// <summary>
	/// Close callback shared by the info, set and recovery popups: restores scrolling, updates the
	/// top bar and redraws the whole scene.
	/// </summary>
	private void OnPopupClose()
	{
		SfxAudio.I.Play(3);

		_homeDelegate.ScrollEnable();
		_homeDelegate.OnChangeTop();
		OnRefresh();
	}
	
	/// <summary>
	/// Refreshes only the info popup, top bar and badge; scrolling is not re-enabled here.
	/// </summary>
	private void OnLevelUpClose()
	{
		SfxAudio.I.Play(3);

		_infoPopup.Refresh();

		_homeDelegate.OnChangeTop();
		CheckNotice();
	}
	
	private void OnSkillupClose()
	{
		SfxAudio.I.Play(3);
		
		_infoPopup.Refresh();
		_skillUpgradePopup.ClosePopup();
		
		_homeDelegate.OnChangeTop();
		CheckNotice();
	}

	/// <summary>
	/// Checks run in order: input allowed, hero below the last level, enough cards, enough money.
	/// Any failure shows a toast or a shop prompt and returns before the level-up popup opens.
	/// </summary>
	private void OnLevelUp(int heroIndex)
	{
		if(!InputManager.I.Check())
		{
			return;
		}
		
		SfxAudio.I.Play(0);
		
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);

		if(heroInfo.level.Get() >= GameInfo.I._cardPriceInfo.Count)
		{
			// The hero's name text is found by adding heroIndex to TEXT.HERO_NAME_1001.
			ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroIndex)), new Vector3(0f, 0f, -50f), 1f);
			return;
		}

		CardPriceInfo cardPriceInfo = GameInfo.I._cardPriceInfo[heroInfo.level.Get()];

		int requireCard = (int)(cardPriceInfo.needCard.Get() + cardPriceInfo.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST) / 100f);

		if(heroInfo.cardNum.Get() < requireCard)
		{
			ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(144), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroIndex)), new Vector3(0f, 0f, -50f), 1f);
			return;
		}
		
		// Gold cost uses its own weapon ability percent and is scaled and truncated like the card
		// cost.
		int needMoney = (int)(cardPriceInfo.needMoney.Get() + cardPriceInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_GOLD_COST) / 100f);

		// When money is short, a generic popup offering the shop appears instead, with OnShop as
		// its callback.
		if(!UserInfo.I.CheckMoney(needMoney, cardPriceInfo.moneyType))
		{
			GameObject popupObj = PopupManager.I.LoadPopup();
			string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(TEXT.GOLD));
			string content = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(TEXT.GOLD));
			popupObj.GetComponent<Popup>().Init(title, content, TEXT.CANCEL, 326, OnShop, null, 50f);
			return;
		}
		
		_homeDelegate.ScrollDisable();
		_levelUpPopup.SetInfo(heroIndex, OnLevelUpClose);
	}

	/// <summary>
	/// Reads _skillPriceInfo at the hero's skill level without a bound check, so that level must be
	/// below the table size. Money is the only cost checked here.
	/// </summary>
	private void OnSkillUp(int heroIndex)
	{
		if(!InputManager.I.Check())
		{
			return;
		}
		
		SfxAudio.I.Play(0);
		
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);
		SkillPriceInfo skillPriceInfo = GameInfo.I._skillPriceInfo[heroInfo.skillLevel.Get()];
		
		int needMoney = (int)(skillPriceInfo.needMoney.Get() + skillPriceInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SKILL_UP_GOLD_COST) / 100f);
		
		if(!UserInfo.I.CheckMoney(needMoney, skillPriceInfo.moneyType))
		{
			GameObject popupObj = PopupManager.I.LoadPopup();
			string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(TEXT.GOLD));
			string content = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(TEXT.GOLD));
			popupObj.GetComponent<Popup>().Init(title, content, TEXT.CANCEL, 326, OnShop, null, 50f);
			return;
		}
		
		_homeDelegate.ScrollDisable();
		_skillUpPopup.SetInfo(heroIndex, OnSkillupClose);
	}

	/// <summary>
	/// Refuses with a toast when the skill is at its last level or medals fall short of needMedal;
	/// otherwise it opens the skill-upgrade popup.
	/// </summary>
	private void OnSkillUpgradePopup(int heroIndex)
	{
		if(!InputManager.I.Check())
		{
			return;
		}
		
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);

		if(heroInfo.skillLevel.Get() >= GameInfo.I._skillPriceInfo.Count)
		{
			SfxAudio.I.Play(0);

			ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(143), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroIndex)), new Vector3(0f, 0f, -50f), 1f);
			return;
		}
		
		SkillPriceInfo skillPriceInfo = GameInfo.I._skillPriceInfo[heroInfo.skillLevel.Get()];
		
		int requireMedal = skillPriceInfo.needMedal.Get();
		
		if(heroInfo.medalNum.Get() < requireMedal)
		{
			SfxAudio.I.Play(0);

			ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(147), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroIndex)), new Vector3(0f, 0f, -50f), 1f);
			return;
		}
		
		SfxAudio.I.Play(2);

		_skillUpgradePopup.SetInfo(heroIndex);
	}

	/// <summary>
	/// Heroes on patrol (patrolCity not NONE) cannot be equipped, and a second call while already
	/// in equip mode does nothing. Otherwise the info popup closes, the deck marks the hero,
	/// scrolling stops and equip mode starts.
	/// </summary>
	public void OnEquip(int heroIndex)
	{
		SfxAudio.I.Play(0);

		if(UserInfo.I.GetHeroInfo(heroIndex).patrolCity != CITY_TYPE.NONE)
		{
			ToastManager.I.ViewToast(TextInfo.I.GetText(330), new Vector3(0f, 0f, -50f), 1f);
			return;
		}
		
		if(_isEquip)
		{
			return;
		}
		
		_infoPopup.ClosePopup();

		_deck.SetScared(heroIndex);
		
		_homeDelegate.ScrollDisable();
		_isEquip = true;
	}

	/// <summary>
	/// Returns early outside equip mode, so callers such as OnChange can call it without checking.
	/// </summary>
	public void OnEquipRelease()
	{
		if(!_isEquip)
		{
			return;
		}
		
		_deck.StopScared();
		
		_homeDelegate.ScrollEnable();
		_isEquip = false;
		SfxAudio.I.Play(0);
	}

	/// <summary>
	/// On entering the scene: clear selections, leave equip mode, mark new heroes as viewed, then
	/// redraw so the views pick up those states.
	/// </summary>
	public override void OnChange(int index = 0)
	{
		OnCancel();
		OnEquipRelease();

		CheckNewState();

		OnRefresh();
	}

    /// <summary>
    /// HeroSetPopup.SetInfo itself raises and saves the set level, so the collection is redrawn
    /// right after to show the new level.
    /// </summary>
    private void OnSetPopup(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }

		SfxAudio.I.Play(0);
		_heroSetPopup.SetInfo(index, OnPopupClose);
        _homeDelegate.ScrollDisable();

        _collection.SetInfo();
    }

	public void OnRecoveryPopup(int heroIndex)
	{
		if(!InputManager.I.Check())
		{
			return;
		}

		OnCancel();

		SfxAudio.I.Play(2);
		_homeDelegate.ScrollDisable();
		_recoveryPopup.SetInfo(heroIndex, OnPopupClose);
	}

	/// <summary>
	/// A finished or skipped ad heals every injured hero, not only heroIndex. Then it saves, closes
	/// the popups, refreshes and re-enables scrolling. A failed ad, or no ad ready, shows the same
	/// toast.
	/// </summary>
	private void OnRecoveryAd(int heroIndex)
	{
		if(!InputManager.I.Check())
		{
			return;
		}

		SfxAudio.I.Play(0);

		if(UnityAdManager.Instance.IsReady())
		{
			UnityAdManager.Instance.ShowAD
			(
				delegate(UnityEngine.Advertisements.ShowResult action)
				{
					switch(action)
					{
					case UnityEngine.Advertisements.ShowResult.Failed:
						ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0f, 0f, -60f), 1f);
						break;
					case UnityEngine.Advertisements.ShowResult.Finished:
					case UnityEngine.Advertisements.ShowResult.Skipped:
						SfxAudio.I.Play(6);

						for(int j=0; j<UserInfo.I._heroList.Count; j++)
						{
							HeroInfo mHeroInfo =  UserInfo.I._heroList[j];
							
							if(!string.IsNullOrEmpty(mHeroInfo.injuryTime))
							{
								mHeroInfo.injuryTime = string.Empty;
								
								_deck.ViewRecoveryEffect(mHeroInfo.index.Get());
								_collection.ViewRecoveryEffect(mHeroInfo.index.Get());
							}
						}

						_recoveryPopup.ClosePopup();
						UserInfo.Save();
						
						_collection.ViewRecoveryEffect(heroIndex);
						_infoPopup.ClosePopup();
						OnRefresh();
						
						OnCancel();
						
						_homeDelegate.ScrollEnable();

						NAnalyticsManager.Instance.Event("Advertisement", "Recovery");
						break;
					}
				}
			);
		}
		else
		{
			ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0f, 0f, -60f), 1f);
		}
	}

	private void OnRecoveryGold(int heroIndex)
	{
		SfxAudio.I.Play(0);

		HeroInfo heroInfo =  UserInfo.I.GetHeroInfo(heroIndex);
		TimePriceInfo timePriceInfo = GameInfo.I._recoveryInfo[heroInfo.level.Get()];
		
		float injuryTime = timePriceInfo.time.Get() - UserInfo.I.GetDateSecond(heroInfo.injuryTime);
		// Cost is charged per started step: the recovery time is split into refreshCount steps.
		// Example: time 600, refreshCount 6 and 250 elapsed leave 350; 350 / 100 + 1 = 4.5
		// truncates to 4, so the cost is 4 × price.
		int needMoney = (int)(1f + injuryTime / (timePriceInfo.time.Get() / timePriceInfo.refreshCount.Get())) * (int)timePriceInfo.price.Get();
		
		if(!UserInfo.I.CheckMoney(needMoney, timePriceInfo.moneyType))
		{
			GameObject popupObj = PopupManager.I.LoadPopup();
			string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(TEXT.GOLD));
			string content = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(TEXT.GOLD));
			popupObj.GetComponent<Popup>().Init(title, content, TEXT.CANCEL, 326, OnShop, null, 60f);
			return;
		}
		
		SfxAudio.I.Play(6);
		
		_infoPopup.ClosePopup();
		_recoveryPopup.ClosePopup();
		
		// Money is deducted before the injury is cleared and saved.
		UserInfo.I.SetMoney(-needMoney, timePriceInfo.moneyType, false);
		
		HeroInfo info = UserInfo.I.GetHeroInfo(heroIndex);
		info.injuryTime = string.Empty;
		UserInfo.Save();
		
		_deck.ViewRecoveryEffect(heroIndex);
		_collection.ViewRecoveryEffect(heroIndex);
		OnRefresh();
		
		_homeDelegate.OnChangeTop();
		_homeDelegate.ScrollEnable();

		NAnalyticsManager.Instance.Event("Gold", "Recovery");
	}

	/// <summary>
	/// Closes whichever of the info, skill-upgrade and recovery popups is active before switching
	/// to the shop scene.
	/// </summary>
	private void OnShop()
	{
		_homeDelegate.ScrollEnable();

		if(_infoPopup.gameObject.activeInHierarchy)
		{
			_infoPopup.ClosePopup();
		}
		if(_skillUpgradePopup.gameObject.activeInHierarchy)
		{
			_skillUpgradePopup.ClosePopup();
		}
		if(_recoveryPopup.gameObject.activeInHierarchy)
		{
			_recoveryPopup.ClosePopup();
		}

		_homeDelegate.OnViewScene(SCENE_TYPE.SHOP, 2);
	}

	public override void OnRelease()
	{
		_collection.Release();
	}
}
