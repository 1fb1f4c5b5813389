/*
 * Fills the pause popup's title, labels and buttons, and shows three ruby amounts computed from
 * the current level and the ruby rate of the city at the player's best stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfinitePausePopup : BasePopup
{
    public Text _titleText;
    public Text[] _rubyText;
    public Text[] _rubyNumText;
    public TextMesh[] _msgText;

    public Text[] _buttonText;

    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);

        TextManager.I.SetText(_titleText, TEXT.SUREN);
        
        TextManager.I.SetText(_rubyText[0], TEXT.ALLGET_RUBY);
        TextManager.I.SetText(_rubyText[1], TEXT.NEXTGET_RUBY);

        int ruby = GameInfo.I.GetInfiniteRubyRate(GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType);

        // With level 3 and rate 10 the three amounts are 30 (all), 40 (next level) and 6 (20% on
        // giving up, truncated).
        int awardRuby1 = GameSetting.I.infiniteLevel.Get() * ruby;
        int awardRuby2 = (GameSetting.I.infiniteLevel.Get() + 1) * ruby;
        int awardRuby3 = (int)(GameSetting.I.infiniteLevel.Get() * ruby * 0.2f);

        TextManager.I.SetText(_rubyNumText[0], awardRuby1.ToString());
        TextManager.I.SetText(_rubyNumText[1], awardRuby2.ToString());
        TextManager.I.SetText(_rubyNumText[2], awardRuby3.ToString());

        TextManager.I.SetText(_msgText[0], TEXT.GIVEUP_MSG);
        TextManager.I.SetText(_msgText[1], TEXT.NEXT_MSG);

        TextManager.I.SetText(_buttonText[0], TEXT.GIVE_UP);
        TextManager.I.SetText(_buttonText[1], TEXT.NEXT);
    }
}
