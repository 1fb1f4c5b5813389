/*
 * Opens the ticket charge popup by setting its title, ticket label, message and the cancel and
 * confirm button texts from fixed text IDs.
 */
using UnityEngine;

public class TicketChargePopup : BasePopup {
	public UnityEngine.UI.Text	_titleText = null;
	public UnityEngine.UI.Text	_ticketText = null;
	public TextMesh		_msgText = null;
	public UnityEngine.UI.Text[] _buttonText = null;

	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText(_titleText, 218);
		TextManager.I.SetText(_ticketText, 219);
		TextManager.I.SetText(_msgText, 220);

		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 326);
	}    
}
