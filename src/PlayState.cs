/*
 * Boolean flag kept in PlayerPrefs under its name as 0 or 1: the constructor reads it (an absent
 * key means false), setting value writes and saves it, and Check sets it true and returns true.
 */
using System;
using UnityEngine;

[Serializable]
public struct PlayState
{
    public string name;
    public bool st;

    public PlayState(string n)
    {
        name = n; st = PlayerPrefs.GetInt(name, 0) == 0 ? false : true;
    }
    public bool value
    {
        get { return st; }
        set { st = value; PlayerPrefs.SetInt(name, value ? 1 : 0); PlayerPrefs.Save(); }
    }
    public static implicit operator bool(PlayState s)
    {
        return s.value;
    }
    public bool Check()
    {
        if(value == true)
        {
            return true;
        } else
        {
            value = true;
            return true;
        }
    }
}
