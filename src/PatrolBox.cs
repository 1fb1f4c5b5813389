/*
 * Represents one hero's slot in the patrol list, with its state derived from the hero's saved
 * patrolCity and patrolTime: no city is STANDBY, a city with patrolTime zero is COMPLETE, and
 * anything else is PATROL. Patrol and Return change that data. SetPatrolTime updates the countdown
 * and gauge and completes the patrol once time runs out. Each change calls Refresh to redraw and
 * UserInfo.Save to persist.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatrolBox : MonoBehaviour
{
	public HeroRostrum	 _heroRostrum;
	public Text			_heroNameText;
	public GameObject 	_gageObj;
	public tk2dClippedSprite	_gageSprite;
	public Text			_gageText;
	public GameObject	_selectObj;
	public tk2dSlicedSprite _buttonSprite;
	public Text			_buttonText;

	HeroInfo			_heroInfo;
	bool				_isSelect;

	public void SetInfo(int index, int heroIndex)
	{
		// Lays boxes out three per row, 212 apart horizontally and 284 apart vertically; index 4
		// is column 1, row 1, at (0, -249).
		transform.localPosition = new Vector3(-212 + (212 * (index % 3)), 35 - (284 * (index / 3)), -1.0f);
		GetComponent<tk2dButton>().messageIndex = index;
		_heroInfo = UserInfo.I.GetHeroInfo(heroIndex);
		// The box and its button report the same index, so a click on either identifies this slot.
		_buttonSprite.GetComponent<tk2dButton>().messageIndex = index;

		TextManager.I.SetText(_heroNameText, TEXT.HERO_NAME_1001 + heroIndex);
		_heroNameText.gameObject.SetActive(false);

		Refresh();
	}

	void Refresh()
	{
		PATROL_STATE state = GetState();

		_heroRostrum.SetInfo(_heroInfo.index.Get());

		switch(state)
		{
			case PATROL_STATE.STANDBY:
				_gageObj.SetActive(false);

				_buttonSprite.gameObject.SetActive(true);
				_buttonSprite.SetSprite("btn_2_yellow");
				_buttonSprite.GetComponent<tk2dButton>().messageName = "OnPatrolPopup";
				TextManager.I.SetText(_buttonText, TEXT.PATROL_MOVE);
				break;

			case PATROL_STATE.PATROL:
				_gageObj.SetActive(true);
				_gageSprite.SetSprite("gage_lv");
				_heroRostrum.SetLevelText(TextInfo.I.GetText(318), Color.white);
				_buttonSprite.gameObject.SetActive(false);
				break;

			case PATROL_STATE.COMPLETE:
				_gageObj.SetActive(true);
				_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.COMPLETE), new Color(0.5803f, 1.0f, 0.1137f, 1.0f));

				_gageSprite.SetSprite("gage_lv_up");
				_gageSprite.ClipRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

				TextManager.I.SetText(_gageText, GameSetting.I.GetTimeText(0, true));
				_buttonSprite.gameObject.SetActive(true);
				_buttonSprite.SetSprite("btn_2_green");
				_buttonSprite.GetComponent<tk2dButton>().messageName = "OnReturn";
				TextManager.I.SetText(_buttonText, TEXT.PATROL_COMPLETE);
				break;
		}
	}

	public void Patrol(PATROL_TYPE type)
	{
		_gageSprite.SetSprite("gage_lv");
		// The destination is the current stage's city.
		_heroInfo.patrolCity = GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
		_heroInfo.patrolType = type;

		if(type == PATROL_TYPE.NORMAL)
		{
			_heroInfo.patrolTime.Set(TimeInfo.I._playTime);
		}
		else
		{
			PatrolComplete();
		}

		Refresh();
		SetSelect(false);

		UserInfo.Save();
	}

	public void Return()
	{
		_heroInfo.patrolCity = CITY_TYPE.NONE;
		Refresh();

		// Refresh in STANDBY leaves the rostrum's level text as the patrol states set it, so it is
		// rewritten here, showing the stored level plus one.
		_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.LEVEL) 
		                                    + "." + (_heroInfo.level.Get() + 1), Color.white);

		SetSelect(false);

		UserInfo.Save();
	}

	public int GetHeroIndex()
	{
		return _heroInfo.index.Get();
	}

	public PATROL_STATE GetState()
	{
		if(_heroInfo.patrolCity == CITY_TYPE.NONE)
		{
			return PATROL_STATE.STANDBY;
		}
		else if(_heroInfo.patrolTime.Get() == 0.0f)
		{
			return PATROL_STATE.COMPLETE;
		}

		return PATROL_STATE.PATROL;
	}

	public void SetSelect(bool isSelect)
	{
		_isSelect = isSelect;
		_selectObj.gameObject.SetActive(_isSelect);

		// Selection changes the box's z from -1 to -4. It also reveals the name for an idle hero,
		// or the gauge for a patrolling one.
		if(_isSelect == true)
		{
			Vector3 pos = transform.localPosition;
			pos.z = -4.0f;
			transform.localPosition = pos;

			if(GetState() == PATROL_STATE.STANDBY)
			{
				_heroNameText.gameObject.SetActive(true);
				_gageObj.SetActive(false);
			}
			else
			{
				_heroNameText.gameObject.SetActive(false);
				_gageObj.SetActive(true);
			}
		}
		else
		{
			Vector3 pos = transform.localPosition;
			pos.z = -1.0f;
			transform.localPosition = pos;

			_heroNameText.gameObject.SetActive(false);
		}
	}

	public bool IsSelect()
	{
		return _isSelect;
	}

	/// <summary>
	/// Returns true only on the call where the countdown reaches zero; finished or idle heroes
	/// return false at once.
	/// </summary>
	public bool SetPatrolTime()
	{
		if(_heroInfo.patrolTime.Get() == 0.0f)
			return false;

		if(_heroInfo.patrolCity == CITY_TYPE.NONE)
			return false;

		float oriTime = GameInfo.I._patrolInfo[(int)_heroInfo.patrolCity].time.Get();
		float time = oriTime + (oriTime * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PATROL_TIME) / 100.0f);

		float curTime = time - (TimeInfo.I._playTime - _heroInfo.patrolTime.Get());
		// The gauge fills as time passes: with a scaled total of 600 and 150 seconds elapsed, 450
		// seconds remain and the clip width is 0.25.
		float gage = 1.0f - (curTime / time);

		TextManager.I.SetText(_gageText, GameSetting.I.GetTimeText(curTime, true));
		_gageSprite.ClipRect = new Rect(0, 0, gage, 1);

		if(curTime <= 0.0f)
		{
			PatrolComplete();
			return true;
		}

		return false;
	}

	public void PatrolComplete()
	{
		_heroInfo.patrolTime.Set(0.0f);
		UserInfo.Save();
		Refresh();
	}
}
