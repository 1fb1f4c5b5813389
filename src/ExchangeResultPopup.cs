/*
 * Converts the player's team points into chips and gold, halves the stage, saves, and then plays a
 * chained result animation. The chain is PlayAnimation, then Update draining the gauge once
 * _startTime is set, then a chip count-up that calls OnChipEnd. OnChipEnd starts ViewGold, whose
 * count-up calls OnGoldEnd and then ViewStage, which finally shows the message and OK button.
 * ClosePopup does nothing until that button is visible, so the sequence cannot be dismissed
 * part-way.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-08-26
/// @brief 치즈 교환 결과 팝업
/// </summary>
public class ExchangeResultPopup : BasePopup
{
    /// <summary>
    /// Seconds the gauge takes to drain from its starting fill to empty in GageReduce.
    /// </summary>
    private const float _delayTime = 1f;

    public UnityEngine.UI.Text _titleText;
    public Animation _titleAnimation;
    public Animation _chipAnimation;
    public UnityEngine.UI.Text _chipNumText;
    public Animation _lightAnimation;
    public Animation _gageAnimation;
    public tk2dClippedSprite _gageSprite;
    public UnityEngine.UI.Text _gageText;
    public Animation _boxAnimation;
    public UnityEngine.UI.Text _goldText;
    public UnityEngine.UI.Text _goldNumText;
    public Animation _prevStageAnimation;
    public UnityEngine.UI.Text _prevStageText;
    public Animation _stageAnimation;
    public UnityEngine.UI.Text _stageText;
    public Animation _arrowAnimation;
    public UnityEngine.UI.Text _msgText;
    public UnityEngine.UI.Text _buttonText;
    public GameObject _buttonObj;

    /// <summary>
    /// 숫자 텍스트가 애니메이션을 멈추고 시작하는 시간
    /// </summary>
    private float _startTime;
    private int _chip;
    private int _gold;
    /// <summary>
    /// Team points held before the exchange, captured before they are subtracted so the gauge can
    /// animate down from the old value.
    /// </summary>
    private int _teamPoint;
    private int _maxTeamPoint;
    /// <summary>
    /// Starting gauge fill as a fraction of the max, e.g. 300 of 1200 points gives 0.25.
    /// </summary>
    private float _percent;

    /// <summary>
    /// 정보 셋팅
    /// </summary>
    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);

        // Everything revealed by the animation chain starts hidden.
        _chipAnimation.gameObject.SetActive(false);
        _titleAnimation.gameObject.SetActive(false);
        _gageAnimation.gameObject.SetActive(false);
        _chipNumText.gameObject.SetActive(false);
        _lightAnimation.gameObject.SetActive(false);
        _boxAnimation.gameObject.SetActive(false);
        _arrowAnimation.gameObject.SetActive(false);
        _prevStageAnimation.gameObject.SetActive(false);
        _stageAnimation.gameObject.SetActive(false);
        _msgText.gameObject.SetActive(false);
        _buttonObj.SetActive(false);

        NAnalyticsManager.Instance.Event("Exchange", "Stage" + (UserInfo.I._stage.Get() + 1));

        TextManager.I.SetText(_titleText, 231);
        TextManager.I.SetText(_goldText, 246);
        TextManager.I.SetText(_prevStageText, string.Format(TextInfo.I.GetText(205), UserInfo.I._stage.Get() + 1));
        // The new stage is the old one halved by integer division, e.g. stored stage 9 becomes 4
        // and is shown as "5", while the previous stage shows as "10".
        int stage = UserInfo.I._stage.Get() / 2;
        TextManager.I.SetText(_stageText, string.Format(TextInfo.I.GetText(205), stage + 1));

        //교환한 현재 치즈
        TextManager.I.SetText(_msgText, 256);
        TextManager.I.SetText(_buttonText, TEXT.OK);

        TextManager.I.SetText(_chipNumText, string.Format(TextInfo.I.GetText(906), 0));
        TextManager.I.SetText(_goldNumText, string.Format(TextInfo.I.GetText(906), 0));

        _teamPoint = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get();
        _maxTeamPoint = GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get());
        _percent = _teamPoint / (float)_maxTeamPoint;
        _gageSprite.ClipRect = new Rect(0f, 0f, _percent, 1f);
        TextManager.I.SetText(_gageText, _teamPoint + "/" + _maxTeamPoint);

        //치즈 = 젤리당 치즈 * 젤리 * (도시증가치)
        int bossCity = (int)GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
        // Chips are team points × 0.001 × stage × (city type + 1), raised by the weapon's percent
        // bonus. For example, 5000 points at stage 10 in city type 2 give 150, and a bonus of 20
        // makes 180. Stage and team points are read here, before SetStage and the deduction below
        // change them.
        float baseChip = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get() * 0.001f * UserInfo.I._stage.Get() * (bossCity + 1);
        float bonus = GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.CHIP_EXCHANGE);
        _chip = (int)(baseChip + baseChip * bonus / 100);
        //골드
        _gold = GameInfo.I.GetStageTotalGold(stage);

        // Commits the exchange: moves to the halved stage, grants chips and gold, records both
        // gains, and passes the negated current team-point balance so the points are spent.
        UserInfo.I.SetStage(stage);
        UserInfo.I.SetMoney(_chip, MONEY_TYPE.CHIP, false);
        UserInfo.I.SetMoney(_gold, MONEY_TYPE.GOLD, false);
        UserInfo.I.SetRecord(_gold, RECORD_TYPE.GOLD_GAIN);
        UserInfo.I.SetRecord(_chip, RECORD_TYPE.CHIP_GAIN);
        UserInfo.I.SetMoney(-UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get(), MONEY_TYPE.TEAM_POINT, false);

        //튜토리얼중이면 다음 배열로
        if(UserInfo.I._tutorialState == TUTORIAL_STATE.EXCHANGE)
            UserInfo.I._tutorialState = TUTORIAL_STATE.LANDMARK;

        UserInfo.Save();

        StartCoroutine(PlayAnimation());
    }

    private IEnumerator PlayAnimation()
    {
        _chipAnimation.gameObject.SetActive(true);
        _chipAnimation.Play();
        // Waits 80% of the chip clip so the light starts while the chip animation is still
        // finishing.
        yield return new WaitForSeconds(_chipAnimation.clip.length * 0.8f);

        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play("Light");

        SfxAudio.I.Play(35);
        yield return new WaitForSeconds(_lightAnimation.clip.length * 0.1f);

        _lightAnimation.Play("LightRotation");

        _gageAnimation.gameObject.SetActive(true);
        _gageAnimation.Play();
        _chipNumText.gameObject.SetActive(true);
        yield return new WaitForSeconds(_gageAnimation.clip.length);

        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();
        SfxAudio.I.Play(37);
        TextManager.I.SetText(_chipNumText, string.Format(TextInfo.I.GetText(906), 0));
        // A nonzero _startTime is what lets GageReduce begin draining the gauge on the following
        // frames.
        _startTime = Time.time;
    }


    void Update()
    {
        GageReduce();
    }


    /// <summary>
    /// 게이지, 치즈, 과금치즈 감소 및 치즈,과금치즈 추가
    /// </summary>
    private void GageReduce()
    {
        // Zero means no drain is running, either before the animation reaches that point or after
        // it has finished.
        if(_startTime == 0f)
            return;

        float diffTime = (Time.time - _startTime) / _delayTime;

        // Once a full _delayTime has passed, progress clamps to 1 and the timer returns to its
        // idle value so this block runs only once. The chip count-up from 0 then starts, with
        // OnChipEnd as its callback.
        if(diffTime >= 1f)
        {
            //시간이 넘었을 경우
            diffTime = 1f;
            _startTime = 0;

            TextManager.I.AddTextCallback(_chipNumText, 0, _chip, 0.5f, this.OnChipEnd, TextInfo.I.GetText(906));
        }

        // The shown points and the clip width both fall linearly; halfway through, 5000 points
        // show as 2500 and a 0.25 fill becomes 0.125.
        int teamPoint = (int)((1f - diffTime) * _teamPoint);
        _gageSprite.ClipRect = new Rect(0f, 0f, _percent - (_percent * diffTime), 1f);
        TextManager.I.SetText(_gageText, teamPoint + "/" + _maxTeamPoint);
    }


    private void OnChipEnd()
    {
        SfxAudio.I.Play(34);
        StartCoroutine(ViewGold());
    }


    IEnumerator ViewGold()
    {
        _boxAnimation.gameObject.SetActive(true);
        _boxAnimation.Play();
        yield return new WaitForSeconds(_boxAnimation.clip.length);

        SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
        TextManager.I.AddTextCallback(_goldNumText, 0, _gold, 0.5f, this.OnGoldEnd, TextInfo.I.GetText(906));
    }


    private void OnGoldEnd()
    {
        StartCoroutine(ViewStage());
    }


    IEnumerator ViewStage()
    {
        _prevStageAnimation.gameObject.SetActive(true);
        _prevStageAnimation.Play();
        yield return new WaitForSeconds(_prevStageAnimation.clip.length);

        _arrowAnimation.gameObject.SetActive(true);
        _arrowAnimation.Play();
        yield return new WaitForSeconds(_arrowAnimation.clip.length);

        _stageAnimation.gameObject.SetActive(true);
        _stageAnimation.Play();
        yield return new WaitForSeconds(_stageAnimation.clip.length);

        SfxAudio.I.Play(36);
        _msgText.gameObject.SetActive(true);
        _buttonObj.SetActive(true);
    }


    public override void ClosePopup()
    {
        // Ignored until ViewStage has shown the OK button.
        if(_buttonObj.activeInHierarchy == false)
            return;

        base.ClosePopup();
    }
}
