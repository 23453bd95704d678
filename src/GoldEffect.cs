/*
 * Shows an incoming gold amount and hides itself one second after each enable. The SendGold event
 * writes the formatted amount to Label_Num, and OnEnable starts the one-second Action timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gold effect.
/// </summary>
public class GoldEffect : GameEventHandler {

	public UILabel Label_Num;
	public Animator _ani;
	void Awake()
	{
		RegisterGameEvent(GameEventType.SendGold);
	}

    void OnEnable()
    {
        StopCoroutine(Action());

        // The timer is started only while the object is active in the hierarchy, because
        // coroutines cannot run on an inactive object.
        if (gameObject.activeInHierarchy == true)
            StartCoroutine(Action());
    }

	public override void HandleGameEvent(GameEvent ge)
	{
		if(ge.event_type == GameEventType.SendGold)
		{
			int gold = ge.ReadInt();
			Label_Num.text = ConvertTool.Instance.ConvertGold(gold);
		}
	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

    void End()
    {
        gameObject.SetActive(false);
    }

    IEnumerator Action()
    {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
    }
}
