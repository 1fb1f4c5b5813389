/*
 * Fills a popup with seven text lines arranged in two columns. It clones the inactive template on
 * the first SetInfo and reuses the clones on later calls. Release destroys the clones, so the next
 * SetInfo builds them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakerPopup : BasePopup
{
	const int makerNum = 7;

	public GameObject	_makerPrefab = null;
	public UnityEngine.UI.Text _titleText = null;

	List<TextMesh>	_makerList = new List<TextMesh>();


	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText (_titleText, 575);

		for(int i = 0; i < makerNum; i++)
		{
			TextMesh makerText;

			// Clone only when the list is short, so repeated opens do not stack duplicates.
			if( i >= _makerList.Count )
			{
				GameObject newObj = GameObject.Instantiate( _makerPrefab );
				newObj.transform.parent = _makerPrefab.transform.parent;
				newObj.SetActive( true );

				makerText = newObj.GetComponent<TextMesh>();

				_makerList.Add( makerText );
			}
			else
			{
				makerText = _makerList[i];
			}

			// Text IDs run 582..588, one per row.
			TextManager.I.SetText (makerText, 582+i);

			// Two columns: i = 5 gives x = 1, y = 2, placed at (31, -42).
			int x = i%2;
			int y = i/2;
			makerText.transform.localPosition = new Vector3( -280f+311f*x, 130f-86f*y, -1f );
		}
	}

	protected override void OnClose ()
	{
		SfxAudio.I.Play( SFX_TYPE.POPUP_CLOSE );

		base.OnClose ();
	}

	public void Release()
	{
		for(int i = 0; i < _makerList.Count; i++) 
		{
			GameObject.Destroy( _makerList[i].gameObject );
		}

		_makerList.Clear ();
	}
}
