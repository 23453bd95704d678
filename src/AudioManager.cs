using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound table's clips on PlaySound and stops them on StopSound; both carry the clip's
/// file name. Lives from the title scene on.
/// </summary>
public class AudioManager : EventSingleton<AudioManager>
{
    List<TableContext_Sound.Node> soundList;
    // One source per row, added the first time the row plays.
    Dictionary<TableContext_Sound.Node, AudioSource> sources = new Dictionary<TableContext_Sound.Node, AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Called once the tables are loaded.
    /// </summary>
    public void Init()
    {
        soundList = TableManager.Instance.GetAllSoundData();
        RegisterGameEvent(GameEventType.PlaySound);
        RegisterGameEvent(GameEventType.StopSound);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.PlaySound:
                PlaySound(ge.ReadString());
                break;
            case GameEventType.StopSound:
                StopSound(ge.ReadString());
                break;
        }
    }

    /// <summary>
    /// Plays the row whose filename1 is the name, looping when roop is 1. Unknown names do nothing.
    /// </summary>
    public void PlaySound(string name)
    {
        TableContext_Sound.Node row = soundList.Find(n => n.filename1 == name);
        if (row == null)
            return;

        AudioSource source;
        if (!sources.TryGetValue(row, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sound/" + row.filename1);
            source.loop = row.roop == 1;
            source.volume = row.volume;
            sources.Add(row, source);
        }
        source.Play();
    }

    public void StopSound(string name)
    {
        foreach (KeyValuePair<TableContext_Sound.Node, AudioSource> pair in sources)
        {
            if (pair.Key.filename1 == name)
                pair.Value.Stop();
        }
    }
}
