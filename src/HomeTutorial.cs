/*
 * Runs the home screen's step-by-step tutorial, whose current step is saved in UserInfo as an enum
 * that also indexes _tutorialObjs. Start rebuilds the view for a step restored from save. Action
 * reacts to the player, through taps in Update or when the tutorial reward popups close, and Next
 * hides the current step's object, advances, saves and shows the next. Start, Update, Action and
 * Next all return early unless the tutorial state is HOME, so the component goes idle once
 * RUBY_GET sets it to RECOVERY.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeTutorial : MonoBehaviour
{
	private static HomeTutorial _instance;
	public Home _homeScene;

	public GameObject[]	_tutorialObjs;
	public TextMesh[]	 _text;
	public Text		 	_achievementText;

	public GameObject	_patrolListObj;
	public GameObject	_patrolBox;

	/// <summary>
	/// Finds the scene's instance on first use and caches it; if none exists it logs an error and
	/// returns null.
	/// </summary>
	public static HomeTutorial I
	{ 
		get
		{
			if(_instance == null)
			{	
				_instance = FindObjectOfType<HomeTutorial>(); 
		        if(_instance == null)
				{
					Debug.LogError ("Nothing" + _instance);
					return null;
				}
			}

			return _instance; 
		}
	}

	void Start()
	{
		if(Check() == false)
			return;

		_homeScene.ScrollDisable();

		for(int i = 0 ; i < _text.Length ; ++i)
		{
			TextManager.I.SetText(_text[i], 512 + i);
		}

		TextManager.I.SetText(_achievementText, 105);

		SetCurTutorial();

		// Checked again because SetCurTutorial ends the tutorial at RUBY_GET; in that case no step
		// object is shown and scrolling is turned back on.
		if(Check() == true)
		{
			_tutorialObjs[(int)UserInfo.I._homeTutorialType].SetActive(true);
		}
		else
		{
			_homeScene.ScrollEnable();
		}
	}

	/// <summary>
	/// Some restored steps move on at once: HERO_GET and POTION_GET always call Next, HERO_SET_MSG
	/// does when the first set level is 0, and PATROL_RETURN does when the tutorial hero has no
	/// patrol city left.
	/// </summary>
	void SetCurTutorial()
	{
		switch(UserInfo.I._homeTutorialType)
		{
			case HOME_TUTORIAL_TYPE.HERO_SET_MSG:
				_homeScene.OnViewScene(SCENE_TYPE.HERO, 0);
				
				if(UserInfo.I._setLevel[0].Get() == 0)
					Next();

				break;
			case HOME_TUTORIAL_TYPE.HERO_GET:
			case HOME_TUTORIAL_TYPE.POTION_GET:
				_homeScene.OnViewScene(SCENE_TYPE.HERO, 0);
				Next();
				break;
			case HOME_TUTORIAL_TYPE.HERO_GET_MSG:
			case HOME_TUTORIAL_TYPE.MOVE_PATROL_SCENE:
				_homeScene.OnViewScene(SCENE_TYPE.HERO, 0);
				break;
			case HOME_TUTORIAL_TYPE.SELECT_PATROL_HERO:
			case HOME_TUTORIAL_TYPE.SELECT_PATROL_TYPE:
				_homeScene.OnViewScene(SCENE_TYPE.PATROL, 0);
				_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, -41.0f);
				// A resume at SELECT_PATROL_TYPE falls back to SELECT_PATROL_HERO, so the hero is
				// picked again.
				UserInfo.I._homeTutorialType = HOME_TUTORIAL_TYPE.SELECT_PATROL_HERO;
				break;
			case HOME_TUTORIAL_TYPE.PATROL_RETURN:
				_homeScene.OnViewScene(SCENE_TYPE.PATROL, 0);
				if(UserInfo.I.GetHeroInfo(GameInfo.I._baseValueInfo.tutorialHero.Get()).patrolCity == CITY_TYPE.NONE)
				{
					Next();
				}
				else
				{
					_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, -41.0f);
				}
				break;
			case HOME_TUTORIAL_TYPE.RUBY_GET:
				UserInfo.I._tutorialState = TUTORIAL_STATE.RECOVERY;
				UserInfo.Save();
				break;
		}
	}

	public bool Check()
	{
		if(UserInfo.I._tutorialState != TUTORIAL_STATE.HOME)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Hides the current step's object, advances the enum by one, saves, then shows the next
	/// object; RUBY_GET, the last step, is ended by Action instead, so the enum stays a valid index
	/// into _tutorialObjs.
	/// </summary>
	public void Next()
	{
		if(Check() == false || UserInfo.I._homeTutorialType == HOME_TUTORIAL_TYPE.RUBY_GET)
			return;
		
		// Must run before the increment, because SetObject indexes by the current step.
		SetObject(false);
		UserInfo.I._homeTutorialType = ++UserInfo.I._homeTutorialType;
		UserInfo.Save();
		SetObject(true);
	}

	void Update()
	{
		if(Check() == false)
			return;

		if(Input.GetMouseButtonDown(0))
		{
			switch(UserInfo.I._homeTutorialType)
			{
				// A tap anywhere moves past HERO_GET_MSG through Action's default case.
				case HOME_TUTORIAL_TYPE.HERO_GET_MSG:
					Action();
					break;
			}
		}
	}

	/// <summary>
	/// The patrol steps also move _patrolListObj and _patrolBox to new depths before advancing.
	/// </summary>
	public void Action()
	{
		if(Check() == false)
			return;
		
		switch(UserInfo.I._homeTutorialType)
		{
			case HOME_TUTORIAL_TYPE.MOVE_PATROL_SCENE:
				_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, -41.0f);
				Next();
				break;
			case HOME_TUTORIAL_TYPE.SELECT_PATROL_HERO:
				_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				_patrolBox.transform.localPosition = new Vector3(-105.0f, -13.0f, -20.0f);
				Next();
				break;
			case HOME_TUTORIAL_TYPE.SELECT_PATROL_TYPE:
				_patrolBox.transform.localPosition = new Vector3(-105.0f, -13.0f, -1.0f);
				_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, -41.0f);
				Next();
				break;
			case HOME_TUTORIAL_TYPE.PATROL_RETURN:
				_patrolListObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				// Only hides the prompt; the step advances when PatrolRewardPopup closes.
				SetObject(false);
				break;
			case HOME_TUTORIAL_TYPE.RUBY_GET:
				SetObject(false);

				UserInfo.I._tutorialState = TUTORIAL_STATE.RECOVERY;
				UserInfo.Save();

				_homeScene.OnViewScene(SCENE_TYPE.BATTLE, 0);
				_homeScene.ScrollEnable();
				_homeScene.OnChangeTop();

				break;
			default:
				Next();
				break;
		}
	}

	void SetObject(bool isView)
	{
		_tutorialObjs[(int)UserInfo.I._homeTutorialType].SetActive(isView);
	}
}
