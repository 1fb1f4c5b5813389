/*
 * Opens a title banner over one second. View switches the object on, stamps the start time and
 * finds the TitleLeft and TitleRight children. Update then spreads the wings outward and widens
 * the background until progress reaches 1. A zero _startTime means idle, so nothing moves before
 * View is called.
 */
using UnityEngine;

public class TitleAnimation : MonoBehaviour
{
	const float _viewTime = 1.0f;
	const float _startWingWidth = 35;
	const float _wingWidth = 285;
	const float _width = 570;

	float _startTime;

	GameObject _titleRight;
	GameObject _titleLeft;
	tk2dSlicedSprite _titleBGSprite;


	public void View()
	{
		gameObject.SetActive(true);
		_startTime = Time.time;

		_titleBGSprite = GetComponent<tk2dSlicedSprite>();
		_titleRight = transform.FindChild("TitleRight").gameObject;
		_titleLeft = transform.FindChild("TitleLeft").gameObject;
	}

	void Update()
	{
		if (_startTime == 0)
		{
			return;
		}

		float progress = (Time.time - _startTime) / _viewTime;

		if (progress >= 1)
		{
			progress = 1;
			_startTime = 0;
		}

		// At progress 0.5 the wings sit at ±177.5 and the background is 285 wide.
		float width = _startWingWidth + progress * _wingWidth;

		_titleRight.transform.localPosition = new Vector3(width, 0, 0);
		_titleLeft.transform.localPosition = new Vector3(-width, 0, 0);

		_titleBGSprite.dimensions = new Vector2(progress * _width, 54);
	}
}
