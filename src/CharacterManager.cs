/*
 * Keeps a fixed pool of `maxNPCNum` NPC objects under `parentObject` and reuses them as the player
 * runs. Awake creates the pool once, with random character types, and spaces it along x. ResetNPC
 * runs on enable and on InGameActive; it re-spaces and hides every slot. GameStart shows all
 * slots, NextNpcLoad moves the next slot in a ring ahead of the current one, and GameClear hides
 * them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : EventSingleton<CharacterManager> {
    /// <summary>
    /// Pool size; CreateNPC does nothing when it is 0 or less.
    /// </summary>
    public int maxNPCNum;
    public GameObject parentObject;


    private int currentNPCNum;

    private GameObject playerObject;

    private float delayTime_GameStart = 3f;
    public GameObject gamecontroller;

    private float defaultDis = 2000f;
    private float charaDis = 100;

    /// <summary>
    /// Gap range between neighbouring NPCs along x.
    /// </summary>
    float _CharaDisMin = 2000f;
    float _CharaDisMax = 3000f;

    List<GameObject> npcs = new List<GameObject>();
    List<GameObject> dummys = new List<GameObject>();
    int npcType = 5;

    int currentNPCIndex = 0;
    public float upGaugeSpeed;
    public float _gaugeDispoint = 0f;
    private int _npcKillCount = 0;


    // 좌우 더미 관련
    int _dummycount = 4;
    int _dummyKillCount = 0;

    float DummyDefaultDis = -100;
    float DummyDis = 1000;


    // 함수

    // - Hierachy
    void Awake()
    {
        // 이벤트 등록
        RegisterGameEvent(GameEventType.InGameActive);
        RegisterGameEvent(GameEventType.Touched);

        RegisterGameEvent(GameEventType.Reset_Character);
        RegisterGameEvent(GameEventType.ClashStart);

        RegisterGameEvent(GameEventType.GameStart);
        RegisterGameEvent(GameEventType.GameClear);

        // These counters start at zero before the pool is built.
        _npcKillCount = 0;
        _dummycount = 4;
        _dummyKillCount = 0;
        _gaugeDispoint = 0f;

        CreateNPC();
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch(ge.event_type)
        {
			case GameEventType.InGameActive:
				ResetNPC();
				break;

            case GameEventType.Touched:
                break;

			case GameEventType.Reset_Character:
				break;

			case GameEventType.ClashStart:
				break;

			case GameEventType.GameStart:
                // Shows each slot and its first child, the one holding the Character component.
                for (int i = 0; i < npcs.Count; i++)
                {
                    npcs[i].gameObject.SetActive(true);
                    npcs[i].transform.GetChild(0).gameObject.SetActive(true);
                }
				break;

			case GameEventType.GameClear:
                GameEnd();
				break;
        }
    }

    void OnEnable()
    {
        ResetNPC();
    }

    void CreateNPC()
    {
        npcs.Clear();
        // `currentNPCNum` is set only here, so the ring size used by NextNpcLoad is fixed at
        // creation.
        if (maxNPCNum > 0)
        {
            currentNPCNum = maxNPCNum;

            for (int i = 0; i < maxNPCNum; ++i)
            {
                npcs.Add(NGUITools.AddChild(parentObject, Resources.Load("Prefabs/CharacterImages") as GameObject));
                // Random.Range with int bounds excludes the maximum, so types run from 1 to 12.
                npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().charaType = Random.Range(1, 13);
                npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().ChangeChara();

                npcs[npcs.Count - 1].transform.localScale = new Vector3(1, 1, 1);
                // Each slot draws a fresh gap and multiplies it by its index. Example: slot 2 with
                // a draw of 2500 sits at 2000 + 2 × 2500 = 7000.
                float _offsetX = defaultDis + (i * Random.Range(_CharaDisMin, _CharaDisMax));
                npcs[npcs.Count - 1].transform.localPosition = new Vector3(_offsetX, 0, 0);

                npcs[npcs.Count - 1].transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                npcs[npcs.Count - 1].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                npcs[npcs.Count - 1].transform.GetChild(0).localRotation = Quaternion.identity;

                npcs[npcs.Count - 1].transform.GetChild(1).localScale = new Vector3(1, 1, 1);
                npcs[npcs.Count - 1].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);

                // At creation a slot is named after its character type; ResetNPC renames it by
                // position.
                npcs[npcs.Count - 1].transform.name = string.Format("NPC{0}", npcs[npcs.Count - 1].transform.GetChild(0).GetComponent<Character>().charaType);

                npcs[npcs.Count - 1].gameObject.SetActive(false);
            }

            // Starting at the last slot makes the first NextNpcLoad wrap to slot 0.
            currentNPCIndex = maxNPCNum - 1;
        }
    }

    void ResetNPC()
    {
        for (int i = 0; i < maxNPCNum; ++i)
        {
            // Child 0 carries the Character component, whose state is reset before the slot is
            // moved.
            npcs[i].transform.GetChild(0).GetComponent<Character>().GameReset();

            npcs[i].transform.localScale = new Vector3(1, 1, 1);
            float _offsetX = defaultDis + (i * Random.Range(_CharaDisMin, _CharaDisMax));
            npcs[i].transform.localPosition = new Vector3(_offsetX, 0, 0);
            npcs[i].transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            npcs[i].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            npcs[i].transform.GetChild(0).localRotation = Quaternion.identity;

            npcs[i].transform.GetChild(1).localScale = new Vector3(1, 1, 1);
            npcs[i].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);

            // Names become NPC1 to NPCn by slot, replacing the type-based names from creation.
            npcs[i].transform.name = string.Format("NPC{0}", i + 1);

            npcs[i].gameObject.SetActive(false);
        }

        // As at creation, the first NextNpcLoad of the new game wraps to slot 0.
        currentNPCIndex = maxNPCNum - 1;
    }

    public void NextNpcLoad()
    {
        // The slot just used and the next one are both taken modulo the pool size. Example: with 5
        // slots and index 4, the current slot is 4 and the next is 0.
        int curIndex = currentNPCIndex % currentNPCNum;
        currentNPCIndex++;

        int nextIndex = currentNPCIndex % currentNPCNum;

        npcs[nextIndex].transform.localScale = new Vector3(1, 1, 1);
        float _offsetX = Random.Range(_CharaDisMin, _CharaDisMax);
        // The next NPC goes a random 2000 to 3000 beyond the current one, so the line keeps moving
        // ahead of the player.
        npcs[nextIndex].transform.localPosition = new Vector3(npcs[curIndex].transform.localPosition.x + _offsetX, 0, 0);
        npcs[nextIndex].transform.localRotation = Quaternion.identity;

        npcs[nextIndex].transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        npcs[nextIndex].transform.GetChild(0).localRotation = Quaternion.identity;

        npcs[nextIndex].transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
        npcs[nextIndex].transform.GetChild(1).localRotation = Quaternion.identity;

        npcs[nextIndex].transform.GetChild(0).gameObject.SetActive(true);
        npcs[nextIndex].transform.GetChild(1).gameObject.SetActive(true);
        npcs[nextIndex].gameObject.SetActive(true);
    }

    public void GameEnd()
    {
        // Only the pool objects are hidden; their positions stay until the next ResetNPC.
        for (int i = 0; i < maxNPCNum; ++i)
        {
            npcs[i].SetActive(false);
        }
    }

    public GameObject GetCurrentNPC()
    {
        // `_npcKillCount` is private, and this class only ever sets it to 0, so this returns the
        // first slot.
        return npcs[_npcKillCount];
    }
}
