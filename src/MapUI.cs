/*
 * Toggle handlers for the map tool's buttons. Each touch of test mode flips it: turning it on
 * shows the test panel, resets objects, switches MapObjectControll into test mode and broadcasts
 * MapToolTestStart. Turning it off reverses this, clears MapPlayerData's counters and sends
 * MapToolTestEnd, which TileAction uses to restore tiles. Each of the four palette buttons keeps
 * its own flag: the first touch opens the shared ScrollBox and sends SetToolItem with its tool
 * type, and the second closes it and resets objects. Save, load and reset forward directly to
 * MapObjectControll.
 */
using UnityEngine;

public class MapUI : MonoSingleton<MapUI> {
    /// <summary>
    /// The flags are per button while the panel is shared: with Tile open, touching Gimmick sets
    /// both flags true, and Tile's next touch then closes the panel.
    /// </summary>
    private bool isTile;
    private bool isGimmick;
    private bool isItem;
    private bool isNPC;
    /// <summary>
    /// Public because TileAction checks it on every physics step.
    /// </summary>
    public bool isTestMode;
    
    public GameObject TestMode;
    public GameObject ScrollBox;
    
    public void Awake()
    {
        TestMode.SetActive(false);
        ScrollBox.SetActive(false);
    }

    public void OnTouchTestMode()
    {
        if(isTestMode == false)
        {
            TestMode.SetActive(true);
            // Entering test mode hides the palette and clears its flags, so the next touch opens it.
            ScrollBox.SetActive(false);
            isTile = isGimmick = isItem = isNPC = false;

            isTestMode = true;
            MonoSingleton<MapObjectControll>.Instance.TestModeOn();
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
            NJUtil.SendGameEvent(GameEventType.MapToolTestStart);
        }
        else
        {
            TestMode.SetActive(false);
            isTestMode = false;
            MonoSingleton<MapObjectControll>.Instance.TestModeOff();
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
            // Zeroes the run counters so the next test run starts from 0.
            MonoSingleton<MapPlayerData>.Instance.ResetDistance();
            NJUtil.SendGameEvent(GameEventType.MapToolTestEnd);
        }
    }

    public void OnTouchTile()
    {
        if (isTile == false)
        {
            isTile = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Tile);
        }
        else
        {
            isTile = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }

    public void OnTouchGimmick()
    {
        if (isGimmick == false)
        {
            isGimmick = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Gimmick);
        }
        else
        {
            isGimmick = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }

    public void OnTouchItem()
    {
        if (isItem == false)
        {
            isItem = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Item);
        }
        else
        {
            isItem = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }

    public void OnTouchNPC()
    {
        if (isNPC == false)
        {
            isNPC = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_NPC);
        }
        else
        {
            isNPC = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }

    public void OnTouchSave()
    {
        MonoSingleton<MapObjectControll>.Instance.SaveAllData();
    }

    public void OnTouchLoad()
    {
        MonoSingleton<MapObjectControll>.Instance.LoadAllData();
    }

    public void OnTouchReset()
    {
        MonoSingleton<MapObjectControll>.Instance.ResetAllData();
    }
}
