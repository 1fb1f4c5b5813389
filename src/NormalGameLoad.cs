/*
 * Fills the normal-mode loading panel with a random enemy type from the current stage: its name,
 * an animation, attack range, target kind and explanation. Text IDs derive from the type index:
 * the name is 1701 + index and the explanation is 1801 + index. The two icons are placed after
 * their texts are set, so their x follows the rendered text bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalGameLoad : MonoBehaviour
{
    public Text _titleText;
    public Text _chizNameText;
    public tk2dSpriteAnimator _chizAnimator;
    public TextMesh _rangeText;
    public TextMesh _targetText;
    public GameObject _rangeIconSprite;
    public GameObject _targetIconSprite;

    public TextMesh _explainText;

    public void SetInfo()
    {
        gameObject.SetActive(true);
        TextManager.I.SetText(_titleText, 801);
        ChizStageInfo info = GameInfo.I._chizStageInfo[UserInfo.I._stage.Get()];
        // The integer Random.Range excludes its upper bound, so any entry can be picked; with
        // chizIndex [2,5,7] it is one of those three.
        int index = info.chizIndex[Random.Range(0, info.chizIndex.Count)];
        TextManager.I.SetText(_chizNameText, (1701 + index));
        
        CHIZ_TYPE type = (CHIZ_TYPE)index;
        // MEDICCHIZ shows its idle clip and every other type shows its move clip.
        if(type == CHIZ_TYPE.MEDICCHIZ)
            _chizAnimator.Play(type.ToString().ToLower() + "_idle");
        else
            _chizAnimator.Play(type.ToString().ToLower() + "_move");

        string targetText = null;
        // A damage range of exactly 0 selects text 113, and any other range selects 114.
        string rangeText = (GameInfo.I._chizInfo[index].damageRange.Get() == 0f) ? TextInfo.I.GetText(113) : TextInfo.I.GetText(114);
        TARGET_TYPE targetType = GameInfo.I._chizInfo[index].targetType;
        // For target types other than these three, targetText stays null, and string.Format
        // renders null as empty text.
        if (targetType == TARGET_TYPE.ALL)
            targetText = TextInfo.I.GetText(217) + "+" + TextInfo.I.GetText(402);
        else if (targetType == TARGET_TYPE.BUILDING)
            targetText = TextInfo.I.GetText(217);
        else if (targetType == TARGET_TYPE.NONE)
            targetText = TextInfo.I.GetText(804);
        TextManager.I.SetText(_targetText, string.Format(TextInfo.I.GetText(802), targetText));
        TextManager.I.SetText(_rangeText, string.Format(TextInfo.I.GetText(151), rangeText));

        TextManager.I.SetText(_explainText, 1801 + index);
        // Each icon's x is the negative of its text renderer's right bounds edge; y and z are
        // fixed.
        _targetIconSprite.transform.localPosition = new Vector3(-_targetText.GetComponent<Renderer>().bounds.max.x, 44f, -1f);
        _rangeIconSprite.transform.localPosition = new Vector3(-_rangeText.GetComponent<Renderer>().bounds.max.x, 88.5f, -1f);
    }
}
