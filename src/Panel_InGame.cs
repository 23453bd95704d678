/*
 * An in-game panel whose event handler, SetUI and character-touch handler are all empty, so it
 * only runs the base UIMaster lifecycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame : UIMaster
{
    public override void Awake()
    {
        base.Awake();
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

    public void OnTouchChara()
    {
        
    }
}
