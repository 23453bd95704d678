/*
 * Creates, shows and hides UI windows named by PrefabName in response to View_UI and Close_UI
 * events, and holds static popup flags. GetObject makes each window on first use and caches it in
 * objectDict. Windows for enum values below 100 go under the field of this class named after the
 * value, and all others go under UI_BaseParent. ViewUI records each window once in stackWindows
 * and publishes it to the static LoadobjectDict for GetUIObject. CloseUI hides a fixed set of
 * windows directly and otherwise closes nested popups or pops the top of the window stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIController : GameEventHandler 
{  
	/// <summary>
	/// These statics are shared by every instance and outlive a scene. In this class they are only
	/// cleared, and CloseUI reads them to decide which nested popup to hide.
	/// </summary>
	public static bool isCurrentDeathScene = false;
	public static bool isCurrentLostPoop = false;
	public static bool isResultBox = false;
	public static bool isUnityAds = false;
	public static bool isPopup_AD = false;
	public static bool isLevelUp = false;
	public static bool isOption = false;
	public static bool isLanguage = false;

	public GameObject UI_BaseParent;
	//current UI State
	private GameState currentState;
	private bool isIntroEnd;
	/// <summary>
	/// objectDict holds the instances this controller created. The static LoadobjectDict is
	/// refreshed from it each time a window is viewed.
	/// </summary>
	private Dictionary<PrefabName,GameObject> objectDict = new Dictionary<PrefabName, GameObject>();
    public static Dictionary<PrefabName, GameObject> LoadobjectDict = new Dictionary<PrefabName, GameObject>();
	/// <summary>
	/// Windows in the order they were first viewed. A name is never added twice, and CloseUI
	/// removes names only from the end.
	/// </summary>
	private List<PrefabName> stackWindows = new List<PrefabName>();

	void Awake()
	{
		RegisterGameEvent(GameEventType.View_UI);
		RegisterGameEvent(GameEventType.Close_UI);

        RegisterGameEvent(GameEventType.View_Welcome);
        RegisterGameEvent(GameEventType.View_Rate);
		RegisterGameEvent(GameEventType.View_UnityAd);
	}

	void Start()
	{
		currentState = GameState.Invalid;
        GameServiceManager gsm = GameServiceManager.Instance;

        // The login result is not acted on.
        gsm.Login((bool isSuccess) =>
        {
            if (!isSuccess)
            {
            }
        });
    }


	public override void OnDestroy()
	{
        UnregisterGameEvent();
		base.StopAllCoroutines();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge)
	{   
		switch(ge.event_type)
		{
            // The GameController state is written directly, bypassing SetState, so
            // GameController.m_prevState is not updated.
            case GameEventType.View_UI:
				//인게임에서는 UI가 없음으로 다른 팝업 이벤트 발생
				GameController.Instance.m_currentState = GameController.InGameState.View_UI;

                PrefabName v = ge.ReadEnum<PrefabName>();
                ViewUI(v);
                //소리재생 : 팝업창 열림.
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
                    
                break;
            case GameEventType.Close_UI:
				GameController.Instance.m_currentState = GameController.InGameState.None;

                PrefabName name = ge.ReadEnum<PrefabName>();
                CloseUI(name);
                //소리재생 : 팝업창 닫힘.
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_cancel");
                
                break;

            case GameEventType.View_Welcome:
				GameController.Instance.m_currentState = GameController.InGameState.View_UI;
                PrefabName welcome = PrefabName.Lobby_Popup_Welcome;
                ViewUI(welcome);
                break;

            case GameEventType.View_Rate:
                break;
			case GameEventType.View_UnityAd:
				// Counts one watched ad toward the watchads mission and clears isUnityAds, which
				// lets TouchController.Touch_Close send Close_UI again.
				DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.watchads, 1);
				isUnityAds = false;
				//아이템받는 소리 재생.
				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_item");
				break;
        }
    }


    

	///새로운 UI추가될때마다 꼭 Enum값으로 추가해줄것!
	//외부에서 PrefabName을 추가할 때는 100번이후
    public GameObject GetObject(PrefabName _name)
    {

        // Values below 100 find their parent by reflection: the public field of this class whose
        // name equals the enum name. For example, a value UI_Main looks for a public GameObject
        // field named UI_Main. If no field matches and nothing is cached, null is returned.
        if ((int)_name < 100)
        {
            System.Reflection.FieldInfo[] fields = this.GetType().GetFields();
            GameObject returnObj = null;
            for (int i = 0; i < fields.Length; i++)
            {
                //값 확인
                if (_name.ToString().Equals(fields[i].Name))
                {
                    returnObj = fields[i].GetValue(this) as GameObject;
                    break;
                }
            }
			if(returnObj==null)
			{
				
			}
            // The prefab is instantiated only once per name. Later calls reuse the cached instance
            // and only reset its local position to zero.
            if (returnObj != null && !objectDict.ContainsKey(_name))
            {
                objectDict.Add(_name, NGUITools.AddChild(returnObj, MonoSingleton<AssetBundleManager>.Instance.Load_Prefab(_name)));
            }

            if (objectDict.ContainsKey(_name))
            {
                objectDict[_name].transform.localPosition = Vector3.zero;
                return objectDict[_name];
            }

            return null;
        }
        else
        {
            // Values of 100 and above are placed under UI_BaseParent instead of a named field.
            if (!objectDict.ContainsKey(_name)  && !objectDict.ContainsValue(MonoSingleton<AssetBundleManager>.Instance.Load_Prefab(_name)))
            {
                objectDict.Add(_name, NGUITools.AddChild(UI_BaseParent, MonoSingleton<AssetBundleManager>.Instance.Load_Prefab(_name)));
            }
            if (objectDict.ContainsKey(_name))
            {
                objectDict[_name].transform.localPosition = Vector3.zero;
                return objectDict[_name];
            }

            return null;
        }        
    }


    public static GameObject GetUIObject(PrefabName _name)
    {
        GameObject getobj = null;
        LoadobjectDict.TryGetValue(_name, out getobj);

        return getobj;
    }

    void ViewUI(PrefabName _name)
    {
		//생성되지 않았으면 오브젝트 생성
		if(!stackWindows.Contains(_name))
		{
			stackWindows.Add(_name);
			// On the first view the window is created through GetObject and then activated. Later
			// views reactivate the cached object from objectDict.
			GetObject(stackWindows[stackWindows.Count-1]).SetActive(true);
		}
		else
		{
			// objectDict is indexed directly here, which relies on the window having been created
			// on its first view.
			objectDict[_name].SetActive(true);
		}

        // Registers the window for GetUIObject; a controller made by a new scene load replaces the old entry.
        LoadobjectDict[_name] = objectDict[_name];
    }

    void CloseUI(PrefabName _name)
	{
        // These windows are hidden without touching stackWindows, so they stay listed there and a
        // later ViewUI only reactivates them.
        if (_name == PrefabName.InGame_Result)
        {
            //팝업창 무조건닫힘
            GetObject(_name).SetActive(false);
            
            return;
        }
        else if(_name == PrefabName.Lobby_Popup_Welcome)
        {
            GetObject(_name).SetActive(false);
            
            return;
        }
		else if(_name == PrefabName.Lobby_Popup_Option)
		{
            GetObject(_name).SetActive(false);
            
			return;
		}
		else if(_name == PrefabName.InGame_Popup_ImportCall)
		{
            GetObject(_name).SetActive(false);
            
			return;
		}
        else if(_name == PrefabName.Lobby_Popup_AD_Reward)
        {
            GetObject(_name).SetActive(false);

            return;
        }
        else if (_name == PrefabName.UI_Intro)
        {
            // Closing the intro marks it as ended and opens the main UI right away.
            isIntroEnd = true;

            GetObject(_name).SetActive(false);
            ViewUI(PrefabName.UI_Main);
            return;
        }
        else if(_name == PrefabName.Popup_AD)
        {
            GetObject(_name).SetActive(false);
            return;
        }
        else if (_name == PrefabName.Lobby_Popup_Promoted)
        {
            GetObject(_name).SetActive(false);
            return;
        }
        else if(_name == PrefabName.StageMap)
        {
            GetObject(_name).SetActive(false);
            return;
        }

        //그외에 뒤로가기 버튼으로 닫힐 경우
        if (stackWindows[stackWindows.Count - 1] == PrefabName.Lobby_Popup_Welcome)
        {
			// From here on, the top of the stack decides what closes, not _name, and the stack
			// must not be empty. A welcome window on top clears the TouchController flag so
			// touches can leave the lobby again.
			TouchController.Instance.isWelcome = false;
        }
		else if( stackWindows[stackWindows.Count-1] == PrefabName.StageMap )
		{
			// If a call popup is open over the stage map, only that popup is hidden and the map
			// stays on the stack.
			if(StageManager.Instance.isPopup)
			{
				GetObject(PrefabName.InGame_Popup_ImportCall).SetActive(false);
				StageManager.Instance.isPopup = false;
				return;
			}
		}
		else if( stackWindows[stackWindows.Count-1] == PrefabName.InGame_Result )
		{
            // On the result window, the box popup and then the promotion popup are closed first,
            // one per call, before the result itself.
            if(isResultBox)
            {
                GetObject(PrefabName.InGame_Popup_ImportCall).SetActive(false);
                isResultBox = false;
                return;
            }
			else if(isLevelUp)
			{
				GetObject(PrefabName.Lobby_Popup_Promoted).SetActive(false);
				isLevelUp = false;
				return;
			}
		}
		else if (stackWindows[stackWindows.Count - 1] == PrefabName.Popup_AD && TouchController.Instance.isMembership)
		{
			TouchController.Instance.isMembership = false;
			GetObject(PrefabName.Popup_AD).SetActive(false);
			return;
		}

        // Option and language popups are hidden this way only while their flag is set and they are
        // on top. Otherwise they are popped like any other window.
        if(isOption && stackWindows[stackWindows.Count - 1] == PrefabName.Lobby_Popup_Option)
        {
            isOption = false;
            GetObject(PrefabName.Lobby_Popup_Option).SetActive(false);
            return;
        }

		if(isLanguage && stackWindows[stackWindows.Count-1] == PrefabName.Lobby_Popup_Language)
		{
			isLanguage = false;
			GetObject(PrefabName.Lobby_Popup_Language).SetActive(false);
			return;
		}

        // The ad reward popup is hidden but left on the stack.
        if( stackWindows[stackWindows.Count-1] == PrefabName.Lobby_Popup_AD_Reward)
        {
            GetObject(PrefabName.Lobby_Popup_AD_Reward).SetActive(false);
            return;
        }
            

        // Default case: hide the top window and pop it from the stack.
        GetObject(stackWindows[stackWindows.Count-1]).SetActive(false);    
		stackWindows.RemoveAt(stackWindows.Count-1);


		if(_name == PrefabName.StageMap)
		{
			GameController.Instance.m_currentState = GameController.InGameState.None;
		}
	}
}
