/*
 * Controls the three battle heroes and their icons. Init builds each hero from equipped or
 * tutorial hero data and binds an icon to it. It then chains the background and icon animations
 * before telling the delegate the icons are in place; Update does nothing until Init has finished.
 * Each frame, mouse press, drag and release become selecting an icon, previewing a line and
 * placing the hero on it. The skill buttons refresh whenever the integer mana from ManaManager
 * changes, and hero deaths, hidden lines and skill use are reported through the HeroMgrDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroManager : MonoBehaviour
{
    public Animation	_bgAnimation;
    public Animation	_iconAnimation;
    public HeroIcon[]	_heroIcons;
    public Hero[]		_hero;
    public TouchLayer	_touchLayer;
    public ManaManager  _manaManager;
	
	/// <summary>
	/// Supplied by Init; used for line and skill checks and to report icon, death and standby
	/// events.
	/// </summary>
	private HeroMgrDelegate _heroMgrDelegate;

    private HeroIcon _selectedHeroIcon = null;
    private RaycastHit _hit;
	private int _dieCount = 0;
    /// <summary>
    /// Starts at -1 so the first Update after Init always refreshes the skill buttons.
    /// </summary>
    private int _curMana = -1;
    private bool _isInitialize = false;



    public void Init(HeroMgrDelegate heroMgrDelegate)
    {
        _manaManager.Init();
		_dieCount = 0;
        _heroMgrDelegate = heroMgrDelegate;

        // Exactly three heroes are set up: in a re-tutorial the first three entries of the hero
        // table at level 0, otherwise the equipped heroes at their saved level.
        for ( int i=0; i<3; ++i)
        {
            if(GameSetting.I.isReTutorial)
            {
                _hero[i].SetInfo(new UnitValue(GameInfo.I._heroInfo[i], OBJECT_TYPE.HERO, 0, i , -1));
            }
            else
            {
                _hero[i].SetInfo(new UnitValue(GameInfo.I._heroInfo[UserInfo.I._equipedHero[i].Get()], OBJECT_TYPE.HERO, GetHeroLevel(i), i, -1));    
            }

            _hero[i].SetDestroyDelegate(OnHeroDestroy);
            _heroIcons[i].SetInfo(_hero[i]);

            // A hero that starts with zero health is shown as dead at once.
            if( _hero[i].GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
                _heroIcons[i].SetDie();
        }
        
        _bgAnimation.Play();
		// The icon animation starts only after the background clip's length has passed in game
		// time, and the end of its own clip is forwarded to the delegate.
		AniManager.I.AddCallback(_bgAnimation.clip.length, BgMoveEnd, TIME_TYPE.GAME);

        _isInitialize = true;
    }

	private void BgMoveEnd()
	{
        _iconAnimation.Play();
		AniManager.I.AddCallback(_iconAnimation.clip.length, _heroMgrDelegate.IconMoveEnd, TIME_TYPE.GAME);
	}
    

    int GetHeroLevel(int index)
    {
        return UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[index].Get()).level.Get();
    }

	private void OnHeroDestroy(GameObject obj)
	{
		_dieCount ++ ;
        Hero hero = obj.GetComponent<Hero>();
        int listIndex = hero.GetValue(BASE_VALUE_TYPE.LIST_INDEX);
        _heroIcons[listIndex].SetDie();				
		// The delegate receives the running death count, not just the single death.
		_heroMgrDelegate.OnHeroDie(_dieCount);

        // Outside the RECOVERY tutorial state, the dead hero's injury time is stamped with the
        // current date string and saved at once.
        if (UserInfo.I._tutorialState != TUTORIAL_STATE.RECOVERY)
        {
            int heroIndex = _hero[listIndex].GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
            HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);
            heroInfo.injuryTime = UserInfo.I.GetDateString();
            UserInfo.Save();
        }
	}

    void Update()
    {
        if (_isInitialize == false)
            return;
        CheckTouch();
        CheckSkillButton();
    }

    void CheckSkillButton()
    {
        // Comparing with the last value skips the icon loop on frames where the integer mana has
        // not changed.
        if (_manaManager.GetMana() == _curMana)
            return;

        SetSkillButton();
    }

    void SetSkillButton()
    {
        int nowMana = _manaManager.GetMana();

        for (int i = 0; i < _heroIcons.Length; ++i)
        {
            if (nowMana >= _heroIcons[i].GetNeedMana())
                _heroIcons[i].SetSkillButton(true);
            else
                _heroIcons[i].SetSkillButton(false);
        }

        _curMana = nowMana;
    }

    void CheckTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if ( GameSetting.I.CheckCollision(ref _hit, "HeroIcon") )
            {
                if( _selectedHeroIcon != null)
                    _selectedHeroIcon.SetIconAlpha(1.0f);

                _touchLayer.View();

                // The icon index is the second '_'-separated part of the collider name, so a name
                // like Icon_2 selects _heroIcons[2].
                int index = int.Parse(_hit.collider.name.Split('_')[1]);
                _selectedHeroIcon = _heroIcons[index];
                _selectedHeroIcon.SetIconAlpha(0.5f);
                _hero[_selectedHeroIcon.GetIndex()].SetSelect();
            }
            else if(_selectedHeroIcon != null)
            {
                // Pressing elsewhere while an icon is still selected shows the touch layer again
                // for that icon.
                _touchLayer.View();
                _selectedHeroIcon.SetIconAlpha(0.5f);
            }

			return;
        }

        if (Input.GetMouseButton(0))
        {
            if (_selectedHeroIcon != null)
            {
                if ( GameSetting.I.CheckCollision(ref _hit, "Layer") == true )
                {
                    _selectedHeroIcon.SetIconPos(_hit.point);

                    // Only colliders whose names contain Line and neither Top nor Bottom count as
                    // lanes; the third '_'-separated part is the line index, so X_Line_1 gives 1.
                    if ( _hit.collider.name.Contains("Top") == false &&
                            _hit.collider.name.Contains("Bottom") == false &&
                            _hit.collider.name.Contains("Line") == true )
                    {
                        int lineIndex = int.Parse(_hit.collider.name.Split('_')[2]);

                        if (_heroMgrDelegate.CheckLine(lineIndex))
                        {
                            _touchLayer.ViewTarget(lineIndex);
                            return;
                        }
                       
                    }

                    // Reached on any layer hit that is not an allowed line, so the target preview
                    // is cleared.
                    _touchLayer.HideTarget();
                }
            }

			return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (_selectedHeroIcon == null)
                return;

            // The icon returns and the hero's selection is cancelled before the drop is checked,
            // so a drop outside a valid line leaves the hero unplaced.
            _selectedHeroIcon.SetIconPosReset();
			_hero[_selectedHeroIcon.GetIndex()].CancelSelect();
            
            if (GameSetting.I.CheckCollision(ref _hit, "Layer"))
            {
                if ( _hit.collider.name.Contains("Top") == false &&
                _hit.collider.name.Contains("Bottom") == false &&
                _hit.collider.name.Contains("Line") == true )
                {
                    int heroIndex = _selectedHeroIcon.GetIndex();
                    int lineIndex = int.Parse(_hit.collider.name.Split('_')[2]);


                    if( _heroMgrDelegate.CheckLine(lineIndex) == true)
                    {
                        _heroIcons[heroIndex].SetSelect();
                        // Placing the hero starts it on the chosen line and advances the tutorial
                        // by one action.
                        _hero[heroIndex].Init(lineIndex);
                        SfxAudio.I.Play(SFX_TYPE.BATTLE_BATTLE_SELECT_CHIZI);
                        GameTutorial.I.Action();
                    }
                }
            }

            _selectedHeroIcon.SetIconAlpha(1.0f);
            _selectedHeroIcon = null;

            _touchLayer.Hide();
        }

		return;
    }


	public void SelectCancel()
	{
		if (_selectedHeroIcon == null)
			return;

		_selectedHeroIcon.SetIconPosReset();

		int index = _selectedHeroIcon.GetIndex();
		// Unlike a release, a cancel also puts the icon into its back state.
		_heroIcons[index].SetBack();
		
		_selectedHeroIcon.SetIconAlpha(1.0f);
		_selectedHeroIcon = null;

		_touchLayer.Hide();
	}

	
	public void SetHideLayer(int index)
	{
		_touchLayer.SetHideLayer(index);

		// The touch layer is updated even before Init, but heroes are only sent back after it.
		if (_isInitialize == false)
			return;

        for (int i = 0; i < _hero.Length; ++i)
		{
            // Every hero standing on the hidden line is sent back, together with its icon.
            if (index == _hero[i].GetValue(BASE_VALUE_TYPE.LINE))
			{
				_hero[i].Back();
			    _heroIcons[i].SetBack();
			}
        }
	}

	private void OnSkill(int index)
	{
		if (GameSetting.I.isGameOver == true)
			return;

        // A hero that is not placed, or whose line the delegate rejects, triggers the standby
        // event instead of a skill.
        if (_hero[index].CheckInit() == false || _heroMgrDelegate.CheckSkill(_hero[index].GetValue(BASE_VALUE_TYPE.LINE)) == false)
        {
            _heroMgrDelegate.OnHeroStandBy();
            return;
        }

        // Mana is spent only if the skill actually fires, and the buttons refresh at once so
        // _curMana matches the new value.
        if ( _hero[index].PerformSkill())
        {
            _manaManager.UseMana(_heroIcons[index].GetNeedMana());
            SetSkillButton();
            _heroIcons[index].InvokeSkill();
        }
	}

    public void SaveInfiniteInfo()
    {
        // A new list is built on each call, holding health in _hero order; ManaManager.Init reads
        // the stored mana back whenever infiniteInfo is set.
        GameSetting.I.infiniteInfo.heroHealth = new List<int>();
        for(int i=0; i<_hero.Length; i++)
        {
            GameSetting.I.infiniteInfo.heroHealth.Add(_hero[i].GetValue(BASE_VALUE_TYPE.HEALTH));
        }

        GameSetting.I.infiniteInfo.mana = _manaManager.GetMana();
    }
}
