/*
 * Runs the title screen: it loads or creates the saved user data, migrates it, shows the current
 * city's landmark and the equipped heroes, and plays the logo intro in a coroutine. A tap on the
 * title collider either skips the intro to its end pose or, once the intro is over, leaves for the
 * Game or Home scene. It also fetches localized store prices once and offers a quit popup through
 * Escape.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour, PREFAB
{
    public Animation _logoAnimation;
    public Animation _touchAnimation;
    public GameObject _logoTop;
    public GameObject _logoBottom;
    public tk2dSprite _landMarkSprite;
    public tk2dSpriteAnimator[] _animator;
    public TextMesh _versionText;
    
    private RaycastHit _hit;
	
    void Start ()
    {
        BgmAudio.I.Stop();
        PopupManager.I.SetPrefab(this);
        
        // Loads the encrypted save when one exists; otherwise it fills the singleton with starting
        // values.
        if (UserInfo.CheckFile())
            UserInfo.Load();
        else
            UserInfo.I.Init();

        // Runs on both paths so an older save is migrated before anything reads it, and the Save
        // below writes the result back.
        UserInfo.I.Check();
        TextInfo.I.Load();
        UserInfo.I.NewHeroCancel();

        // Creates one gained-money slot per MONEY_TYPE, which SetMoney adds to unless told to
        // skip.
        for (int i = 0; i < (int)MONEY_TYPE.COUNT; i++)
            GameSetting.I.gainMoney.Add(0);

        //오른쪽 맵정보
        CityInfo cityInfo = GameInfo.I._cityInfo[UserInfo.I._stage.Get()];
        _landMarkSprite.SetSprite(cityInfo.cityType.ToString().ToLower() + "_landmark_map");

        //출전한 영웅에 따른 캐릭터 애니메이션 설정
        for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
        {
            // Needs one animator per equipped hero; the clip name is the hero type plus the move
            // motion, lowercased.
            _animator[i].Play(((HERO_TYPE)UserInfo.I._equipedHero[i].Get()).ToString().ToLower() + "_" + MOTION_TYPE.MOVE.ToString().ToLower()); 

            //영웅의 사이즈에 따른 y값
            int heroSize = GameInfo.I._heroInfo[UserInfo.I._equipedHero[i].Get()].size.Get();
            // Slots 0, 1 and 2 sit at x -158, 0 and 158; y rises 10 per size step, so size 2 gives
            // -189.
            _animator[i].transform.localPosition = new Vector3(-158 + 158*i, -209 + 10*heroSize, -2);
        }

        UserInfo.Save();
        SfxAudio.I.Play(10);
        BgmAudio.I.SetAudio();
        SfxAudio.I.SetAudio();

        TextManager.I.SetText(_versionText, GameInfo.I._baseValueInfo.version.Get()); 
        
        StartCoroutine(PlayAnimation());
        
        //인앱 가격 요청
        if (string.IsNullOrEmpty(GameSetting.I.exchangedPrice[0]) && NBillingManager.Instance.IsInit())
        {
            // Prices are requested only while the first cached price is empty and billing is
            // ready, so the request is not repeated once prices are filled.
            List<string> productId = new List<string>();

            for (int i = 0; i < GameInfo.I._productInfo.Count; i++)
                productId.Add(GameInfo.I._productInfo[i].id);

            NBillingManager.Instance.GetItemList(productId, delegate(bool success, string json)
            {
                if (success)
                {
                    // The payload after the first '|' is parsed into id and price pairs.
                    List<ProductPrice> productInfoList = MomoJson.ParseJSONList<ProductPrice>(MiniJSON.Json.Deserialize(json.Split('|')[1]));

                    // Each price is stored at the position of its matching local product, so
                    // exchangedPrice lines up with _productInfo; unmatched products keep their old
                    // value.
                    for (int i = 0; i < GameInfo.I._productInfo.Count; i++)
                    {
                        for (int j = 0; j < productInfoList.Count; j++)
                        {
                            if (GameInfo.I._productInfo[i].id == productInfoList[j].productId)
                            {
                                GameSetting.I.exchangedPrice[i] = productInfoList[j].price;
                                break;
                            }
                        }
                    }
                }
            });
        }
    }

    IEnumerator PlayAnimation()
    {
        SfxAudio.I.Play(40);
        yield return new WaitForSeconds(0.2f);
        _logoAnimation.Play();
        yield return new WaitForSeconds(_logoAnimation.clip.length);

        // A tap may have started the touch prompt while this coroutine waited, so it is started
        // here only if it is idle.
        if (_touchAnimation.isPlaying == false)
        {
            _touchAnimation.gameObject.SetActive(true);
            _touchAnimation.Play();
        }
    }
    
    void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Taps that miss the title collider do nothing.
            if (GameSetting.I.CheckCollision(ref _hit, "Title") == false)
                return;
            
            if (_logoAnimation.isPlaying)
            {
                //애니메이션 스킵
                SfxAudio.I.Stop();
                _logoAnimation.Stop();
                // Snaps the logo parts and the landmark to where the finished animation would
                // leave them.
                _logoTop.transform.localPosition = new Vector3(-1, 390, -1);
                _logoTop.transform.localEulerAngles = new Vector3(0, 0, 0);
                _logoBottom.transform.localPosition = new Vector3(0, 242, -2);
                _logoBottom.GetComponent<tk2dSprite>().scale = new Vector3(1, 1, 1);
                _logoBottom.GetComponent<tk2dSprite>().color = Color.white;    
                _landMarkSprite.transform.localPosition = new Vector3(0f, -35, 0f);
                _touchAnimation.gameObject.SetActive(true);
                _touchAnimation.Play();
            }
            else
            {
                if (NGameCenterManager.Instance.IsInit() && NGameCenterManager.Instance.IsLogin() == false)
                    NGameCenterManager.Instance.Login(GameSetting.I.LoginHandler);
                
                SfxAudio.I.Play(SFX_TYPE.BUTTON);
                PopupManager.I.Clear();
                GameSetting.I.infiniteLevel.Set(-1);

                // A player still in the in-game tutorial goes straight to Game; everyone else goes
                // to Home.
                if (UserInfo.I._tutorialState == TUTORIAL_STATE.GAME)
                    SceneManager.LoadScene("Game");
                else
                    SceneManager.LoadScene("Home");
            }
        }
    }

    public void Escape()
    {
        GameObject popupObject = PopupManager.I.LoadPopup();
        popupObject.GetComponent<Popup>().Init(TextInfo.I.GetText(TEXT.QUIT_MSG_1), TextInfo.I.GetText(TEXT.QUIT_MSG_2), TEXT.CANCEL, TEXT.OK, OnQuit, null, 100, MONEY_TYPE.NONE, 0);
    }
    
    void OnQuit()
    {
        NAnalyticsManager.Instance.StopSession();
        Application.Quit();
    }
}
