using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class SettingPopup : BasePopup
{
	public LanguagePopup _languagePopup;
	public MakerPopup _makerPopup;

	public Text _titleText;
	public GameObject _buttonPrefab;
	public TextMesh _versionText;

	List<SettingButton> _buttonList = new List<SettingButton>();

	//	-----------------------------------------------------------------------
	public override void SetInfo( DelegateHandler OnPopupClose )
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText (_titleText, TEXT.UI_SETTING0);
		TextManager.I.SetText (_versionText, GameInfo.I._baseValueInfo.version.Get());

		for( int i = 0; i < (int)SETTING_TYPE.COUNT; ++i )
		{
			SettingButton button;
			if (i >= _buttonList.Count) {
				GameObject go =	GameObject.Instantiate( _buttonPrefab );
				go.transform.parent = _buttonPrefab.transform.parent;
				go.SetActive(true);

				button = go.GetComponent<SettingButton>();

				_buttonList.Add( button );
			}
			else {
				button = _buttonList[i];	
			}

			button.SetInfo( i );
		}
	}

	//	-----------------------------------------------------------------------
	void OnSetting(int index ) {
		SfxAudio.I.Play(SFX_TYPE.COMMON_CLICK1);

		SETTING_TYPE type = (SETTING_TYPE)index;
		switch (type) {
		case SETTING_TYPE.LANGUAGE:		// 언어 설정
			_languagePopup.SetInfo();
			break;

		case SETTING_TYPE.SOUND:		// 음소거
			UserInfo.I._isSoundMute = !UserInfo.I._isSoundMute;
			BgmAudio.I.SetAudio();
			SfxAudio.I.SetAudio();

			_buttonList [index].SetInfo (index);

			UserInfo.Save ();

			break;

		case SETTING_TYPE.REPORT:		// 바그신고
			NSystemManager.Instance.SendMail( "mailto:help@studio.example", string.Empty, string.Empty );
			break;

		case SETTING_TYPE.DATA_RESET:	// 데이터 초기화
			{
				GameObject go = PopupManager.I.LoadPopup();
				go.GetComponent<Popup>().Init(TextInfo.I.GetText (TEXT.DELETE_SAVED_DATA), 
					TextInfo.I.GetText (TEXT.DELETE_SAVED_DATA2),  
					TEXT.CANCEL, TEXT.DELETE, new DelegateHandler(OnDataDelete), null, 100 );
			}
			break;

		case SETTING_TYPE.TUTORIAL:		// 튜토리얼
			{
				GameObject go = PopupManager.I.LoadPopup();
				go.GetComponent<Popup>().Init( TextInfo.I.GetText( TEXT.SETTING_TUTORIAL ), 
					TextInfo.I.GetText( TEXT.SETTING_TUTORIAL2 ), TEXT.CANCEL, TEXT.OK, 
					new DelegateHandler(OnPlayTutorial), null, 100 );				
			}
			break;

		case SETTING_TYPE.MAKERS:		//  만든 사람들
			_makerPopup.SetInfo(null);
			break;

		case SETTING_TYPE.FACEBOOK:		// FaceBook
			Application.OpenURL ("https://www.facebook.com/examplestudio/");
			break;

        case SETTING_TYPE.GAMECENTER:   // Game Center
            {
                if(NGameCenterManager.Instance.IsLogin()) {
                    NGameCenterManager.Instance.ShowAchievementUI();
                }
                else {
                    NGameCenterManager.Instance.Login(GameSetting.I.LoginHandler);
                }
            }
            break;

        case SETTING_TYPE.CLOUD:        // Cloud
            {
                if(NGameCenterManager.Instance.IsInit() && NGameCenterManager.Instance.IsLogin()) {
                    ToastManager.I.ViewToast(TextInfo.I.GetText(TEXT.SETTING_CLOUD), new Vector3(0f, 0f, -50f), 1f);                    
                }
                else {
                    ToastManager.I.ViewToast(TextInfo.I.GetText(TEXT.SETTING_CLOUD2), new Vector3(0f, 0f, -50f), 1f);                    
                }
            }
            break;
		}
	}

	//	-----------------------------------------------------------------------
	void OnPlayTutorial()
	{
		GameSetting.I.isReTutorial = true;
		GameSetting.I.infiniteLevel.Set(-1);

		PopupManager.I.Clear();

		Home home = GameObject.FindObjectOfType<Home>();
		if (home != null) {
			home.Release();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene( "Game" );
	}

	//	-----------------------------------------------------------------------
	void OnDataDelete() {
		// 유저 정보
		TimeInfo.Delete ();
		UserInfo.Delete ();

		OnClose ();

		PopupManager.I.Clear ();

		Home home = GameObject.FindObjectOfType<Home>();
		if (home != null) {
			home.Release();
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene( "Title" );
	}

	// ----------------------------------------------------------------------
	public void Release()
	{
		for (int i = 0; i < _buttonList.Count; ++i) {
			GameObject.Destroy( _buttonList[i].gameObject );
		}
		_buttonList.Clear ();

		_makerPopup.Release ();
		_languagePopup.Release ();
	}
}
