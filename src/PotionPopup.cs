/*
 * Shows the potion list. SetInfo stores the close callback through the base popup, then creates or
 * reuses one tile per potion entry and fills it with that entry's index. A tile press opens the
 * buy confirmation for its index. Release destroys every tile, so the next SetInfo recreates them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PotionPopup : BasePopup
{
    public PotionBuyPopup _potionBuyPopup;

    public Text _titleText;
    public GameObject _potionBoxPrefab;
    public Text _buttonText;

    List<PotionBox> _potionBoxList = new List<PotionBox>();

    public override void SetInfo(DelegateHandler OnPopupClose)
    {
        base.SetInfo(OnPopupClose);
        TextManager.I.SetText(_titleText, 321);

        for (int i = 0; i < GameInfo.I._potionInfo.Count; i++)
        {
            PotionBox box;
            if (_potionBoxList.Count > i)
            {
                box = _potionBoxList[i];
            }
            else
            {
                GameObject boxObj = Instantiate(_potionBoxPrefab);
                boxObj.SetActive(true);
                // Clones share the template's parent, so PotionBox.Init positions them in the same
                // space.
                boxObj.transform.parent = _potionBoxPrefab.transform.parent;
                box = boxObj.GetComponent<PotionBox>();
                _potionBoxList.Add(box);
            }
            box.SetInfo(i);
        }

        TextManager.I.SetText(_buttonText, TEXT.CANCEL);
    }

    void OnBuy(int index)
    {
        SfxAudio.I.Play(SFX_TYPE.TOUCH09_POP);    //버튼 선택
        _potionBuyPopup.SetInfo(index);
    }

    public void BuyPopupClose()
    {
        // The active check keeps ClosePopup from unregistering a confirmation that is not showing,
        // or playing its cancel sound again.
        if (_potionBuyPopup.gameObject.activeInHierarchy)
        {
            _potionBuyPopup.ClosePopup();
        }
    }

    public void Release()
    {
        for (int i = 0; i < _potionBoxList.Count; i++)
        {
            Destroy(_potionBoxList[i].gameObject);
        }

        _potionBoxList.Clear();
    }
}
