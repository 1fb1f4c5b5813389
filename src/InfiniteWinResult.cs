/*
 * Fills the popup shown after an infinite-mode win. SetInfo sets the texts from the text table and
 * works out ruby rewards for the previous, current and next levels. It also computes a gold
 * recovery cost, colours the price by whether the user can pay it and saves a new best infinite
 * stage when one is reached. Finally it starts PlayAnimation, which reveals the title, the two
 * ruby numbers, the arrow and the three buttons in turn. ClosePopup is overridden with an empty
 * body.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InfiniteWinResult : BasePopup
{
    public Text _titleText;
    public Animation _titleAnimation;
    public GameObject _rubyBox;
    public Text[] _rubyText;
    public Text[] _rubyNumText;
    public Animation _arrowAnimation;
    public Animation[] _buttonAnimation;
    public Text[] _explainText;
    public Text[] _buttonText;
    public Text _priceText;
    public GameObject _moneyObj;
    public Text _goldText;
    public Text _goldNumText;
    private int prevRuby;
    private int curRuby;
    private int nextRuby;

    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);

        // The title shows the stored level plus one.
        TextManager.I.SetText(_titleText, string.Format(TextInfo.I.GetText(64), GameSetting.I.infiniteLevel.Get() + 1));
        TextManager.I.SetText(_rubyText[0], 65);
        TextManager.I.SetText(_rubyText[1], 66);
        TextManager.I.SetText(_explainText[0], 67);
        TextManager.I.SetText(_explainText[1], 68);
        TextManager.I.SetText(_explainText[2], 84);
        TextManager.I.SetText(_buttonText[0], 70);
        TextManager.I.SetText(_buttonText[1], 71);
        TextManager.I.SetText(_buttonText[2], 72);
        TextManager.I.SetText(_goldText, 83);
        TextManager.I.SetText(_goldNumText, GameSetting.I.GetCommaNum(UserInfo.I._money[(int)MONEY_TYPE.GOLD].Get()));

        // The city of the user's best stage picks both the ruby rate and the recovery rate.
        var cityType = GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
        int rubyRate = GameInfo.I.GetInfiniteRubyRate(cityType);
        int level = GameSetting.I.infiniteLevel.Get();
        // For example, a rate of 10 at level 4 gives 40, 50 and 60.
        prevRuby = level * rubyRate;
        curRuby = (level + 1) * rubyRate;
        nextRuby = (level + 2) * rubyRate;

        // For example, level 4 with a recovery rate of 100 costs 500 gold.
        int cost = (level + 1) * GameInfo.I.GetInfiniteRecoveryRate(cityType);
        TextManager.I.SetText(_priceText, cost.ToString());
        if (UserInfo.I.CheckMoney(cost, MONEY_TYPE.GOLD))
        {
            _priceText.color = Color.white;
        }
        else
        {
            _priceText.color = Color.red;
        }
        // The money icon is placed half the price text's preferred width plus 5 to the right, so
        // it follows the text's length.
        _moneyObj.transform.localPosition = new Vector3(_priceText.preferredWidth / 2f + 5f, -10f, -1f);

        // The record is written and saved only when this level beats the stored best.
        if (GameSetting.I.infiniteLevel.Get() > UserInfo.I._bestInfiniteStage.Get())
        {
            UserInfo.I._bestInfiniteStage.Set(GameSetting.I.infiniteLevel.Get());
            UserInfo.I.SetRecord(GameSetting.I.infiniteLevel.Get(), RECORD_TYPE.INFINITE_STAGE);
            UserInfo.Save();
        }

        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();
        // Waiting for the clip's length makes the ruby box appear only after the title animation
        // ends.
        yield return new WaitForSeconds(_titleAnimation.clip.length);

        _rubyBox.SetActive(true);
        // The first ruby number is given the range prevRuby to curRuby.
        TextManager.I.AddTextCallback(_rubyNumText[0], prevRuby, curRuby, 0.1f, null);
        SfxAudio.I.Play(25);
        yield return new WaitForSeconds(0.1f);

        _arrowAnimation.gameObject.SetActive(true);
        _arrowAnimation.Play();
        yield return new WaitForSeconds(_arrowAnimation.clip.length);
        // The second number, curRuby to nextRuby, starts only after the arrow animation has run.
        TextManager.I.AddTextCallback(_rubyNumText[1], curRuby, nextRuby, 0.1f, null);
        SfxAudio.I.Play(25);

        // The three buttons appear 0.1 seconds apart.
        _buttonAnimation[0].gameObject.SetActive(true);
        _buttonAnimation[0].Play();
        yield return new WaitForSeconds(0.1f);
        _buttonAnimation[1].gameObject.SetActive(true);
        _buttonAnimation[1].Play();
        yield return new WaitForSeconds(0.1f);
        _buttonAnimation[2].gameObject.SetActive(true);
        _buttonAnimation[2].Play();
    }

    public override void ClosePopup()
    {
    }
}
