/*
 * Lays out a row of tab buttons where the selected one is drawn wider, and moves the label, arrow
 * and notice badges to match. SetBottom shrinks the previous tab, widens the new one, then walks
 * all buttons left to right so each is placed by its own half-width. _curIndex holds the last
 * selected tab so the next call knows which one to shrink back. SetNotice and SetSelectPos change
 * single elements and leave the layout alone.
 */
using UnityEngine;

public class Bottom : MonoBehaviour {
	/// <summary>
	/// Width of an unselected button; the selected one uses selectWidth.
	/// </summary>
	const float width = 123f;
	const int selectWidth = 233;
	const float startX = -362.5f;

	public Animation	_arrowAnimation = null;
	public tk2dSlicedSprite[] _buttonSprite = null;
	public tk2dSprite[] _noticeSprite = null;
	public GameObject	_selectObj = null;
	public UnityEngine.UI.Text _buttonText = null;
	public tk2dSlicedSprite	_shadowSprite = null;

	/// <summary>
	/// Tab chosen by the previous SetBottom call; it starts at 0.
	/// </summary>
	int _curIndex = 0;

	public void SetBottom( int index )
	{
		_buttonSprite[_curIndex].dimensions = new Vector2( width, 138f );
		_buttonSprite[index].dimensions = new Vector2( selectWidth, 138f );

		// Each button adds half its width before it is placed and half after, so curX is always
		// the left edge of the next button. With index 0, button 0 sits at -362.5+116 = -246.5
		// (int selectWidth/2 is 116), and button 1 at -130.5+61.5 = -69.
		float curX = startX;
		for(int i = 0; i < _buttonSprite.Length; i++) 
		{
			if( i == index )
			{
				curX += selectWidth/2;
				_noticeSprite[i].transform.localPosition = new Vector3(100f, 41f, -3f);		
			}
			else 
			{
				curX += width/2;
				_noticeSprite[i].transform.localPosition = new Vector3(46f, 41f, -3f);		
			}

			_buttonSprite[i].transform.localPosition = new Vector3(curX, 0f, -1f);

			if( i == index )
			{
				curX += selectWidth/2;
			}
			else 
			{
				curX += width/2;
			}
		}

		// Resize the old tab's collider and icon first. If index equals _curIndex, the lines after
		// this one then set them back to the selected size.
		_buttonSprite[_curIndex].transform.FindChild("IconSprite").localPosition = new Vector3(0, -12f, -2f);
		_buttonSprite[_curIndex].GetComponent<BoxCollider>().size = new Vector3( width, 141f, 0f );

		_buttonSprite[index].transform.FindChild("IconSprite").localPosition = new Vector3(0, 16f, -2f);
		_buttonSprite[index].GetComponent<BoxCollider>().size = new Vector3( selectWidth, 141f, 0f );

		TextManager.I.SetText( _buttonText, TextInfo.I.GetText(0+index) );
		_shadowSprite.dimensions = new Vector2(_buttonText.preferredWidth, 23f);
		// Integer arithmetic: index 2 gives -245+980/4 = 0.
		_buttonText.transform.localPosition = new Vector3(-245+490*index/4, -49, -4);

		// Update the stored tab only after the old one has been shrunk above.
		_curIndex = index;
		_arrowAnimation.transform.localPosition = new Vector3(-245+490*index/4, -8f, -2f);
		// Stop before Play so the arrow animation restarts from the beginning on each selection.
		_arrowAnimation.Stop ();
		_arrowAnimation.Play();
	}

	public void SetNotice(int index, bool isActive, string msg=null)
	{
		_noticeSprite[index].gameObject.SetActive( isActive );

		// With a null msg only the badge's visibility changes and its text is left as it was.
		if( msg != null )
		{
			TextMesh tm = _noticeSprite[index].transform.FindChild("NumText").GetComponent<TextMesh>();
			TextManager.I.SetText (tm, msg);
		}
	}

	public void SetSelectPos(float percent)
	{
		// Maps percent 0..1 onto -245..245, the same span used for the tab labels.
		_selectObj.transform.localPosition = new Vector3( -245f+490f*percent, -9f, -2f );
	}
}
