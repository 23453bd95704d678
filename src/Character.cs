/*
 * Controls one NPC that drifts left with the background speed, is hit by the player and gets
 * knocked away for a coin reward. A trigger hit from the player moves it from Ready to Clash.
 * OnTouchChara then sets NotClash, hands the rigidbody to physics, applies a random force chosen
 * by the player's speed tier and starts a spin coroutine. It also credits coins and a KILL
 * achievement. SpinStart hides the NPC and asks the CharacterManager for the next one once it
 * falls to y −360; the Dead_Character and Reset_Character events end or restart it, and GameReset
 * re-runs OnEnable to restore transforms and animation.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class Character : GameEventHandler
{
	public GaugeState m_GaugeState;

	public CharaState prevState;
	/// <summary>
	/// Update and OnTouchChara branch on this; SetState saves the old value in prevState before
	/// overwriting.
	/// </summary>
	public CharaState State;

	public GaugeSpeedType m_GaugeSpeed;
	public NPCType m_npcType;
	public SpinState m_SpinType;

	public int charaType;

	public UISprite bodySprite;
	public GameObject Gold;

	public GameObject SpineObject;
	/// <summary>
	/// Assigned only in ChangeChara; until then ChangeSpineAni's calls throw and are caught, so
	/// nothing animates.
	/// </summary>
	SkeletonAnimation _SpineAni;

	public UIProgressBar touchGauge;

	public Animator _ani;
	public Camera SlowCamera;

	float deleteTime = 2.0f;
	public Transform Label_Bad;
	public Transform Label_Good;
	public Transform Label_GREAT;
	public Transform Label_Perfect;
	public Transform Label_Insane;

	public Transform UI_Character;
	public Transform Parent_Character;
	public Transform FX_Hit;

	public BoxCollider CheckBox;

	private void Awake()
	{
		RegisterGameEvent(GameEventType.Dead_Character);
		RegisterGameEvent(GameEventType.Reset_Character);
		RegisterGameEvent(GameEventType.Touched);

		State = CharaState.Idle;
		m_GaugeState = GaugeState.NONE;
	}

	/// <summary>
	/// Stops coroutines and makes the rigidbody kinematic without gravity so it moves only by
	/// Translate. SetCharacter then restores the transforms and sets Ready, and the gauge and gold
	/// are hidden; GameReset calls this directly.
	/// </summary>
	public virtual void OnEnable()
	{
		_ani = GetComponent<Animator>();
		StopAllCoroutines();
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().useGravity = false;

		CheckBox = GetComponent<BoxCollider>();

		SetCharacter();
		touchGauge.Set(0, true);
		touchGauge.gameObject.SetActive(false);
		Gold.gameObject.SetActive(false);

		ChangeSpineAni("move", true);

	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

	void Update()
	{
		// In Clash the NPC moves left at the full background speed per second.
		if (State == CharaState.Clash)
			Parent_Character.transform.Translate(-EventSingleton<BGManager>.Instance.speed * Time.deltaTime, 0, 0);
		else if (State == CharaState.Ready)
		{
			float npc_speed = 0f;
			// Ready scales movement by min(speed / 6, 1): speed 3 gives factor 0.5 and 1.5 units
			// per second, while speed 6 or more moves at full speed. Other states do not
			// translate.
			if (EventSingleton<BGManager>.Instance.speed / 6.0f > 1.0f)
				npc_speed = 1;
			else
				npc_speed = EventSingleton<BGManager>.Instance.speed / 6.0f;


			Parent_Character.transform.Translate(-EventSingleton<BGManager>.Instance.speed * Time.deltaTime * npc_speed, 0, 0);
		}
	}

	public override void HandleGameEvent(GameEvent ge)
	{
		switch (ge.event_type)
		{
			case GameEventType.Dead_Character:
				SetState(CharaState.GameEnd);
				GameEnd();
				break;
			case GameEventType.Reset_Character:
				SetState(CharaState.Idle);
				GameReset();
				break;
		    case GameEventType.Touched:
		        break;
		}
	}

	public void SetCharacter()
	{
		// Ready lets Update start moving the NPC and lets OnTriggerEnter accept a player hit.
		SetState(CharaState.Ready);

		transform.localScale = new Vector3(2.1f, 2.1f, 1f);
		transform.localPosition = new Vector3(0, 0, 0);
		transform.localRotation = Quaternion.identity;

		UI_Character.localScale = new Vector3(1, 1, 1);
		UI_Character.localPosition = new Vector3(0, 0, 0);
		UI_Character.localRotation = Quaternion.identity;

		// Children are addressed by index, so child 0 and child 1 must keep this order in the
		// prefab.
		transform.GetChild(0).transform.localPosition = new Vector3(0, -110, 0);
		transform.GetChild(0).transform.localRotation = Quaternion.identity;

		transform.GetChild(1).localPosition = new Vector3(0, -115, 0);
		transform.GetChild(1).localRotation = Quaternion.identity;

		UI_Character.GetChild(0).gameObject.SetActive(true);
		UI_Character.GetChild(0).GetChild(0).gameObject.SetActive(true);
		UI_Character.GetChild(0).GetChild(1).gameObject.SetActive(true);
	}

	public void ChangeChara()
	{
		// For example, charaType 3 loads "Prefabs/npc3" from Resources; the first child of
		// SpineObject is then taken as the skeleton.
		string bodypath = "Prefabs/npc" + charaType.ToString();

		NGUITools.AddChild(SpineObject, Resources.Load(bodypath) as GameObject);
		_SpineAni = SpineObject.transform.GetChild(0).GetComponent<SkeletonAnimation>();
	}

	public void SettingCheckBox()
	{

		switch (m_GaugeSpeed)
		{
			case GaugeSpeedType.FAST:
				CheckBox.size = new Vector3(300f * (1f / CommonInfo.FastValue), 200f, 1);
				break;
			case GaugeSpeedType.NORMAL:
				CheckBox.size = new Vector3(300f * (1f / CommonInfo.NormalValue), 200f, 1);
				break;
			case GaugeSpeedType.SLOW:
				CheckBox.size = new Vector3(300f * (1f / CommonInfo.SlowValue), 200f, 1);
				break;
		}
		CheckBox.size = new Vector3(200f, 200f, 1);
	}

	void SetState(CharaState _state)
	{
		prevState = State;
		State = _state;
	}

	IEnumerator SpinStart()
	{
		float spinSpeed = 0;
		if (m_SpinType == SpinState.RIGHT)
			spinSpeed = -1000f;
		else
			spinSpeed = 1000f;

		spinSpeed = -1000f;

		// Each end of frame the NPC rotates by spinSpeed degrees per second while it is right of x
		// −1280; reaching y ≤ −360 first hides it and requests the next NPC, and leaving past x
		// −1280 ends the loop without those calls.
		while (transform.localPosition.x > -1280)
		{
			yield return new WaitForEndOfFrame();
			transform.Rotate(new Vector3(0, 0, transform.localRotation.z + spinSpeed * Time.deltaTime), Space.Self);

			var position = transform.localPosition;
			if (position.y <= -360)
			{
				CharaDestroy();
				EventSingleton<CharacterManager>.Instance.NextNpcLoad();
				break;
			}
		}
	}

	IEnumerator CameraControll()
	{
		// Each clashing frame shrinks the main camera's orthographic size by 1/60, clamped to
		// [0.75, 1]; from 1 it reaches 0.75 after 15 frames.
		const float CameraSpeed = 1 / 60f;

		while (true)
		{
			yield return new WaitForEndOfFrame();

			if (State == CharaState.Clash)
			{
				Camera.main.orthographicSize -= CameraSpeed;
			}

			if (Camera.main.orthographicSize < 0.75f)
				Camera.main.orthographicSize = 0.75f;

			if (Camera.main.orthographicSize > 1)
				Camera.main.orthographicSize = 1f;
		}

	}

	IEnumerator GaugeFalse()
	{
		// Hides the whole character UI 0.3 seconds after starting.
		yield return new WaitForSeconds(0.3f);

		UI_Character.gameObject.SetActive(false);
	}

	public void OnTouchChara()
	{
		// Only a clashing NPC can be knocked; switching to NotClash at once keeps a second call
		// from paying the reward again.
		if (State != CharaState.Clash)
			return;

		SetState(CharaState.NotClash);

		// Turning the hit effect off and on re-enables it from the start, even if it was still
		// active.
		FX_Hit.gameObject.SetActive(false);
		FX_Hit.gameObject.SetActive(true);

		FX_Hit.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - 30f, gameObject.transform.localPosition.y - 100, 0);

		// The body leaves kinematic mode so the force below and gravity move it.
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;

		SpeedType _speedType = EventSingleton<Player>.Instance.m_SpeedState;

		float spinValue1 = 0;
		float spinValue2 = 0;
		float spinValue3 = 0;
		float spinValue4 = 0;

		// The first pair bounds the random x force and the second pair bounds y; FAST, for
		// example, picks x between −180 and −120 and y between 180 and 240. A tier not listed
		// leaves all four at 0, so no force is applied.
		switch (_speedType)
		{
			case SpeedType.SLOW:
				m_SpinType = SpinState.RIGHT;
				spinValue1 = 120f;
				spinValue2 = 180;

				spinValue3 = 0;
				spinValue4 = 60f;

				break;
			case SpeedType.NORMAL:
				m_SpinType = SpinState.RIGHT;
				spinValue1 = -180;
				spinValue2 = -120f;

				spinValue3 = 0;
				spinValue4 = 60f;
				break;
			case SpeedType.FAST:
				m_SpinType = SpinState.RIGHT;
				spinValue1 = -180;
				spinValue2 = -120f;

				spinValue3 = 180;
				spinValue4 = 240f;
				break;
			case SpeedType.VERYFAST:
				m_SpinType = SpinState.RIGHT;
				spinValue1 = -360;
				spinValue2 = -240f;

				spinValue3 = 120f;
				spinValue4 = 180f;
				break;
		}

		ChangeSpineAni("die", false);

		GetComponent<Rigidbody>().AddForce(new Vector3(
			UnityEngine.Random.Range(spinValue1, spinValue2), UnityEngine.Random.Range(spinValue3, spinValue4), 0));

		// Freezes the Animator while the body spins.
		_ani.speed = 0;

		StartCoroutine(SpinStart());

		Gold.gameObject.SetActive(true);

		Gold.GetComponent<Animator>().CrossFadeInFixedTime("ingame_npc_gold_get", 0);

		// Coins are npc_gold cast to int times gold_boost from the current city row; npc_gold 12.7
		// with gold_boost 3 gives 12 × 3 = 36.
		DataManager.GetData.commonInfo.InGameAddCoin((int)DataManager.GetData.commonInfo.GetCurrCityTable().npc_gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost);
		DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.KILL, 1);
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "coins");
	}

	/// <summary>
	/// Returns to Idle and deactivates the NPC, its UI and gold without destroying them.
	/// </summary>
	private void CharaDestroy()
	{
		SetState(CharaState.Idle);
		transform.gameObject.SetActive(false);
		UI_Character.gameObject.SetActive(false);
		Gold.gameObject.SetActive(false);
	}

	private void GameEnd()
	{
		StopAllCoroutines();
		UI_Character.GetChild(0).gameObject.SetActive(false);
		transform.localRotation = new Quaternion(0, 180f, 0, 0);
		// For charaType 1 the shutter sound plays only when the parent's local x lies within
		// [−1600, 100].
		if (charaType == 1)
		{
			if (gameObject.transform.parent.transform.localPosition.x >= -1600f)
			{
				if (gameObject.transform.parent.transform.localPosition.x <= 100f)
				{
					NJUtil.SendGameEvent(GameEventType.PlaySound, null, "camera_shutter");
				}
			}
		}
	}

	public void GameReset()
	{

		SetState(CharaState.Idle);
		OnEnable();
		ChangeSpineAni("move", true);
	}

	void OnTriggerEnter(Collider other)
	{
		// A hit counts only from a Player-tagged collider while this NPC is Ready and the
		// GameController is not in GameOver.
		if (other.gameObject.tag.Equals("Player"))
		{
			if (State == CharaState.Ready && EventSingleton<GameController>.Instance.m_currentState != GameController.InGameState.GameOver)
			{
				// The integer overload returns 0 to 3, picking one of four hit sounds.
				int randHit = UnityEngine.Random.Range(0, 4);
				switch (randHit)
				{
					case 0:
						NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_001");
						break;
					case 1:
						NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_002");
						break;
					case 2:
						NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_003");
						break;
					default:
						NJUtil.SendGameEvent(GameEventType.PlaySound, null, "hit_004");
						break;
				}
				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_gold");

				// Clash is set just before OnTouchChara, which requires it and moves straight on
				// to NotClash.
				SetState(CharaState.Clash);
			    OnTouchChara();
			}
		}
	}

	/// <summary>
	/// Sets the track-0 animation, resets the setup pose and shows the skeleton. Removing
	/// OnComplete before adding it keeps exactly one handler however often this runs. Any exception
	/// is swallowed, leaving the NPC's animation as it was.
	/// </summary>
	void ChangeSpineAni(string _path, bool _loop)
	{
		try
		{
			_SpineAni.state.SetAnimation(0, _path, _loop);
			_SpineAni.skeleton.SetToSetupPose();
			_SpineAni.gameObject.SetActive(true);
			_SpineAni.state.Complete -= OnComplete;
			_SpineAni.state.Complete += OnComplete;
		}
		catch
		{

		}
	}

	/// <summary>
	/// Each completed loop snaps the skeleton back to its setup pose.
	/// </summary>
	void OnComplete(Spine.AnimationState _state, int _trackindex, int loopcount)
	{
		_SpineAni.skeleton.SetToSetupPose();
	}
}
