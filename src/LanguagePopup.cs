/*
 * Shows a language picker. SetInfo sets the title and makes sure there is one button per LANGUAGE
 * value, cloning the template prefab only when the list is short and reusing existing buttons
 * otherwise. OnLanuage, given an index, shows a toast if that language is already current.
 * Otherwise it stores the choice and opens a confirm popup whose OK runs OnChangeLanguage, which
 * applies the language and reloads the Title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LanguagePopup : BasePopup
{
	public GameObject _buttonPrefab;
	public Text _titleText;

	List<LanguageButton> _buttonList = new List<LanguageButton>();

	LANGUAGE _selectLanguage;

	// ----------------------------------------------------------------------
	public override void SetInfo(DelegateHandler OnPopupClose = null)
	{
		base.SetInfo(OnPopupClose);

		TextManager.I.SetText (_titleText, TEXT.SETTING_LANGUAGE);

		for( int i = 0; i < (int)LANGUAGE.COUNT; ++i )
		{
			LanguageButton button;
			// Buttons are created only once, and later SetInfo calls reuse them, so reopening adds
			// no duplicates.
			if (i >= _buttonList.Count) {
				GameObject go =	GameObject.Instantiate( _buttonPrefab );
				// Clones join the template's parent layout. The template itself is never listed,
				// so Release leaves it.
				go.transform.parent = _buttonPrefab.transform.parent;
				go.SetActive(true);

				button = go.GetComponent<LanguageButton>();

				_buttonList.Add( button );
			}
			else {
				button = _buttonList[i];	
			}

			button.SetInfo( i );
		}
	}

	// ----------------------------------------------------------------------
	void OnLanuage( int index ){
		LANGUAGE language = (LANGUAGE)index;

		if( UserInfo.I._language == language ){
			SfxAudio.I.Play(SFX_TYPE.COMMON_CLICK1);
			ToastManager.I.ViewToast(TextInfo.I.GetText(TEXT.SETTING_LANGUAGE4), new Vector3(0f, 0f, -50f), 1f);
			return;
		}

		SfxAudio.I.Play(SFX_TYPE.COMMON_CLICK3);

		// Kept in a field because the confirm callback takes no arguments.
		_selectLanguage = language;

		GameObject go = PopupManager.I.LoadPopup();
		// Language names are read as TEXT.LANGUAGE_KR plus index, e.g. index 2 reads LANGUAGE_KR +
		// 2.
		string text = string.Format(TextInfo.I.GetText(TEXT.SETTING_LANGUAGE2), TextInfo.I.GetText(TEXT.LANGUAGE_KR + index));
		go.GetComponent<Popup>().Init(TextInfo.I.GetText(TEXT.SETTING_LANGUAGE3), text, TEXT.CANCEL, TEXT.OK, new DelegateHandler(OnChangeLanguage), null, 50f);
	}

	// ----------------------------------------------------------------------
	void OnChangeLanguage()
	{
		UserInfo.I._language = _selectLanguage;

		PopupManager.I.Clear();

		Home home = GameObject.FindObjectOfType<Home>();
		if (home != null) {
			home.Release();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene( "Title" );
	}

	// ----------------------------------------------------------------------
	protected override void OnClose()
	{
		SfxAudio.I.Play(SFX_TYPE.COMMON_CLICK4);
		base.OnClose ();
	}

	// ----------------------------------------------------------------------
	public void Release()
	{
		for (int i = 0; i < _buttonList.Count; ++i) {
			GameObject.Destroy( _buttonList[i].gameObject );
		}
		// An emptied list makes the next SetInfo clone fresh buttons.
		_buttonList.Clear ();
	}

}
