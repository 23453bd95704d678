/*
 * Moves or blinks a placed map tile while the map tool is in test mode and the test player is
 * alive, counting physics steps rather than time. Ingame_tile_03 and _04 slide left by TileData
 * speeds on each step. Ingame_tile_05 hides its first child after Tile_ONOFF_Speed seconds' worth
 * of steps and shows it again after a further Tile_ONOFF_Delay. MapToolTestEnd restores the
 * position captured in Start and re-shows the child, and MapToolTestStart restarts the blink
 * count.
 */
using System.Collections;
using UnityEngine;

public class TileAction : GameEventHandler
{
    public ToolType m_ToolType;
    public ResourceName m_TileName;

    public Vector3 original_pos; 
    int m_Time = 0;

    private void Awake()
    {
        RegisterGameEvent(GameEventType.MapToolTestEnd);
        RegisterGameEvent(GameEventType.MapToolTestStart);
    }
    
    private void Start()
    {
        // Captured once, so ResetPosition always returns the tile to where it was when Start first
        // ran.
        original_pos = this.transform.localPosition;
        m_Time = 0;
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.MapToolTestStart:
                m_Time = 0;
                break;
            case GameEventType.MapToolTestEnd:
                ResetPosition();
                break;
        }
    }

    void ResetPosition()
    {
        this.transform.localPosition = original_pos;
        this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void FixedUpdate()
    {
        if (MonoSingleton<MapUI>.Instance.isTestMode == true) 
        {
            if (MonoSingleton<MapPlayerControll>.Instance.isDead == false)
            {
                switch (m_TileName)
                {
                    case ResourceName.Ingame_tile_03:
                        {
                            // Speeds are local units per physics step, so the default 5 moves
                            // about 300 units a second at 60 steps a second.
                            this.transform.localPosition = new Vector3(this.transform.localPosition.x - MonoSingleton<TileData>.Instance.Tile_ONE_Speed, this.transform.localPosition.y, 0);
                        }
                        break;
                    case ResourceName.Ingame_tile_04:
                        {
                            this.transform.localPosition = new Vector3(this.transform.localPosition.x - MonoSingleton<TileData>.Instance.Tile_TWO_Speed, this.transform.localPosition.y, 0);
                        }
                        break;
                    case ResourceName.Ingame_tile_05:
                        {
                            m_Time += 1;
                            // Seconds are converted as 60 steps each: the defaults 1.0 and 3.0
                            // hide the child at step 60 and show it at step 240, after which the
                            // count restarts.
                            if (m_Time == Mathf.RoundToInt(MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed * 60))
                            {
                                this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                            }
                            else if (m_Time == Mathf.RoundToInt(MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed * 60 + MonoSingleton<TileData>.Instance.Tile_ONOFF_Delay * 60))
                            {
                                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                                m_Time = 0; 
                            }
                        }
                        break;
                }
            }
        }
    }

    IEnumerator DoAction()
    {
        while (true)
        {
            yield return new WaitForSeconds(MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed);

            this.gameObject.SetActive(false);
            yield return new WaitForSecondsRealtime(MonoSingleton<TileData>.Instance.Tile_ONOFF_Delay);

            this.gameObject.SetActive(true);
        }
    }
}
