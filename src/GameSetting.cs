/*
 * Keeps session-wide game flags and small helpers for formatting numbers and times, picking
 * objects under the pointer and setting depth. LoginHandler runs after a Game Center login. For a
 * player with no stored id it checks iCloud, and when the cloud save shows more play time it asks
 * whether to load it. The decrypted save is kept in cloudData until OnCloudDataLoad or
 * OnCloudDataDelete answers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using MiniJSON;

public class InfiniteInfo
{
	public int mana;
	public List<int> heroHealth;
	public int landMarkHealth;
}

public class GameSetting {
	public EncodeInt infiniteLevel = new EncodeInt(-1);

	static GameSetting _instance = null;
	public bool isGamePause;
	public bool isGameClear;
	public bool isGameOver;
	public bool isGameLose;
	public bool isBuff;
	public List<int> gainMoney = new List<int>();
	public List<string> exchangedPrice = new List<string>();
	public int prevStage = -1;
	public int infiniteStage;
	public bool isReTutorial;
	public InfiniteInfo infiniteInfo = null;

	public static GameSetting I {
		get {
			if (_instance == null) _instance = new GameSetting();
			return _instance;
		}
	}
	
	//숫자 1000단위로 끊어 표시	
	public string GetCommaNum(int num) {
		string value = string.Empty + num;		
		char[] chars = value.ToCharArray();
	 	string retvalue = string.Empty;

		for(int i=0; i<chars.Length; i++) {
			retvalue += chars[i];
			// A comma follows any digit that has a multiple of three digits after it, except the
			// last digit. Example: 1234567 gets commas after 1 and 4, giving 1,234,567.
			if((chars.Length-i-1)%3 == 0 && i != chars.Length-1)
				retvalue += ",";
		}
		return retvalue;
	}
	
	string cloudData;
	public void LoginHandler(bool success) {
		if(success) {		
			NGameCenterManager.Instance.GetUserInfo((id, name) => {
				// The stored id is checked before the assignment below overwrites it, so the cloud
				// prompt only applies to a player who had no id yet.
				if(UserInfo.I._userId == null || UserInfo.I._userId == string.Empty) {
					NGameCenterManager.Instance.CheckICloud(state => {
						if(state) {
							NGameCenterManager.Instance.CloudLoadGameData(data => {
								if(!string.IsNullOrEmpty(data) && !data.Equals("fail")) {
									cloudData = O2Util.Decrypt("GAMEDATA", data, 0);
									// The save holds user data and time data joined by '|';
									// anything else is ignored.
									var split = cloudData.Split('|');
									if(split.Length != 2) return;						
									var timeInfo = MomoJson.ParseJSONObject<TimeInfo>(Json.Deserialize(split[1]));
									// The prompt appears only when the cloud save has more play
									// time than the local data.
									if(timeInfo._playTime > TimeInfo.I._playTime) {
										// 팝업 띄운다
										var popup = PopupManager.I.LoadPopup();						
										popup.GetComponent<Popup>().Init(TextInfo.I.GetText(38), TextInfo.I.GetText(39), TEXT.CANCEL, TEXT.OK, OnCloudDataLoad, OnCloudDataDelete, 100, MONEY_TYPE.NONE, 0);
										var home = GameObject.FindObjectOfType<Home>();
										if(home != null)
											home.ScrollDisable();									
									}
								}
							});
						}
					});
				}

				UserInfo.I._userId = id;
				UserInfo.I._userName = name;
			});
		}			
	}
	
	void OnCloudDataLoad() {
		// Rebuilds user and time data from the stored save, then reloads the Title scene so
		// everything starts from the new data.
		var split = cloudData.Split('|');
		UserInfo.Create(split[0]);
		TimeInfo.Create(split[1]);
		cloudData = null;
		PopupManager.I.Clear();
		var home = GameObject.FindObjectOfType<Home>();
		if(home != null)
			home.Release();
		SceneManager.LoadScene("Title");
	}

	void OnCloudDataDelete() {
		// Deletes the cloud save and re-enables the Home scroll that was disabled when the prompt
		// opened.
		NGameCenterManager.Instance.CloudDeleteGamedata();
		var home = GameObject.FindObjectOfType<Home>();
		if(home != null)
			home.ScrollEnable();
	}
	
	public string GetZeroNum(int num) {
		if(num < 10) {
			return "0" + num;
		} else {
			return num.ToString();
		}
	}
	
	public bool CheckCollision( ref RaycastHit hit, string name ) {
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Casts up to 1000 units from the main camera through the pointer. The collider name only
		// needs to contain name.
		if (Physics.Raycast(ray, out hit, 1000) && hit.collider.name.Contains(name))
			return true;
		return false;
	}
	
	//시간 변환
	public string GetTimeText(float time, bool isHideHour = false) {
		// Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05, or as
		// 02:05 with isHideHour. Hours of 100 or more keep all their digits.
		int hour = (int)(time/3600);
		int min=(int)((time/60)%60);
		int sec=(int)(time%60);
		string hourText = hour.ToString();
		string minText = min.ToString();
		string secText = sec.ToString();
		
		if(hourText.Length == 1)
			hourText = hourText.Insert(0,"0");
		if(minText.Length == 1) 
			minText = minText.Insert(0,"0");
		if(secText.Length == 1)
			secText = secText.Insert(0,"0");
		
		if(isHideHour)
			return minText + ":" + secText;
		else 
			return hourText + ":" + minText + ":" + secText;
	}
	
	public string GetCleanValue(float value) {
		// Truncates to two decimals rather than rounding: 3.456 becomes 3.45, and whole values
		// like 5.0 print as 5.
		if(value * 100 % 100 == 0)
			return ((int)value) + string.Empty;
		return ((int) (value * 100) / 100f) + string.Empty;
	}
	
	public void SetDepth(Transform tr) {
		var pos = tr.localPosition;
		// Depth follows height: y 500 gives z -2, and each 640 units higher adds 1, so lower
		// objects get a smaller z.
		pos.z = -2 + (-500 + pos.y)/640;
		tr.localPosition = pos;
	}
}
