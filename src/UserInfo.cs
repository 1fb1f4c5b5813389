/*
 * Keeps the player's save data as a lazily created singleton. The data is serialized to JSON with
 * MomoJson, encrypted with O2Util and written to one local file; Load reverses this, and Create
 * rebuilds the instance from JSON text. Init fills a fresh instance with starting values, and
 * Check migrates saves from older versions. The remaining methods query and update heroes,
 * weapons, money, records and shop slots against the static tables in GameInfo, and several of
 * them push records to the game center and save immediately. Counters and levels are held in
 * EncodeInt and EncodeFloat wrappers, read with Get and written with Set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class UserInfo
{
    /// <summary>
    /// Backing field for I. It is null until first access, Load or Create, and Delete resets it.
    /// </summary>
    static UserInfo _instance = null;
    
    //화폐 정보 리스트
    public List<EncodeInt> _money;

    //영웅 정보 리스트
    public List<HeroInfo> _heroList;

    //무기 정보 리스트
    public List<ItemInfo> _itemList;

    //출전한 영웅의 인덱스 리스트
    public List<EncodeInt> _equipedHero;

    //팀 별 세트 레벨
    public List<EncodeInt> _setLevel;
    
    //부서진 무기 인덱스
    public EncodeInt _brokenItem;
    
    //유저 아이디
    public string _userId;
    
    //유저 닉네임
    public string _userName;
    
    //유저 언어
    public LANGUAGE _language;
    
    /// <summary>
    /// Title sends the player to the Game scene while this is GAME, and Init starts new players
    /// there.
    /// </summary>
    public TUTORIAL_STATE _tutorialState;
    public HOME_TUTORIAL_TYPE _homeTutorialType;

    //유저 사운드 on/off
    public bool _isSoundMute;
    
    //현재 스테이지
    public EncodeInt _stage;
    
    //유저가 도달한 최종 스테이지
    public EncodeInt _bestStage;
    /// <summary>
    /// Best stage in infinite mode. Check adds it to saves from versions 1.0.0 and 1.0.1.
    /// </summary>
    public EncodeInt _bestInfiniteStage;
    
    //팀 강화 레벨
    public EncodeInt _teamPointLevel;

    //팀 강화 시간
    public EncodeFloat _teamPointTime;

    //랜드마크 체력 강화 레벨
    public EncodeInt _landMarkHpLevel;

    //랜드마크 공격력 강화 레벨
    public EncodeInt _landMarkDmgLevel;
    
    //광고 시청한 시간
    public List<string> _adTime;
    
    //상점 정보
    public List<ShopInfo> _shopInfo;

    //랭킹 기록
    public List<EncodeInt> _record;

    //업적 보상 정보
    public List<bool> _achievementState;

    //데이터의 버전 정보
    public string _version;

    //무한 모드 여부
    public bool _isInfinitePlay;

    //로컬파일 경로
    static private string path = FileManager.GetPath("/UserInfo.txt");
    
    static public bool CheckFile()
    {
        return File.Exists(path);
    }

    static public void Delete()
    {
        File.Delete(path);

        _instance = null;
    }

    //로컬파일에서 불러오기
    static public void Load()
    {
        if (_instance != null)
            return;

        StreamReader sr = new StreamReader(path);
        string text = sr.ReadToEnd();
        sr.Close();

        // Decrypts with the same first argument that Save encrypts with; the plain text is the
        // JSON written by Stringify.
        string decrypted = O2Util.Decrypt("CHANGEME", text);
        Create(decrypted);
    }

    //클래스 데이터를 로컬파일에 저장
    static public void Save()
    {
        // Without an instance there is nothing to write, so the file is left untouched.
        if (_instance == null)
            return;
        
        string encoded = MomoJson.Stringify(_instance);
        string encrypted = O2Util.Encrypt("CHANGEME", encoded);
        StreamWriter sw = new StreamWriter(path);
        sw.Write(encrypted);
        sw.Close();
    }

    static public string GetJson()
    {
        return MomoJson.Stringify(_instance);
    }

    static public void Create(string text)
    {
        // Replaces any existing singleton with the object parsed from the JSON text.
        _instance = MomoJson.ParseJSONObject<UserInfo>(MiniJSON.Json.Deserialize(text));
    }

    //스태틱 인스턴스
    static public UserInfo I
    {
        // Creates an empty instance on first use; its lists stay null until Init or Load fills
        // them.
        get {
            if (_instance == null)
                _instance = new UserInfo();
            
            return _instance;
        }
    }

    //데이터가 없는 경우 초기값 세팅
    public void Init()
    {
        // Needs GameInfo loaded, since the achievement count, team count and version come from it.
        _stage = new EncodeInt(0);
        _bestStage = new EncodeInt(0);
        _bestInfiniteStage = new EncodeInt(0);
        _teamPointLevel = new EncodeInt(0);
        _teamPointTime = new EncodeFloat(0);
        _landMarkHpLevel = new EncodeInt(0);
        _landMarkDmgLevel = new EncodeInt(0);
        
        _money = new List<EncodeInt>();
        for (int i = 0; i < (int)MONEY_TYPE.COUNT; i++)
            _money.Add(new EncodeInt(0));

        _record = new List<EncodeInt>();
        for (int i = 0; i < (int)RECORD_TYPE.COUNT; i++)
            _record.Add(new EncodeInt(0));

        _achievementState = new List<bool>();
        for (int i = 0; i < GameInfo.I._achievementInfo.Count; i++)
            _achievementState.Add(false);
        
        _tutorialState = TUTORIAL_STATE.GAME;
        _homeTutorialType = HOME_TUTORIAL_TYPE.MOVE_HERO_SCENE;
        InitLanguage();
        
        _heroList = new List<HeroInfo>();
        _itemList = new List<ItemInfo>();
        _equipedHero = new List<EncodeInt>();
        _setLevel = new List<EncodeInt>();
        
        for (int i = 0; i < GameInfo.I._teamInfo.Count; i++)
            _setLevel.Add(new EncodeInt(-1));
        
        // Slots 0 to 2 hold heroes 0 to 2, which are also added to the hero list just below, so
        // every equipped index resolves in GetHeroInfo.
        for (int i = 0; i < 3; i++)
            _equipedHero.Add(new EncodeInt(i));

        for (int i = 0; i < 3; i++)
            AddNewHero(i);
        
        _userId = string.Empty;
        _userName = string.Empty;

        _shopInfo = new List<ShopInfo>();
        
        // Two shop slots: slot 0 draws from the best city's heroes, and slot 1 from owned heroes
        // not yet at max level. Refreshing them here needs _bestStage and the starting heroes set
        // above.
        for (int i = 0; i < 2; i++)
        {
            ShopInfo info = new ShopInfo();
            info.heroIndex = new EncodeInt(-1);
            info.buyCount = new EncodeInt(0);
            info.refreshTime = null;
            
            _shopInfo.Add(info);
            
            RefreshShopHero(i);
        }
        
        _adTime = new List<string>();
        
        for (int i = 0; i < (int)AD_TIME_TYPE.COUNT; i++)
            _adTime.Add(string.Empty);

        _brokenItem = new EncodeInt(-1);
        // Stamping the current version makes Check a no-op for a new save.
        _version = GameInfo.I._baseValueInfo.version.Get();
    }

    public void Check()
    {
        //값이 같다면 처리하지 않는다.
        if (_version == GameInfo.I._baseValueInfo.version.Get())
            return;

        // Only saves from 1.0.0 or 1.0.1 are migrated: they get the infinite best stage and one
        // more record slot. Any other differing version keeps its old _version and is left
        // unchanged.
        switch (_version)
        {
            case "Ver 1.0.0":
            case "Ver 1.0.1":
                _bestInfiniteStage = new EncodeInt(0);
                _record.Add(new EncodeInt(0));

                _version = GameInfo.I._baseValueInfo.version.Get();
                break;
        }
    }

    /// <summary>
    /// Appends a hero with all levels and counts at zero, an empty injury time and no patrol city,
    /// and returns it so callers can adjust it.
    /// </summary>
    public HeroInfo AddNewHero(int heroIndex)
    {
        HeroInfo newHero = new HeroInfo();
        newHero.index = new EncodeInt(heroIndex);
        newHero.cardNum = new EncodeInt(0);
        newHero.level = new EncodeInt(0);
        newHero.medalNum = new EncodeInt(0);
        newHero.skillLevel = new EncodeInt(0);
        newHero.injuryTime = string.Empty;
        newHero.patrolTime = new EncodeFloat(0f);
        newHero.patrolCity = CITY_TYPE.NONE;

        _heroList.Add(newHero);

        return newHero;
    }
    
    /// <summary>
    /// Picks a new random hero for one shop slot and restarts that slot's timer and buy count.
    /// </summary>
    public void RefreshShopHero(int index)
    {
        List<int> heroIndexList = new List<int> ();

        if (index == 0)
        { 
            // 상점 무작위 영웅
            HeroCityInfo cityInfo = GameInfo.I._heroCityInfo[(int)GameInfo.I._cityInfo[_bestStage.Get()].cityType];

            for (int i = 0; i < cityInfo.heroIndex.Count; i++)
                heroIndexList.Add(cityInfo.heroIndex[i]);
        }
        else
        {
            // 돈 벌기 무작위 영웅
            for (int i = 0; i < _heroList.Count; i++)
            {
                // A hero is a candidate only while its level is below the number of card price
                // entries, which is the same test GetMaxHeroCount uses for max level.
                if (_heroList[i].level.Get() < GameInfo.I._cardPriceInfo.Count)
                {
                    heroIndexList.Add(_heroList[i].index.Get());
                }
            }
        }

        // With no candidates the slot keeps its hero, but the time and buy count below still
        // reset.
        if (heroIndexList.Count != 0)
        {
            // The slot's current hero is dropped from the pool when others exist, so a refresh
            // shows a different hero; with a single candidate the same hero can repeat.
            if (heroIndexList.Count != 1 && _shopInfo[index].heroIndex.Get() >= 0)
                heroIndexList.Remove(_shopInfo[index].heroIndex.Get());
            
            _shopInfo[index].heroIndex.Set(heroIndexList[UnityEngine.Random.Range(0, heroIndexList.Count)]);
        }
        
        _shopInfo[index].refreshTime = GetDateString();
        _shopInfo[index].buyCount.Set(0);
        
        heroIndexList.Clear();
    }

    //현재 날짜 문자열 리턴
    public string GetDateString()
    {
        // Builds year, month, day, hour, minute and second in local time, joined by commas with no
        // zero padding; GetDateSecond parses it back.
        DateTime now = DateTime.Now;
        return now.Year + "," + now.Month + "," + now.Day + "," + now.Hour + "," + now.Minute + "," + now.Second;
    }

    //현재 날짜 문자열과 비교하여 초 단위 리턴
    public int GetDateSecond(string value)
    {
        // An empty stamp counts as zero seconds elapsed.
        if (string.IsNullOrEmpty(value))
            return 0;
        
        string[] dateSplit = value.Split(',');
        // Expects exactly the six comma-separated fields that GetDateString writes; the difference
        // is truncated to whole seconds.
        DateTime refreshTime = new DateTime(int.Parse(dateSplit[0]), int.Parse(dateSplit[1]), int.Parse(dateSplit[2]), int.Parse(dateSplit[3]), int.Parse(dateSplit[4]), int.Parse(dateSplit[5]));
        return (int)(DateTime.Now - refreshTime).TotalSeconds;
    }

    //해당 영웅의 카드의 총 개수를 리턴
    public int GetHeroCardNum(int heroIndex)
    {
        HeroInfo heroInfo = GetHeroInfo(heroIndex);
        
        if (heroInfo == null)
            return 0;

        // Adds back the cards spent on each level already gained. At level 2 with 3 cards held and
        // needs of 2 and 4, the total is 9.
        int cardNum = heroInfo.cardNum.Get();

        for (int i = 0; i < heroInfo.level.Get(); i++)
            cardNum += GameInfo.I._cardPriceInfo[i].needCard.Get();

        return cardNum;
    }

    //해당 영웅의 메달 개수를 리턴
    public int GetHeroMedalNum(int heroIndex)
    {
        HeroInfo heroInfo = GetHeroInfo(heroIndex);
        
        if (heroInfo == null)
            return 0;

        // Works the same way as the card count: medals held plus each skill level's medal cost.
        // Skill level 1 with 5 held and a cost of 3 gives 8.
        int medalNum = heroInfo.medalNum.Get();

        for (int i = 0; i < heroInfo.skillLevel.Get(); i++)
            medalNum += GameInfo.I._skillPriceInfo[i].needMedal.Get();

        return medalNum;
    }

    //해당 영웅 인덱스의 정보를 리턴
    public HeroInfo GetHeroInfo(int heroIndex)
    {
        // Searches by the stored hero index, not by list position, and returns null when the hero
        // is not owned.
        for (int i = 0; i < _heroList.Count; i++)
        {
            if (_heroList[i].index.Get() == heroIndex)
                return _heroList[i];
        }

        return null;
    }

    public bool CheckEquipInjury()
    {
        for (int i = 0; i < _equipedHero.Count; i++)
        {
            // Any equipped hero with a non-empty injury time counts. Each equipped index must
            // resolve to an owned hero here, since the lookup result is used directly.
            if (!string.IsNullOrEmpty(GetHeroInfo(_equipedHero[i].Get()).injuryTime))
                return true;
        }

        return false;
    }

    //해당 영웅이 출전 중이면 true를 리턴
    public bool CheckEquip(int heroIndex)
    {
        for (int i = 0; i < _equipedHero.Count; i++)
        {
            if (_equipedHero[i].Get() == heroIndex)
                return true;
        }

        return false;
    }

    //출전 중인 영웅의 출전 순서를 리턴
    public int GetEquipIndex(int heroIndex)
    {
        for (int i = 0; i < _equipedHero.Count; i++)
        {
            if (heroIndex == _equipedHero[i].Get())
                return i;
        }

        return -1;
    }

    //새로운 무기를 뽑기 위한 무기 인덱스를 리턴
    public int GetItemIndex()
    {
        // Starts from every weapon index and then removes the ones already owned, leaving only
        // unowned weapons.
        List<int> itemIndexList = new List<int>();
        
        for (int i = 0; i < GameInfo.I._weaponInfo.Count; i++)
            itemIndexList.Add(GameInfo.I._weaponInfo[i].index.Get());
        
        for (int i = 0; i < _itemList.Count; i++)
            itemIndexList.Remove(_itemList[i].index.Get());
        
        //남은 무기가 여럿이면 부서진 무기를 리스트에서 제외
        if (_brokenItem.Get() != -1 && itemIndexList.Count > 1)
        {
            // The broken weapon is excluded, and its mark cleared, only when another choice
            // remains; with one weapon left it can be drawn again.
            itemIndexList.Remove(_brokenItem.Get());
            _brokenItem.Set(-1);
        }

        // Twenty random swaps with position 0 put a random element first. Only that element is
        // used, so the list must not be empty.
        for (int i = 0; i < 20; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, itemIndexList.Count);

            int tempIndex = itemIndexList[randomIndex];
            itemIndexList[randomIndex] = itemIndexList[0];
            itemIndexList[0] = tempIndex;
        }

        int index = itemIndexList[0];
        
        itemIndexList.Clear();
        
        return index;
    }
    
    //보유한 영웅 중 무작위 영웅 인덱스를 리턴
    public int GetPackageHeroIndex()
    {
        // Every owned hero is a candidate and is shuffled into position 0 the same way as in
        // GetItemIndex.
        List<int> heroIndexList = new List<int>();

        for (int i = 0; i < _heroList.Count; i++)
            heroIndexList.Add(_heroList[i].index.Get());
        
        for (int i = 0; i < 20; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, heroIndexList.Count);

            int tempIndex = heroIndexList[randomIndex];
            heroIndexList[randomIndex] = heroIndexList[0];
            heroIndexList[0] = tempIndex;
        }

        int index = heroIndexList[0];
        
        heroIndexList.Clear();
        
        return index;
    }
    
    //메달 보상을 위한 영웅 인덱스를 리턴
    public int GetRewardMedalIndex()
    {
        // 영웅 선택을 위한 랜덤 값
        int randomValue = UnityEngine.Random.Range(0, 100);
     
        // Each owned hero is weighted by how few medals it has.
        int maxCount = _heroList.Count;

        // 모든 영웅의 메달 수를 리스트에 담기
        List<WeightInfo> countList = new List<WeightInfo>();
        
        for (int i = 0; i < maxCount; i++)
        {
            WeightInfo info = new WeightInfo();
            info.index = _heroList[i].index.Get();
            info.num = _heroList[i].medalNum.Get();
            countList.Add(info);
        }
        
        // 영웅 별 메달 수에 따라 정렬
        countList.Sort(
            delegate (WeightInfo a, WeightInfo b)
            {
                // Sorting is ascending, so the hero with the fewest medals comes first and gets
                // the largest weight.
                return a.num.CompareTo(b.num);
            }
        );
            
        // 영웅 별 비율을 계산
        float baseWeight = 100 / maxCount;
        // The base above uses integer division. With 4 heroes: base 25, step 25/3 = 8.33 and start
        // 37.5, giving weights 37.5, 29.17, 20.83 and 12.5, which sum to 100.
        float subWeight = baseWeight / (maxCount - 1);
        float startWeight = baseWeight + baseWeight / 2;

        for (int i = 0; i < countList.Count; i++)
            countList[i].weight = startWeight - subWeight * i;

        // 비율에 따라 영웅을 체크
        float weightValue = 0;
        
        for (int i = 0; i < countList.Count; i++)
        {
            weightValue += countList[i].weight;       
            
            // Weights are summed in order, and the first hero whose running total reaches
            // randomValue (0 to 99) wins. With 3 heroes the weights 49.5, 33 and 16.5 give bounds
            // of 49.5, 82.5 and 99.
            if (randomValue <= weightValue)
                return countList[i].index;
        }

        // Reached only if the running total stays below randomValue, for example when truncation
        // leaves it under 99; the hero with the fewest medals is then returned.
        return countList[0].index;
    }
    
    //영웅 카드 보상을 위한 영웅 인덱스를 리턴
    public int GetRewardHeroIndex()
    {
        // 영웅 선택을 위한 랜덤 값
        int randomValue = UnityEngine.Random.Range(0, 100);

        // 도시의 모든 영웅의 카드 수를 리스트에 담기
        List<WeightInfo> countList = new List<WeightInfo> ();

        // Candidates are the heroes of the best stage's city, weighted by their total cards
        // including spent ones, with the same formula as GetRewardMedalIndex, so heroes with fewer
        // cards are favored.
        int cityIndex = (int)GameInfo.I._cityInfo[_bestStage.Get()].cityType;
        int maxCount = GameInfo.I._heroCityInfo[cityIndex].heroIndex.Count;
        
        for (int i = 0; i < maxCount; i++)
        {
            WeightInfo info = new WeightInfo();
            info.index = GameInfo.I._heroCityInfo[cityIndex].heroIndex[i];
            info.num = GetHeroCardNum(GameInfo.I._heroCityInfo[cityIndex].heroIndex[i]);
            countList.Add(info);
        }
        
        // 영웅 별 카드 수에 따라 정렬
        countList.Sort(
            delegate (WeightInfo a, WeightInfo b)
            {
                return a.num.CompareTo(b.num);
            }
        );
            
        // 영웅 별 비율을 계산
        float baseWeight = 100 / maxCount;
        float subWeight = baseWeight / (maxCount - 1);
        float startWeight = baseWeight + baseWeight / 2;

        for (int i = 0; i < countList.Count; i++)
            countList[i].weight = startWeight - subWeight * i;

        // 비율에 따라 영웅을 체크
        float weightValue = 0;
        
        for (int i = 0; i < countList.Count; i++)
        {
            weightValue += countList[i].weight;       
            
            if (randomValue <= weightValue)
                return countList[i].index;
        }

        return countList[0].index;
    }
    
    //(S) 등급이 아닌 무기들 중 무작위 무기의 인덱스를 리턴
    public int GetItemUpIndex()
    {
        // At least one weapon must be below S grade, because index 0 of the shuffled list is read;
        // CheckItemAllS reports when none is.
        List<int> itemIndex = new List<int>();
        
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].gradeType != GRADE_TYPE.S)
               itemIndex.Add(_itemList[i].index.Get()); 
        }
        
        for (int i = 0; i < 20; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, itemIndex.Count);

            int tempIndex = itemIndex[randomIndex];
            itemIndex[randomIndex] = itemIndex[0];
            itemIndex[0] = tempIndex;
        }

        int index = itemIndex[0];
        
        itemIndex.Clear();
        
        return index;
    }

    //모든 무기가 (S) 등급이면 true를 리턴
    public bool CheckItemAllS()
    {
        // An empty weapon list counts as all S.
        bool result = true;
        
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].gradeType != GRADE_TYPE.S)
            {
                result = false;
                break;
            }
        }

        return result;
    }
    
    //해당 인덱스의 무기 정보를 리턴
    public ItemInfo GetItemInfo(int index)
    {
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].index.Get() == index)
            {
                return _itemList[i];
            }
        }
        
        return null;
    }
    
    //value의 값이 소유한 화폐 값보다 낮거나 같으면 true를 리턴
    public bool CheckMoney(int value, MONEY_TYPE type)
    {
        return _money[(int)type].Get() >= value;
    }
    
    //클리어한 스테이지 갱신
    public void SetStage(int stage)
    {
        // A stage past the last city is ignored entirely, including the save.
        if (stage >= GameInfo.I._cityInfo.Count)
            return;
      
        // The stage being left is promoted to best before it is overwritten, so best trails the
        // current stage: moving from 4 to 5 with best 3 sets best to 4.
        if (_bestStage.Get() < _stage.Get())
        {
            _bestStage.Set(_stage.Get());
            SetRecord(_bestStage.Get(), RECORD_TYPE.STAGE_CLEAR);
        }

        GameSetting.I.prevStage = _stage.Get();
        _stage.Set(stage);

        //성공 또는 중복 플레이 여부
        GameSetting.I.isGameLose = false;
        
        Save();
    }
    
    //화폐를 value의 값만큼 sum
    public void SetMoney(int value, MONEY_TYPE type, bool isSkipGain = false)
    {
        // The money list is indexed by MONEY_TYPE, so it needs one entry per type, as Init
        // creates.
        _money[(int)type] += value;

        //습득한 값도 함께 계산
        if (isSkipGain == false)
            GameSetting.I.gainMoney[(int)type] += value;
    }
    
    //기록을 갱신
    public void SetRecord(int value, RECORD_TYPE type)
    {
        switch (type)
        {
            case RECORD_TYPE.STAGE_CLEAR:
            case RECORD_TYPE.WEAPON_NUM:
            case RECORD_TYPE.HERO_NUM:
            case RECORD_TYPE.INFINITE_STAGE:
                // These four types keep a maximum: a lower or equal value returns early and skips
                // the ranking and achievement checks. All other types accumulate.
                if (value <= _record[(int)type].Get())
                    return;
                
                _record[(int)type].Set(value);
                break;
            
            default:
                _record[(int)type] += value;
                break;
        }

        // Ranking and achievement updates follow every change, but both do nothing unless the game
        // center is ready and logged in.
        SetRanking((int)type);
        CheckAchievement((int)type);
    }

    //랭킹 등록
    void SetRanking(int type)
    {
        if (NGameCenterManager.Instance.IsInit() == false || NGameCenterManager.Instance.IsLogin() == false)
            return;

        for (int i = 0; i < GameInfo.I._rankingInfo.Count; i++)
        {
            // Only the first ranking entry matching the type is submitted.
            if (GameInfo.I._rankingInfo[i].type == type)
            {
                //best stage는 한 번 더하므로 0보다 1 더해줌
                NGameCenterManager.Instance.SubmitScore(GameInfo.I._rankingInfo[i].id, type == 4 ? _record[type].Get() : _record[type].Get() + 1);
                break;
            }
        }
    }

    //업적 체크
    void CheckAchievement(int type)
    {
        if (NGameCenterManager.Instance.IsInit() == false || NGameCenterManager.Instance.IsLogin() == false)
            return;
        
        for (int i = 0; i < GameInfo.I._achievementInfo.Count; i++)
        {
            // At most one achievement unlocks per call, namely the first locked one whose
            // condition the record meets; any others wait for a later record change.
            if (GameInfo.I._achievementInfo[i].type == type &&
                _record[type].Get() >= GameInfo.I._achievementInfo[i].condition &&
                _achievementState[i] == false)
            {
                _achievementState[i] = true;
                NGameCenterManager.Instance.AchievementUnLock(GameInfo.I._achievementInfo[i].id);
                // Saved right away so the unlocked flag persists.
                Save();
                break;
            }
        }
    }

    //해금된 영웅 카드 취소
    public void NewHeroCancel()
    {
        for (int i = 0; i < _heroList.Count; i++)
        {
            // Only the VIEW marker is cleared; heroes still marked NEW keep it.
            if (_heroList[i].newState == NEW_STATE_TYPE.VIEW)
                _heroList[i].newState = NEW_STATE_TYPE.NONE;
        }
    }

    public void InitLanguage()
    {
        // Maps the device language to a supported one, with English for anything unlisted.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                _language = LANGUAGE.KOREAN;
                break;
            
            case SystemLanguage.English:
                _language = LANGUAGE.ENGLISH;
                break;
            
            case SystemLanguage.Japanese:
                _language = LANGUAGE.JAPANESE;
                break;
            
            case SystemLanguage.Spanish:
                _language = LANGUAGE.SPANISH;
                break;
            
            case SystemLanguage.Indonesian:
                _language = LANGUAGE.INDONESIAN;
                break;
            
            case SystemLanguage.ChineseSimplified:
                _language = LANGUAGE.SCHINESE;
                break;
            
            default :
                _language = LANGUAGE.ENGLISH;
                break;
        }
    }

    //팝업이나 가방에서 보상받기 데이터 처리
    public void SetRewardData(REWARD_TYPE rewardType, int num, int index = -1)
    {
        HeroInfo heroInfo;

        switch (rewardType)
        {
            case REWARD_TYPE.GOLD:
                SetMoney(num, MONEY_TYPE.GOLD);
                SetRecord(num, RECORD_TYPE.GOLD_GAIN);
                break;
            
            case REWARD_TYPE.POTION:
                SetMoney(num, MONEY_TYPE.POTION);
                break;

            case REWARD_TYPE.RUBY:
                SetMoney(num, MONEY_TYPE.RUBY);
                break;
                
            case REWARD_TYPE.CHIP:
                SetMoney(num, MONEY_TYPE.CHIP);
                SetRecord(num, RECORD_TYPE.CHIP_GAIN);
                break;

            case REWARD_TYPE.TICKET:
                SetMoney(num, MONEY_TYPE.TICKET);
                break;

            case REWARD_TYPE.HERO:
                // Here index is the hero index; money rewards ignore it.
                heroInfo = GetHeroInfo(index);

                if (heroInfo == null)
                {
                    //새로운 영웅 추가
                    heroInfo = AddNewHero(index);
                    heroInfo.newState = NEW_STATE_TYPE.NEW;

                    // The first card unlocks the hero, so only num - 1 are stored: a reward of 3
                    // cards leaves cardNum at 2.
                    if (num > 1)
                        heroInfo.cardNum += num - 1;
                
                    // The hero count record is the owned hero count after adding.
                    SetRecord(_heroList.Count, RECORD_TYPE.HERO_NUM);
                }
                else
                {
                    //보상받기의 경우 카드 처리
                    heroInfo.cardNum += num;
                }
                break;

            case REWARD_TYPE.MEDAL:
                // The hero must already be owned, since the result is used without a null check.
                heroInfo = GetHeroInfo(index);
                heroInfo.medalNum += num;
                break;
        }
        
        // Every reward ends in a save, whatever its type.
        Save();
    }

    //만렙인 영웅의 수를 리턴
    public int GetMaxHeroCount()
    {
        int maxCount = 0;
        
        for (int i = 0; i < _heroList.Count; i++)
        {
            // A level equal to or past the card price table length counts as max.
            if (_heroList[i].level.Get() >= GameInfo.I._cardPriceInfo.Count)
                maxCount++;
        }

        return maxCount;
    }

    //만렙이 아닌 영웅 인덱스를 리턴
    public int GetShortHero()
    {
        for (int i = 0; i < _heroList.Count; i++)
        {
            // Returns the first such hero in list order, not a random one, and -1 when all are
            // maxed.
            if (_heroList[i].level.Get() < GameInfo.I._cardPriceInfo.Count)
                return _heroList[i].index.Get();
        }
        
        return -1;
    }
}
