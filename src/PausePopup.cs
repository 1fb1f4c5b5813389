/*
 * Pause popup that keeps the base close handling and fills its title, main button and cancel
 * button texts from the text table.
 */
using UnityEngine;

public class PausePopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
    public UnityEngine.UI.Text _mainButtonText;
    public UnityEngine.UI.Text _cancelButtonText;

    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);
        TextManager.I.SetText(_titleText, 908);
        TextManager.I.SetText(_mainButtonText, 907);
        TextManager.I.SetText(_cancelButtonText, TEXT.CANCEL);
    }
}
