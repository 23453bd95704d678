using UnityEngine;

/// <summary>
/// The result window a round opens; coins and happy points fly to its gold icon and level label.
/// </summary>
public class InGame_Result : UIMaster
{
    public static InGame_Result inst;

    public Transform sprite_gold;
    public UILabel Label_Lv;

    public override void Awake()
    {
        base.Awake();
        inst = this;
    }
}
