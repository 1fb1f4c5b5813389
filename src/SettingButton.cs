/*
 * Places a settings button in a three-column grid, then sets its icon, label and button index from
 * the SETTING_TYPE whose value equals index.
 */
using UnityEngine;

public class SettingButton : MonoBehaviour {
	public tk2dSprite	_iconSprite = null;
	public UnityEngine.UI.Text  _buttonText = null;

	public void SetInfo( int index )
	{
		int x = index%3;
		int y = index/3;
		// index 4 gives x = 1, y = 1, which places it at (0, -6).
		transform.localPosition = new Vector3( -195f+195f*x, 92f-98f*y,-1f );

		SETTING_TYPE type = (SETTING_TYPE)index;
		// The sprite name is built from the lowercased enum name, plus a suffix for some types.
		string spriteID = "icon_"+ type.ToString().ToLower();

		int textID = 551+index;
		if(type == SETTING_TYPE.GAMECENTER) 
		{
			textID = 558;
			spriteID += "_aos";
		}
		else if(type == SETTING_TYPE.SOUND ) 
		{
			if( UserInfo.I._isSoundMute )
			{
				spriteID += "_off";
			}
			else
			{
				spriteID += "_on";                
			}
		}

		_iconSprite.SetSprite( spriteID );

		TextManager.I.SetText( _buttonText, textID );

        // The index goes to the tk2dButton so its click message identifies which setting was
        // pressed.
        GetComponent<tk2dButton>().messageIndex = index;
    }
}
