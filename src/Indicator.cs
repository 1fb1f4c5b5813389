/*
 * A wait popup that shows text 51 followed by zero to three dots, adding a dot every 0.2 seconds.
 * It closes itself 5 seconds after View.
 */
using UnityEngine;

public class Indicator : BasePopup {
	
	public TextMesh _waitText;	
	const float _maxViewTime = 5f;
	
	float _dotTime;
	int _dotCount;
	float _startTime;
	float _dotDelay = 0.2f;
	
	public void View()
	{
		SetInfo(null);
		TextManager.I.SetText(_waitText, 51);
		_startTime = Time.time;
	}
	
	public void Hide()
	{
		OnClose();
	}
	
	void Update() {
		CheckHide();
		SetDot();
	}

	void CheckHide() {
		// A zero start time means no countdown is running, so Hide fires once per View.
		if(_startTime == 0) return;
		if(Time.time - _startTime >= _maxViewTime) {
			_startTime = 0;
			Hide();
		}
	}

	void SetDot() {
		if(Time.time - _dotTime >= _dotDelay) {
			_dotTime = Time.time;
			_dotCount ++;
			if(_dotCount > 3) _dotCount = 0;
			var text = TextInfo.I.GetText(51);
			for(int i=0; i<_dotCount; i++) 
				text += ".";
			TextManager.I.SetText(_waitText, text);
		}
	}
	
	public override void ClosePopup () {
		
	}
}
