/*
 * Hides every effect in Start. On an InteriorEffect event it then shows the effect for the given
 * interior type at the given position and resets the new-mission setting.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteriorAfterEffect : GameEventHandler {

	void Awake()
	{
		RegisterGameEvent(GameEventType.InteriorEffect);
	}

	public List<GameObject> EffectList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		foreach(GameObject t in EffectList)
			t.SetActive(false);
	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge)
	{
		if(ge.event_type == GameEventType.InteriorEffect)
		{
			//타입. x좌표, y좌표
			InteriorType type = ge.ReadEnum<InteriorType>();
			int x = ge.ReadInt();
			float y = ge.ReadFloat();

			// The enum value is used directly as the list index, so EffectList must follow
			// InteriorType order. The event must carry the type, an int x and a float y, read in
			// that order.
			EffectList[(int)type].SetActive(true);
			EffectList[(int)type].transform.localPosition = new Vector3(x, y, 0.0f);
			//미션업데이트는 InGame_InteriorMenu.cs 의 ClearInteriors()에서 한다.
			DataManager.GetData.commonInfo.SettingNewMission(false);
		}
	}
}
