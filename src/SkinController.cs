/*
 * Caches NGUI atlases loaded from Resources and keeps a table of reward skins keyed by sprite
 * name. AddRewardSpine registers skins. SettingRewardSpine then looks up the dress and extra item
 * named in commonInfo and broadcasts Change_Skin for each one found, so skins must be registered
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

internal struct St_SkinInfo
{
    public PlayerSkinType SkinType;
    public SkinAtlasName SkinAtlasName;
    public string SkinName;
    public St_SkinInfo(PlayerSkinType _skinType, SkinAtlasName _Atlas, string _sprite)
    {
        SkinType = _skinType;
        SkinAtlasName = _Atlas;
        SkinName = _sprite;
    }
}
public class SkinController : MonoSingleton<SkinController>
{
    //Lobby 보상관리
    Dictionary<string, UIAtlas> Dic_SkinAtlas = new Dictionary<string, UIAtlas>();
    Dictionary<string, St_SkinInfo> Dic_SkinInfo = new Dictionary<string, St_SkinInfo>();

    public UIAtlas LoadAtlas(string _name)
    {
        if (!Dic_SkinAtlas.ContainsKey(_name))
        {
            // Loads from the Atlas folder under Resources. A failed load returns null and caches
            // nothing, so a later call tries the load again.
            UIAtlas _atlas = Resources.Load("Atlas/" + _name, typeof(UIAtlas)) as UIAtlas;
            if (_atlas)
            {
                Dic_SkinAtlas.Add(_name, _atlas);
                return Dic_SkinAtlas[_name];
            }
            else
                return null;
            
        }
        else
            return Dic_SkinAtlas[_name];
    }

    public void AddRewardSpine(PlayerSkinType _skinType, SkinAtlasName _Atlas, string _SpriteName)
    {
        // A second registration with the same sprite name is ignored, and the first entry is kept.
        if (!Dic_SkinInfo.ContainsKey(_SpriteName))
        {
            St_SkinInfo info = new St_SkinInfo(_skinType, _Atlas, _SpriteName);
            Dic_SkinInfo.Add(_SpriteName, info);
        }
    }

    public void SettingRewardSpine()
    {
        // With nothing registered, no Change_Skin event is sent even if items are applied.
        if (Dic_SkinInfo.Count == 0)
            return;

        if (Dic_SkinInfo.ContainsKey(DataManager.GetData.commonInfo.ApplyDress))
        {
            St_SkinInfo ApplyInfo = Dic_SkinInfo[DataManager.GetData.commonInfo.ApplyDress];
            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, ApplyInfo.SkinType, ApplyInfo.SkinAtlasName, ApplyInfo.SkinName);
        }

        // This is checked separately from the dress, so one call can send two Change_Skin events.
        if (Dic_SkinInfo.ContainsKey(DataManager.GetData.commonInfo.ApplyEtc))
        {
            St_SkinInfo ApplyInfo = Dic_SkinInfo[DataManager.GetData.commonInfo.ApplyEtc];
            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, ApplyInfo.SkinType, ApplyInfo.SkinAtlasName, ApplyInfo.SkinName);
        }
    }
}
