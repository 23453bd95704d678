// Stand-in for NGUI widgets (UILabel, UISprite, UIAtlas, UIPanel, UIAnchor, UIProgressBar): they keep what is set; nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
    public Font trueTypeFont { get; set; }
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Color color { get; set; } = Color.white;

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public int depth { get; set; }
    public float alpha { get; set; } = 1f;
}

public class UIAnchor : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value { get => mValue; set => Set(value, true); }

    /// <summary>Clamped to 0..1; nothing listens for changes here, so notify has no effect.</summary>
    public void Set(float val, bool notify) { mValue = Math.Clamp(val, 0f, 1f); }
}
