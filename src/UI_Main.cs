/*
 * Main-screen panel that takes its depth and offsets from UIMaster.Awake and then calls
 * Resize4vs3; its event handling and SetUI are empty.
 */
using UnityEngine;

public class UI_Main : UIMaster
{
    public override void Awake()
    {
        base.Awake();
        NJUtil.Resize4vs3(transform);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    void OnEnable()
    {
        SetUI();
    }

    void SetUI()
    {
    }
}
