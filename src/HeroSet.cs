/*
 * Draws one team set row and decides whether its upgrade button is usable. SetInfo places the row
 * by set index, fills its hero boxes and shows either the set level and bonus or a locked label.
 * SetAchievement then lights a goal icon per qualifying hero and enables the button only when
 * every hero qualifies. The remaining methods forward selection, lookup and recovery-effect calls
 * to the HeroBox in a given slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSet : MonoBehaviour {

	public HeroBox[] _heroBox;
    public GameObject _setAbilityObj;
    public Text _setLevelText;
    public Text _setAblityText;
    public Text _setCloseText;
    public Text _achievementText;
    public tk2dSprite[] _achievementSprite;
    public tk2dButton _setButton;
    public Animation[] _setOnAnimation;
    public void SetInfo(int setIndex)
    {
        // These animations stay hidden unless SetAchievement finds the set achievable.
        for (int i = 0; i < _setOnAnimation.Length; i++)
        {
            _setOnAnimation[i].gameObject.SetActive(false);
        }
        // The button carries the set index as its message index.
        _setButton.messageIndex = setIndex;

        TextManager.I.SetText(_achievementText, 105);

        TeamInfo teamInfo = GameInfo.I._teamInfo[setIndex];

        // Rows stack downward 332 units apart from y = 76, so set 2 sits at y = -588.
        transform.localPosition = new Vector3(0, 76 - 332 * setIndex, -1);

        int setLevel = UserInfo.I._setLevel[setIndex].Get();

        for (int i = 0; i < _heroBox.Length; i++)
        {
            // Each box gets setIndex * 3 + i as its first argument; set 1, box 2 gives 5.
            _heroBox[i].SetInfo(setIndex * 3 + i, teamInfo.heroIndex[i].Get());
        }

        // A negative set level means the set is still locked; stored level 0 is displayed as level
        // 1.
        if (setLevel >= 0)
        {
            _setAbilityObj.SetActive(true);
            _setCloseText.gameObject.SetActive(false);
            GetComponent<tk2dSlicedSprite>().SetSprite("hero_list_teamset_on");
            TextManager.I.SetText(_setLevelText, TextInfo.I.GetText(TEXT.LEVEL) + ". " + (setLevel + 1));
            // Bonus is the team value times (setLevel + 1) plus the weapon set ability; value 5 at
            // level 2 with ability 0 shows 15.
            string abilityStr = TextInfo.I.GetText((1401) + setIndex) + " " + string.Format(TextInfo.I.GetText(131), (teamInfo.value.Get() * (1 + setLevel) + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SET_ABILITY)));
            TextManager.I.SetText(_setAblityText, abilityStr);
            _setAblityText.color = Color.white;
        }
        else
        {
            _setAbilityObj.SetActive(false);
            _setCloseText.gameObject.SetActive(true);

            TextManager.I.SetText(_setCloseText, 104);
            _setCloseText.color = Color.white;
            GetComponent<tk2dSlicedSprite>().SetSprite("hero_list_teamset_off");
        }

        SetAchievement(teamInfo, setLevel);
    }

    /// <summary>
    /// A hero's goal icon lights when the hero is owned and its level is above setLevel. The set is
    /// achievable only if every hero qualifies and setLevel is below _cardPriceInfo.Count.
    /// </summary>
    void SetAchievement(TeamInfo teamInfo, int setLevel)
    {
        bool isAchieve = true;

        for (int i = 0; i < teamInfo.heroIndex.Count; i++)
        {
            if (setLevel == GameInfo.I._cardPriceInfo.Count)
            {
                _achievementSprite[i].SetSprite("icon_teamset_goal_on");
                isAchieve = false;
            }

            HeroInfo heroInfo = UserInfo.I.GetHeroInfo(teamInfo.heroIndex[i].Get());
            if (heroInfo != null && heroInfo.level.Get() > setLevel)
            {
                _achievementSprite[i].SetSprite("icon_teamset_goal_on");
            }
            else
            {
                _achievementSprite[i].SetSprite("icon_teamset_goal_off");
                isAchieve = false;
            }
        }

        // When achievable, text 132 in green replaces the locked label or the bonus line, and the
        // set-on animations play.
        if (isAchieve)
        {
            _achievementText.color = new Color(148.0f / 255.0f, 255.0f / 255.0f, 29.0f / 255.0f, 1);
            _setButton.enabled = true;
            if (setLevel < 0)
            {
                TextManager.I.SetText(_setCloseText, 132);
                _setCloseText.color = new Color(148.0f / 255.0f, 255.0f / 255.0f, 29.0f / 255.0f, 1);
            }
            else
            {
                TextManager.I.SetText(_setAblityText, 132);
                _setAblityText.color = new Color(148.0f / 255.0f, 255.0f / 255.0f, 29.0f / 255.0f, 1);

            }
            for (int i = 0; i < _setOnAnimation.Length; i++)
            {
                _setOnAnimation[i].gameObject.SetActive(true);
                _setOnAnimation[i].Play();
            }
        }
        else
        {
            _achievementText.color = Color.white;
            _setButton.enabled = false;
        }
    }

    public void SetSelect(int index)
    {
        _heroBox[index].SetSelect();
    }

    public void SetCancel(int index)
    {
        _heroBox[index].SetCancel();
    }

    public int GetHeroIndex(int index)
    {
        return _heroBox[index].GetHeroIndex();
    }

    public void ViewRecoveryEffect(int index)
    {
        _heroBox[index].ViewRecoveryEffect();
    }
}
