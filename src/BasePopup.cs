using UnityEngine;

/// <summary>
/// Base of the popups: SetInfo shows one and puts it on top of PopupManager's list (the back key
/// closes the top one); OnClose hides it, takes it off the list, then calls the close callback.
/// </summary>
public class BasePopup : MonoBehaviour, POPUP
{
	protected DelegateHandler _OnPopupClose;

	public virtual void SetInfo(DelegateHandler OnPopupClose = null)
	{
		_OnPopupClose = OnPopupClose;
		gameObject.SetActive(true);

		// A popup opened again gets no second entry.
		PopupManager.I.RemovePopup(this);
		PopupManager.I.AddPopup(this);
	}

	public virtual void ClosePopup()
	{
		// A popup that is not open is not closed again, so its callback does not run twice.
		if (!gameObject.activeInHierarchy)
			return;

		OnClose();
	}

	protected virtual void OnClose()
	{
		gameObject.SetActive(false);
		PopupManager.I.RemovePopup(this);

		// Cleared before the call, so a callback that opens this popup again keeps its new one.
		DelegateHandler onPopupClose = _OnPopupClose;
		_OnPopupClose = null;

		if (onPopupClose != null)
			onPopupClose();
	}
}
