/*
 * Draws one hero on a platform: its sprite, attribute icon and level text, plus optional parts
 * switched on by the _is...View flags. SetInfo is the entry point. It saves the sprite's first
 * position and scale, looks up UnitInfo and the player's HeroInfo, then branches on ownership:
 * owned heroes go through SetGauge, CheckMedal and CheckPatrol, unowned ones through GageHide.
 * Update refreshes the injury countdown each frame while a ghost view shows an injured hero.
 * PlayAnimation uses AniManager to return non-looping clips to idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroRostrum : MonoBehaviour
{
	public tk2dSprite _heroSprite;
	public tk2dSprite _attributeSprite;
	public tk2dSprite _rostrumSprite;

	/// <summary>
	/// These inspector flags pick which optional children an instance uses. Code behind a false
	/// flag never looks those children up.
	/// </summary>
	public bool _isMedalView = false;
	public bool _isPatrolView = false;
	public bool _isSetRostrum = false;
	public bool _isGageView = false;
	public bool _isGhostView = false;
	public bool _isUngotView = false;
    public bool _isNewView = false;

	private tk2dSpriteAnimator _heroAnimator;
	private int _heroIndex;
	/// <summary>
	/// Holds GetDateSecond of the hero's injury time, and Update only runs while it is positive.
	/// </summary>
	private float _injuryTime;



	private GameObject _gageObj;
	private tk2dClippedSprite _gageSprite;
	private Text _gageText;
	private tk2dSprite _arrowSprite;
	/// <summary>
	/// Records a full card gauge so GageView can restart the arrow animation.
	/// </summary>
	private bool _isGageFull = false;

	/// <summary>
	/// SetInfo clears this at its start, and SetGauge reads it to decide whether to show the gauge
	/// object.
	/// </summary>
	private bool _isGageHide = false;
	private Text _injuryText;

	/// <summary>
	/// A value of zero means not yet saved. SetInfo saves the sprite's first scale and position
	/// once, so later placements start from the layout values.
	/// </summary>
	private float _originScale = 0;
	private float _originHeight = 0;
    private Vector3 _originPos = Vector3.zero;

	public void SetInfo(int heroIndex)
	{
		_isGageHide = false;
        if(_originPos == Vector3.zero)
		{
			_originPos = _heroSprite.transform.localPosition;
		}
		if(_originScale == 0)
        {
            _originScale = _heroSprite.scale.x;
		}
        if(_originHeight == 0) {
            _originHeight = _heroSprite.transform.localPosition.y;
        }

		_heroAnimator = _heroSprite.GetComponent<tk2dSpriteAnimator>();

		FindGauge();

		_heroIndex = heroIndex;
		UnitInfo unitInfo = GameInfo.I._heroInfo[_heroIndex];
        HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);

        // The offset is half the height difference from a size-1 unit. For example, heights 120
        // and 80 give 20, which is then multiplied by the sprite scale.
        float offY = (GameInfo.I.GetSizeHeight(unitInfo.size.Get()) - GameInfo.I.GetSizeHeight(1)) / 2f;

        _heroSprite.transform.localPosition = _originPos + new Vector3(0f, offY * _heroSprite.scale.x, 0f);

		_attributeSprite.SetSprite("attribute_" + ((ATTRIBUTE_TYPE)unitInfo.attribute.Get()).ToString().ToLower());
		_heroSprite.SetSprite(unitInfo.name.Get().ToLower() + "_idle_0");

		if(heroInfo != null)
		{
            if(_isNewView)
            {
                this.transform.FindChild("NewSprite").gameObject.SetActive(heroInfo.newState == NEW_STATE_TYPE.NEW || heroInfo.newState == NEW_STATE_TYPE.VIEW);
            }


			_injuryTime = UserInfo.I.GetDateSecond(heroInfo.injuryTime);
			// The ghost view hides the hero and shows the Injury object while the injury time is
			// positive. It also saves the injury text for Update.
			if(_isGhostView && _injuryTime > 0)
			{
				_heroSprite.gameObject.SetActive(false);
				transform.FindChild("Injury").gameObject.SetActive(true);
				_injuryText = transform.FindChild("Injury/InjuryText").GetComponent<Text>();
				transform.FindChild("Injury/InjuryAnimation").GetComponent<Animation>().Play();
			}
			else
			{
				_heroSprite.gameObject.SetActive(true);
				if(_isGhostView)
				{
					transform.FindChild("Injury").gameObject.SetActive(false);
				}
			}

			// The lit platform needs both an equipped hero and _isSetRostrum.
			if(UserInfo.I.CheckEquip(heroIndex) && _isSetRostrum)
			{
				_rostrumSprite.SetSprite("hero_platform_on");
			}
			else
			{
				_rostrumSprite.SetSprite("hero_platform_off");
			}


			// The level is stored zero-based and displayed plus one.
			SetLevelText(TextInfo.I.GetText(TEXT.LEVEL) + "." + (heroInfo.level.Get() + 1), Color.white);
			SetGauge(heroInfo);

			CheckMedal(heroInfo);
			_heroSprite.color = new Color(1f, 1f, 1f, 1f);
			PlayAnimation(MOTION_TYPE.IDLE);

			// CheckPatrol runs after the idle animation starts, so it can override the scale,
			// position and motion.
			CheckPatrol(heroInfo);
		}
		else
		{
			_heroSprite.gameObject.SetActive(true);
			if(_isNewView)
				transform.FindChild("NewSprite").gameObject.SetActive(false);
			if(_isGhostView)
			{
				transform.FindChild("Injury").gameObject.SetActive(false);
			}
			// For an unowned hero, the saved scale and height are restored with the size offset,
			// and x is fixed at 4.
			_heroSprite.scale = new Vector3(_originScale, _originScale, 1);
            _heroSprite.transform.localPosition = new Vector3(4f, _originHeight + offY * _originScale, -1f);

			if(_isPatrolView)
			{
				transform.FindChild("CitySprite").gameObject.SetActive(false);
			}
			if(_isUngotView)
			{
				if(_heroAnimator != null) {
					_heroAnimator.Stop();
				}
				_heroSprite.SetSprite(unitInfo.name.Get().ToLower() + "_idle_0");
				// The ungot view stops the animation and tints the idle frame dark and partly
				// transparent.
				_heroSprite.color = new Color(0.1764f, 0.1764f, 0.1764f, 0.75f);
			}
			else
			{
				_heroSprite.color = new Color(1f, 1f, 1f, 1f);
				PlayAnimation(MOTION_TYPE.IDLE);
			}
			SetLevelText(TextInfo.I.GetText(150), new Color(0.7568f, 0.8313f, 0.8588f, 1f));
			_rostrumSprite.SetSprite("hero_platform_off");

			GageHide();
		}

	}

	private void CheckPatrol(HeroInfo info)
	{
		if (this._isPatrolView == false) {
			return;
		}

		tk2dSprite citySprite = this.transform.FindChild("CitySprite").GetComponent<tk2dSprite>();
        
        int heroSize = GameInfo.I._heroInfo[this._heroIndex].size.Get();
        float offY = (GameInfo.I.GetSizeHeight(heroSize) - GameInfo.I.GetSizeHeight(1)) / 2f;

        if (info.patrolCity == CITY_TYPE.NONE)
		{

			// At home the hero is drawn at scale 1.5 at y 87, with the offset also scaled. On
			// patrol it is drawn at scale 1 at y 66, beside the city landmark.
			this._heroSprite.scale = new Vector3(1.5f, 1.5f, 1f);
            this._heroSprite.transform.localPosition = new Vector3(4f, 87 + (offY * 1.5f), -1f);
			citySprite.gameObject.SetActive(false);
		} else {

            this._heroSprite.scale = new Vector3(1f, 1f, 1f);
            this._heroSprite.transform.localPosition = new Vector3(4f, 66 + (offY), -1f);
			citySprite.gameObject.SetActive(true);

			CITY_TYPE cityType = info.patrolCity;
			citySprite.SetSprite(cityType.ToString().ToLower() + "_landmark_map");

			// A patrolTime of 0 plays idle, and any other value plays the move clip.
			if(info.patrolTime.Get() == 0) {
				this.PlayAnimation(MOTION_TYPE.IDLE);
			} else {
				this.PlayAnimation(MOTION_TYPE.MOVE);
			}
		}
	}

	private void CheckMedal(HeroInfo info)
	{
		if(_isMedalView == false)
		{
			return;
		}

		// At max skill level the medal hint is hidden.
		if(info.skillLevel.Get() >= GameInfo.I._skillPriceInfo.Count)
		{
			transform.FindChild("MedalSprite").gameObject.SetActive(false);
			return;
		}

		SkillPriceInfo skillPrice = GameInfo.I._skillPriceInfo[info.skillLevel.Get()];
        tk2dSprite medalSprite = transform.FindChild("MedalSprite").GetComponent<tk2dSprite>();

		// The medal icon shows only when the hero holds enough medals for the next skill level.
		if(info.medalNum.Get() >= skillPrice.needMedal.Get())
		{
            medalSprite.gameObject.SetActive(true);
            medalSprite.SetSprite("icon_medal_" + info.index.Get());
		}
		else
		{
            medalSprite.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		// These early exits avoid any lookups when there is no injury or no ghost view.
		if(_injuryTime <= 0)
		{
			return;
		}

		if(_isGhostView == false)
		{
			return;
		}

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);
		if(heroInfo == null)
		{
			return;
		}

		_injuryTime = UserInfo.I.GetDateSecond(heroInfo.injuryTime);
		// The remaining time is the recovery time for the hero's level minus _injuryTime, floored
		// at zero. For example, 600 minus 450 shows 150.
		float time = GameInfo.I._recoveryInfo[heroInfo.level.Get()].time.Get() - _injuryTime;
		if(time < 0)
		{
			time = 0;
		}
		TextManager.I.SetText(_injuryText, GameSetting.I.GetTimeText(time));
	}


	public void SetLevelText(string text, Color color)
	{
		Transform levelTextObj = this.transform.FindChild("LevelText");
		// Rostrums without a LevelText child skip the update without error.
		if(levelTextObj == null)
		{
			return;
		}
		Text levelText = levelTextObj.GetComponent<Text>();
		levelText.color = color;
		levelText.gameObject.SetActive(true);
		TextManager.I.SetText(levelText, text);
	}

	public void PlayLevelAni(DelegateHandler OnEnd)
	{
        Animation levelAnimation = transform.FindChild("LevelText").GetComponent<Animation>();

        levelAnimation.Play();

        // OnEnd is called through AniManager once the clip's length has passed.
        AniManager.I.AddCallback(levelAnimation.clip.length, OnEnd);
	}

	private void SetIdle()
	{
		_heroAnimator.Play(((HERO_TYPE)_heroIndex).ToString().ToLower() + "_idle");
	}

	public void PlayAnimation(MOTION_TYPE type)
	{
		if(_heroAnimator == null)
		{
			return;
		}
		_heroAnimator.Stop();
		// The clip name is the lowercased HERO_TYPE name for the index plus the lowercased motion,
		// such as "_move".
		_heroAnimator.Play(((HERO_TYPE)_heroIndex).ToString().ToLower() + "_" + type.ToString().ToLower());

		if(_heroAnimator.CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			// A non-looping clip returns to idle after frames divided by fps seconds. For example,
			// 12 frames at 24 fps gives 0.5 s.
			AniManager.I.AddCallback(_heroAnimator.CurrentClip.frames.Length / _heroAnimator.CurrentClip.fps, SetIdle);
		}
	}

	public void StopAnimation()
	{
		_heroAnimator.Stop();
	}

	private void FindGauge()
	{
		if(_isGageView == false)
		{
			return;
		}

		// The gauge children are looked up once and then cached.
		if(_gageObj != null)
		{
			return;
		}

		_gageObj = transform.FindChild("GageBack").gameObject;
		_gageSprite = transform.FindChild("GageBack/Gage").GetComponent<tk2dClippedSprite>();
		_gageText = transform.FindChild("GageBack/Gage/GageText").GetComponent<Text>();
		_arrowSprite = transform.FindChild("GageBack/Gage/Arrow").GetComponent<tk2dSprite>();
	}

	private void SetGauge(HeroInfo heroInfo)
	{
		if(_isGageView == false)
		{
			return;
		}

		_isGageFull = false;

        int needCard;
		float clip;

		int heroCard = heroInfo.cardNum.Get();



		// At max level the gauge is full and text 116 replaces the target number.
		if(heroInfo.level.Get() >= GameInfo.I._cardPriceInfo.Count)
		{
			TextManager.I.SetText(_gageText, heroCard + "/" + TextInfo.I.GetText(116));
			clip = 1f;
		}
		else
		{
            CardPriceInfo cardPriceInfo = GameInfo.I._cardPriceInfo[heroInfo.level.Get()];
            needCard = (int)(cardPriceInfo.needCard.Get() + (cardPriceInfo.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST)) / 100f);

			TextManager.I.SetText(_gageText, heroCard + "/" + needCard);
			// The card cost uses the same weapon-adjusted formula as the popup's level-up button.
			// For example, 9 of 18 cards gives 0.5.
			clip = (float)heroCard / needCard;
		}
        clip = (clip > 1f ? 1f : clip);

        _gageSprite.ClipRect = new Rect(0f, 0f, clip, 1f);
        
        // A full gauge switches the gauge and arrow sprites, plays the arrow animation, and sets
        // _isGageFull for GageView.
        if(clip == 1){
            _gageSprite.SetSprite("gage_lv_up");
			_arrowSprite.SetSprite("icon_lv_up");
            _arrowSprite.GetComponent<Animation>().Play();
            _isGageFull = true;	
		}
		else
		{
            _gageSprite.SetSprite("gage_lv");
			_arrowSprite.SetSprite("icon_lv");
			_arrowSprite.GetComponent<Animation>().Stop();
        }


		if(_isGageHide == false)
		{
			_gageObj.SetActive(true);
		}
	}

	public void GageHide()
	{
		if(_isGageView == false)
		{
			return;
		}

		// The hidden state lasts until the next SetInfo clears it.
		_isGageHide = true;
		_gageObj.SetActive(false);
	}

	public void GageView()
	{
		if(_isGageView == false)
		{
			return;
		}

		_isGageHide = false;
		_gageObj.SetActive(true);
		if(_isGageFull)
		{
			_arrowSprite.GetComponent<Animation>().Play();
		}

	}
}
