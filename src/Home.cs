/*
 * Runs the home screen as a horizontal strip of five scene panels under one parent. Each frame,
 * CheckScreenMove first reads the pointer and drags the parent. On release it picks a target
 * through ViewScene, and MoveScene then eases the parent toward that target. The bottom bar
 * follows through SetBottom and SetSelectPos. ScrollDisable locks swiping while the quit popup is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home : MonoBehaviour, PREFAB, HomeDelegate
{
	const int 						sceneCount = 5;

	public tk2dUIScrollableArea[]	_scrollAreas;

	public ChangeAbleText			_changeAbleText;

	public Bottom					_bottom;

	public GameObject				_sceneParent;

	public BaseScene[]				_scene;

	Vector3							_touchStartPos;
	float							_touchTime;

	Vector3							_curScenePos;
	Vector3							_targetPos;
	/// <summary>
	/// Zero means no slide is running. MoveScene treats it as its idle flag and clears it when the
	/// slide ends.
	/// </summary>
	float							_moveStartTime;
	int								_curSceneIndex;

	bool							_isMoveWidth;
	bool							_isMoveHeight;

	bool							_isScrollLock;

	void Awake()
	{
		PopupManager.I.SetPrefab(this);
		_changeAbleText.Init();
		NAnalyticsManager.Instance.SetScreen(SCREEN_TYPE.HOME.ToString());

		// Home opens on the battle panel. Every scene gets Init(this) before the bottom bar is
		// set.
		_curSceneIndex = (int)SCENE_TYPE.BATTLE;

		for (int i = 0; i < _scene.Length; i++)
			_scene[i].Init(this);

		_bottom.SetBottom(_curSceneIndex);
		OnChangeTop();
		SfxAudio.I.Stop();
		BgmAudio.I.Play(BGM_TYPE.HOME);
	}

	public void OnChangeTop()
	{
		_changeAbleText.SetText();
	}

	void Update()
	{
		CheckScreenMove();
		MoveScene();
	}

	public void Release()
	{
		for (int i = 0; i < _scene.Length; i++)
			_scene[i].OnRelease();
	}

	// Bottom notice
	public void SetNotice(SCENE_TYPE type, bool isActive, string msg = null)
	{
		_bottom.SetNotice((int)type, isActive, msg);
	}

	public void OnRefreshScene(SCENE_TYPE type)
	{
		_scene[(int)type].OnRefresh();
	}

	void MoveScene()
	{
		if (_moveStartTime == 0f)
			return;

		// A slide lasts 0.2 s. For example, 0.1 s after the start timeRate is 0.5, and the parent
		// sits halfway to the target.
		float timeRate = (Time.time - _moveStartTime) / 0.2f;

		if (timeRate >= 1f)
		{
			timeRate = 1f;
			_moveStartTime = 0f;
		}

		_sceneParent.transform.localPosition = Vector3.Lerp(_curScenePos, _targetPos, timeRate);
		// Maps parent x to a 0..1 range across the strip. x 1440 (index 0) gives 0, x 0 (index 2)
		// gives 0.5 and x -1440 (index 4) gives 1.
		_bottom.SetSelectPos((1440f - _sceneParent.transform.localPosition.x) / ((sceneCount - 1) * 720f));
	}

	void ViewScene(int index)
	{
		if (index < 0)
			index = 0;
		if (index >= sceneCount)
			index = sceneCount - 1;

		_curScenePos = _sceneParent.transform.localPosition;
		_targetPos = GetScenePos(index);
		_moveStartTime = Time.time;

		// Only a real panel change resets the panel, places it in its slot, updates the bottom bar
		// and plays the scroll sound. Snapping back to the same index only slides.
		if (_curSceneIndex != index)
		{
			_scene[index].OnChange(0);
			_scene[index].transform.localPosition = -GetScenePos(index);

			_bottom.SetBottom(index);
			_curSceneIndex = index;
			SfxAudio.I.Play(SFX_TYPE.UI_SCROLL);
		}

		if (index == (int)SCENE_TYPE.HERO || index == (int)SCENE_TYPE.PATROL)
			HomeTutorial.I.Action();
	}

	void OnCharge(int index)
	{
		SfxAudio.I.Play(SFX_TYPE.UI_CLICK);

		if (index == 0)
			OnViewScene(SCENE_TYPE.BATTLE, 1);
		else if (index == 1)
			OnViewScene(SCENE_TYPE.SHOP, 2);
		else if (index == 2)
			OnViewScene(SCENE_TYPE.SHOP, SHOP_CATEGORY.PRODUCTS);

	}

	/// <summary>
	/// Unlike ViewScene, this does no clamping and always calls OnChange with the given index, even
	/// when that panel is already current.
	/// </summary>
	public void OnViewScene(SCENE_TYPE sceneType, int index = 0)
	{
		_curScenePos = _sceneParent.transform.localPosition;
		_targetPos = GetScenePos((int)sceneType);
		_moveStartTime = Time.time;

		_scene[(int)sceneType].OnChange(index);
		_scene[(int)sceneType].transform.localPosition = -GetScenePos((int)sceneType);

		_bottom.SetBottom((int)sceneType);
		_curSceneIndex = (int)sceneType;
	}

	Vector3 GetScenePos(int index)
	{
		// Panels are 720 units apart, from 1440 at index 0 to -1440 at index 4. Each panel is
		// placed at the negative of its slot.
		return new Vector3(1440f - index * 720f, 0f, 0f);
	}

	void CheckScreenMove()
	{
		if (_isScrollLock)
			return;
		
		if (Input.GetMouseButtonDown(0))
		{
			_touchStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			_touchTime = Time.time;
		}

		if (Input.GetMouseButton(0))
		{
			Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			float moveWidth = curPos.x - _touchStartPos.x;
			float moveHeight = curPos.y - _touchStartPos.y;

			if (!_isMoveWidth && !_isMoveHeight)
			{
				// Once either axis passes 10 units, the larger one fixes the gesture until
				// release. A horizontal drag disables the scroll areas so panel content does not
				// scroll too.
				if (Mathf.Abs(moveHeight) > 10f || Mathf.Abs(moveWidth) > 10f)
				{
					if (Mathf.Abs(moveHeight) > Mathf.Abs(moveWidth))
					{
						_isMoveHeight = true;
						_isMoveWidth = false;
					}
					else
					{
						SceneScrollDisable();
						_isMoveWidth = true;
						_isMoveHeight = false;
					}
				}
			}

			if (_isMoveWidth)
			{
				Vector3 moveScreen = GetScenePos(_curSceneIndex);
				moveScreen.x += moveWidth;

				_sceneParent.transform.localPosition = moveScreen;
				_bottom.SetSelectPos((1440f - _sceneParent.transform.localPosition.x) / ((sceneCount - 1) * 720f));
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			if (_isMoveWidth)
			{
				float moveWidth = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - _touchStartPos.x;

				// Switches panels after a drag of at least 360 units (half a panel), or after a
				// 100-unit flick within 0.2 s of the press. For example, -400 moves to the next
				// index, while -150 over 0.5 s snaps back.
				if (Mathf.Abs(moveWidth) >= 360f || (Mathf.Abs(moveWidth) >= 100f && Time.time - _touchTime <= 0.2f))
				{
					int direction = (moveWidth < 0f) ? 1 : -(1) ;
					ViewScene(_curSceneIndex + direction);
				}
				else
				{
					ViewScene(_curSceneIndex);
				}
			}

			_isMoveHeight = false;
			_isMoveWidth = false;
			SceneScrollEnable();
		}
	}

	public void ScrollEnable()
	{
		if (HomeTutorial.I.Check())
			return;

		_isScrollLock = false;
		SceneScrollEnable();
		_touchStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	public void ScrollDisable()
	{
		_isScrollLock = true;
		SceneScrollDisable();
	}

	void SceneScrollEnable()
	{
		for (int i = 0; i < _scrollAreas.Length; i++)
			_scrollAreas[i].enabled = true;
	}

	void SceneScrollDisable()
	{
		for (int i = 0; i < _scrollAreas.Length; i++)
			_scrollAreas[i].enabled = false;
	}

	public void Escape()
	{
		// Scrolling stays locked while the quit popup is open. Cancelling unlocks it through
		// ScrollEnable.
		ScrollDisable();
		GameObject popup = PopupManager.I.LoadPopup();
		popup.GetComponent<Popup>().Init(TextInfo.I.GetText(TEXT.QUIT_MSG_1), TextInfo.I.GetText(TEXT.QUIT_MSG_2), TEXT.POPUP_CHARGE_CONFIRM, TEXT.RESULT_OK, OnQuit, OnQuitCancel, 100);
	}

	void OnQuitCancel()
	{
		ScrollEnable();
	}

	void OnQuit()
	{
		NAnalyticsManager.Instance.StopSession();
		Application.Quit();
	}
}
